/*
 * A component singleton keeps per-element parameters in three dictionaries keyed by element id.
 * They hold an on/off state, whether a custom reading is shown, and that reading's text. Setters
 * overwrite any earlier value, and getters return the type's default for an id never set.
 */
using System.Collections.Generic;

namespace RalvoRo.VLabDataManager
{
    /// <summary>
    /// 实验元件参数：状态、是否显示自定义读数及其内容，按元件 id 保存
    /// </summary>
    public class ParaDataManager : MonoSingleton<ParaDataManager>
    {
        private Dictionary<string, bool> _elementStates = new Dictionary<string, bool>();
        private Dictionary<string, bool> _showCustomItems = new Dictionary<string, bool>();
        private Dictionary<string, string> _customContents = new Dictionary<string, string>();

        public void SetElementState(string id, bool state)
        {
            _elementStates[id] = state;
        }

        public bool GetElementState(string id)
        {
            bool state;
            _elementStates.TryGetValue(id, out state);
            // An id that was never set reads as false, the out parameter's default.
            return state;
        }

        public void SetShowCustomItem(string id, bool show)
        {
            _showCustomItems[id] = show;
        }

        public bool ShowCustomItem(string id)
        {
            bool show;
            _showCustomItems.TryGetValue(id, out show);
            return show;
        }

        public void SetElementCustomContent(string id, string content)
        {
            _customContents[id] = content;
        }

        public string GetElementCustomContent(string id)
        {
            string content;
            _customContents.TryGetValue(id, out content);
            // An id that was never set gives null, not an empty string.
            return content;
        }
    }
}
