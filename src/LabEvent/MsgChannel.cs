/*
 * The one channel, UI, forms the prefix of every handler key in MsgReceiverExtent.
 */
namespace RalvoRo.LabEvent
{
    public enum MsgChannel
    {
        UI
    }
}
