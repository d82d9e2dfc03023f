// The example: runs the UI layer on the stand-in engine the way a lab scene uses it, and prints
// what each window shows.
using System;
using System.Linq;
using RalvoRo.UI;
using RalvoRo.VLabPublic.GeneralOperate;
using UnityEngine;
using UnityEngine.UI;

namespace RalvoRo.Example
{
    public static class Program
    {
        public static void Main()
        {
            // Build resets the engine, registers the cameras, the voltmeter and its readings, and
            // runs one frame, so Start has run on the components active by then.
            VLabUIComponent ui = LabScene.Build();
            Console.WriteLine("== UI start: group canvases under " + ui.GetWndRoot().name);
            foreach (Transform group in ui.GetAllWndGroupRoot())
            {
                Console.WriteLine("  {0} sortingOrder={1} rect={2}", group.name, group.GetComponent<Canvas>().sortingOrder, ((RectTransform)group).rect.size);
            }

            // Uses the same id under which Build registered the Voltmeter by guid and its readings
            // by entityID.
            LabObjFixItem fixItem = ui.OpenWnd<LabObjFixItem>(LabScene.LabObjId());
            RectTransform fixRect = (RectTransform)fixItem.transform;
            Console.WriteLine("== LabObjFixItem for {0}: anchor={1} screen={2}", fixItem.LabObjEntityId, fixRect.anchorMin, LabScene.ScreenCenter(fixRect));

            LabObjSelfReadingWnd reading = ui.OpenWnd<LabObjSelfReadingWnd>(LabScene.LabObjId());
            reading.SetWndActive();
            Console.WriteLine("== LabObjSelfReadingWnd: active={0} anchor={1}", reading.gameObject.activeSelf, ((RectTransform)reading.transform).anchorMin);
            foreach (LabObjSelfReadingItem item in reading.GetComponentsInChildren<LabObjSelfReadingItem>())
            {
                Console.WriteLine("  item \"{0}\" at {1}", item.GetComponent<Text>().text, ((RectTransform)item.transform).anchoredPosition);
            }

            // LabScene.Click spends three frames: move, press, release. The click window is looked
            // up only after the release frame.
            LabScene.Click(LabScene.ScreenCenter(fixItem.transform));
            LabObjFixClickWnd clickWnd = ui.FindWnd<LabObjFixClickWnd>();
            Console.WriteLine("== Fix clicked: LabObjFixClickWnd for {0} anchor={1}", clickWnd.LabObjEntityId, ((RectTransform)clickWnd.transform).anchorMin);

            MessageBoxNeverDisplayedWnd box = ui.OpenWnd<MessageBoxNeverDisplayedWnd>();
            box.Title = "Save";
            box.Message = "Save the experiment before leaving?";
            box.TagId = "save-on-exit";
            box.SetButtonText(MessageBoxNeverDisplayedWnd.ButtonID.Yes, "Yes");
            box.SetButtonText(MessageBoxNeverDisplayedWnd.ButtonID.No, "No");
            box.OnClickEvent.AddListener((id, tag, never) => Console.WriteLine("  clicked {0} tag={1} neverShow={2}", id, tag, never));
            Console.WriteLine("== MessageBox \"{0}\": {1}", box.Title, box.Message);
            // The buttons are found by child name; if a name changes, Find returns null and
            // ScreenCenter throws on it.
            LabScene.Click(LabScene.ScreenCenter(box.transform.Find("NeverDisplayed")));
            LabScene.Click(LabScene.ScreenCenter(box.transform.Find("Yes")));
            Console.WriteLine("  box open after click: {0}", ui.FindWnd<MessageBoxNeverDisplayedWnd>() != null);

            // A 100 by 40 image at (-800, 400) from its parent's anchor, on the UI layer so the
            // pointer can hit it.
            RectTransform help = LabScene.NewImage("HelpButton", ui.GetWndGroupRoot(WndGroupType.Normal), new Vector2(-800, 400), new Vector2(100, 40));
            TipsItem.SetTips(help, new TipsItem.TipsInfo(new Vector3(0, 40, 0), "Opens the lab manual"));
            // The pointer stays still over the button for three 0.02 s frames before TipFitWnd is
            // looked up.
            EngineHost.SetPointer(LabScene.ScreenCenter(help.transform));
            EngineHost.RunFrames(3);
            TipFitWnd tip = ui.FindWnd<TipFitWnd>();
            Console.WriteLine("== Tip over {0}: \"{1}\" at {2}", help.name, tip.TipMessage, tip.transform.position);
            // Moves to near the bottom-left of the 1920 by 1080 screen that Reset sets.
            EngineHost.SetPointer(new Vector2(10, 10));
            EngineHost.RunFrames(2);
            Console.WriteLine("  tip open after pointer left: {0}", ui.FindWnd<TipFitWnd>() != null);

            Console.WriteLine("== Open windows by group");
            // Enum.GetValues lists the groups in value order, SceneObject first and Modal last.
            foreach (WndGroupType group in Enum.GetValues(typeof(WndGroupType)))
            {
                Transform root = ui.GetWndGroupRoot(group);
                // Child names in sibling order; an empty group prints a dash.
                string names = string.Join(", ", Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i).name));
                Console.WriteLine("  {0}: {1}", group, names.Length == 0 ? "-" : names);
            }
        }
    }
}
