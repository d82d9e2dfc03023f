/*
 * Keeps one static table from "channel_name" keys to lists of receiver and handler pairs.
 * Receivers add and remove handlers through the extension methods. SendMsgByChannel looks up the
 * key and calls each handler in registration order, passing the message name and data. Sending a
 * message that has no key returns without doing anything.
 */
using System;
using System.Collections.Generic;

namespace RalvoRo.LabEvent
{
    /// <summary>
    /// 按频道和消息名登记接收者的处理函数，发送时依次调用
    /// </summary>
    public static class MsgReceiverExtent
    {
        /// <summary>
        /// Shared by all receivers for the life of the program; unregistering empties a list but
        /// never removes its key.
        /// </summary>
        private static Dictionary<string, List<KeyValuePair<IMsgReceiver, Action<string, object>>>> _handlers =
            new Dictionary<string, List<KeyValuePair<IMsgReceiver, Action<string, object>>>>();

        private static string GetKey(MsgChannel channel, string msgName)
        {
            // For example, channel UI and message "Open" give the key "UI_Open".
            return string.Format("{0}_{1}", channel, msgName);
        }

        public static void RegisterMsgByChannel(this IMsgReceiver receiver, MsgChannel channel, string msgName, Action<string, object> handler)
        {
            string key = GetKey(channel, msgName);
            if (!_handlers.ContainsKey(key))
            {
                _handlers[key] = new List<KeyValuePair<IMsgReceiver, Action<string, object>>>();
            }
            // Registering the same receiver twice adds a second entry, so its handler then runs
            // twice on each send.
            _handlers[key].Add(new KeyValuePair<IMsgReceiver, Action<string, object>>(receiver, handler));
        }

        public static void UnRegisterMsgByChannel(this IMsgReceiver receiver, MsgChannel channel, string msgName)
        {
            List<KeyValuePair<IMsgReceiver, Action<string, object>>> handlers;
            if (_handlers.TryGetValue(GetKey(channel, msgName), out handlers))
            {
                // Matches by reference and removes every entry the receiver has under this one
                // key; its entries under other keys stay.
                handlers.RemoveAll(pair => pair.Key == receiver);
            }
        }

        public static void SendMsgByChannel(MsgChannel channel, string msgName, object msgData = null)
        {
            List<KeyValuePair<IMsgReceiver, Action<string, object>>> handlers;
            if (!_handlers.TryGetValue(GetKey(channel, msgName), out handlers))
            {
                return;
            }
            // Iterates over a copy, so a handler may register or unregister during a send; a
            // handler added then first runs on the next send.
            foreach (var pair in handlers.ToArray())
            {
                pair.Value(msgName, msgData);
            }
        }
    }
}
