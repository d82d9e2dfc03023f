/*
 * Defines a hint-group test window whose overridden hooks each append their name to Calls, with
 * the data or times for OnRefresh and OnUpdate, so a test can read back which hooks the window
 * manager ran and in which order. OnClose records its entry and then runs the base close.
 */
using System.Collections.Generic;
using RalvoRo.UI;
using UnityEngine;

namespace RalvoRo
{
    /// <summary>A window of the tests that records the hooks the manager runs on it.</summary>
    [VLabWnd(WndGroupType.Hint, WndModelType.Single)]
    public class ProbeWnd : VLabWndBase
    {
        public readonly List<string> Calls = new List<string>();

        protected override void InitWnd() { Calls.Add("InitWnd"); }
        protected override void BindEvents() { Calls.Add("BindEvents"); }
        protected override void OnOpen() { Calls.Add("OnOpen"); }
        /// <summary>
        /// A null refresh argument records just "OnRefresh:", because string concatenation turns
        /// null into an empty string.
        /// </summary>
        protected override void OnRefresh(object wndData) { Calls.Add("OnRefresh:" + wndData); }
        protected override void Setlanguage() { Calls.Add("Setlanguage"); }
        protected override void OnUpdate(float deltaTime, float elapsedTime) { Calls.Add(string.Format("OnUpdate:{0:F2}:{1:F2}", deltaTime, elapsedTime)); }

        protected override void OnClose()
        {
            Calls.Add("OnClose");
            base.OnClose();
        }
    }

    [VLabUIItem("Probe/")]
    public class ProbeItem : MonoBehaviour
    {
    }
}
