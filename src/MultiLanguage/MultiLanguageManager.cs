/*
 * A singleton holds the current language string, which starts as zh-CN, and raises
 * OnLanguageChanged whenever the value changes.
 */
using System;
using RalvoRo;

namespace MultiLanguage
{
    /// <summary>
    /// 多语言管理：切换语言时通知已打开的窗体
    /// </summary>
    public class MultiLanguageManager : Singleton<MultiLanguageManager>
    {
        private string _language = "zh-CN";

        public event EventHandler OnLanguageChanged;

        public string Language
        {
            get { return _language; }
            set
            {
                // String == compares ordinally and case-sensitively, so setting "zh-cn" counts as
                // a change and notifies listeners.
                if (_language == value)
                {
                    return;
                }
                _language = value;
                if (OnLanguageChanged != null)
                {
                    OnLanguageChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
