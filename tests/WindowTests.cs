/*
 * Tests the tip window and the TipsItem hover that opens it, the message box, and the windows that
 * mark or read out a lab object, each opened through the VLabUIComponent that LabScene.Build
 * returns. Time and input are driven through EngineHost, and results are read from window fields,
 * child objects, anchors and the engine log. Anchors are fractions of a 1920×1080 screen, and the
 * scene camera's 10 units of height give 108 pixels per world unit.
 */
using System.Linq;
using System.Reflection;
using MultiLanguage;
using RalvoRo.Example;
using RalvoRo.LabEvent;
using RalvoRo.LabFramework;
using RalvoRo.UI;
using RalvoRo.VLabDataManager;
using RalvoRo.VLabPublic.GeneralOperate;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static RalvoRo.Tests.Expect;

namespace RalvoRo.Tests
{
    public class WindowTests
    {
        readonly VLabUIComponent ui = LabScene.Build();

        /// <summary>
        /// A window's placement, read as its anchor's fraction of the screen.
        /// </summary>
        static Vector2 Anchor(Component c) => ((RectTransform)c.transform).anchorMin;

        #region TipFitWnd
        [Fact]
        public void TipMessageCentresShortTextAndWrapsLongTextAfterAFixedUpdate()
        {
            TipFitWnd tip = ui.OpenWnd<TipFitWnd>();
            Canvas canvas = tip.GetComponent<Canvas>();
            Assert.True(canvas.overrideSorting);
            Assert.Equal(30001, canvas.sortingOrder);
            Text text = tip.GetComponentInChildren<Text>();

            // Neither of these messages wraps, so no LayoutElement is added; only the alignment
            // tells the two lengths apart.
            tip.TipMessage = "OK";
            Assert.Equal(TextAnchor.MiddleCenter, text.alignment);
            tip.TipMessage = "Opens the manual";
            Assert.Equal(TextAnchor.MiddleLeft, text.alignment);
            Assert.Null(text.GetComponent<LayoutElement>());

            // 60 characters wrap at 255 into two lines of 14: 28 high, plus 12.
            tip.TipMessage = new string('a', 60);
            // The layout width is set at once, but the height stays -1 until a frame has run.
            LayoutElement layout = text.GetComponent<LayoutElement>();
            Assert.Equal(255, layout.preferredWidth);
            Assert.Equal(-1, layout.preferredHeight);
            EngineHost.RunFrame(0.02f);
            Assert.Equal(TextAnchor.UpperLeft, text.alignment);
            // At 7 pixels for a 14-point character, 255 holds 36 characters a line, so 60
            // characters need two lines.
            Assert.Equal(40, layout.preferredHeight);

            TipFitWnd tall = ui.OpenWnd<TipFitWnd>();
            tall.TipMessage = new string('a', 400);
            EngineHost.RunFrame(0.02f);
            // 400 characters need 12 lines of 36, 168 + 12 = 180, yet the height comes out as 75,
            // so long text stops at that height.
            Assert.Equal(75, tall.GetComponentInChildren<LayoutElement>().preferredHeight);
        }
        #endregion

        #region TipsItem
        /// <summary>
        /// A 100×100 target at (-800, 400) from the centre of the Normal group root, so its middle
        /// is at (160, 940) on screen.
        /// </summary>
        RectTransform Target() => LabScene.NewImage("Target", ui.GetWndGroupRoot(WndGroupType.Normal), new Vector2(-800, 400), new Vector2(100, 100));

        [Fact]
        public void HoveringOpensTheTipAtTheTargetPlusOffsetFollowsItAndClosesOnExit()
        {
            RectTransform target = Target();
            TipsItem.TipsInfo info = new TipsItem.TipsInfo(new Vector3(10, 40, 0), "Opens the lab manual") { delayShowTime = 0.1f };
            TipsItem tips = TipsItem.SetTips(target, info);
            int entered = 0, exited = 0;
            tips.PointEnter = go => entered++;
            tips.PointExit = go => exited++;
            // A second SetTips on the same target returns the TipsItem already there instead of
            // adding another.
            Assert.Same(tips, TipsItem.SetTips(target, info));

            EngineHost.SetPointer(new Vector2(160, 940));
            // Four frames raise the enter callback once but stay short of the 0.1 s delay; two
            // more frames open the tip.
            EngineHost.RunFrames(4);
            Assert.Equal(1, entered);
            Assert.Null(ui.FindWnd<TipFitWnd>());
            EngineHost.RunFrames(2);
            TipFitWnd tip = ui.FindWnd<TipFitWnd>();
            Assert.Equal("Opens the lab manual", tip.TipMessage);
            // The tip sits at the target's centre (160, 940) plus the info offset (10, 40).
            Assert.Equal(new Vector3(170, 980, 0), tip.transform.position);

            target.anchoredPosition += new Vector2(20, 0);
            EngineHost.RunFrame(0.02f);
            // Moving the target 20 right moves the open tip by the same amount within one frame.
            Assert.Equal(new Vector3(190, 980, 0), tip.transform.position);

            EngineHost.SetPointer(new Vector2(700, 700));
            EngineHost.RunFrame(0.02f);
            Assert.Null(ui.FindWnd<TipFitWnd>());
            Assert.Equal(1, exited);
        }

        [Fact]
        public void APressOverUiOrDisablingTheTargetClosesTheTipAndEmptyTextNeverOpens()
        {
            RectTransform target = Target();
            TipsItem tips = TipsItem.SetTips(target, new TipsItem.TipsInfo(Vector3.zero, "Tip"));
            int exited = 0;
            tips.PointExit = go => exited++;
            EngineHost.SetPointer(new Vector2(160, 940));
            // With no delay given, a single frame over the target opens the tip.
            EngineHost.RunFrame(0.02f);
            Assert.NotNull(ui.FindWnd<TipFitWnd>());

            EngineHost.SetMouseButton(0, true);
            // Holding the button down over the target closes the tip and counts as an exit;
            // releasing it opens the tip again after a frame.
            EngineHost.RunFrames(3);
            Assert.Null(ui.FindWnd<TipFitWnd>());
            Assert.Equal(1, exited);
            EngineHost.SetMouseButton(0, false);
            EngineHost.RunFrame(0.02f);
            Assert.NotNull(ui.FindWnd<TipFitWnd>());

            target.gameObject.SetActive(false);
            // Deactivating the target closes the tip without waiting for a frame.
            Assert.Null(ui.FindWnd<TipFitWnd>());

            RectTransform silent = LabScene.NewImage("Silent", target.parent, new Vector2(0, 0), new Vector2(100, 100));
            // An empty text opens no window, even after several frames with the pointer on the
            // target.
            TipsItem.SetTips(silent, new TipsItem.TipsInfo(Vector3.zero, ""));
            EngineHost.SetPointer(new Vector2(960, 540));
            EngineHost.RunFrames(3);
            Assert.Null(ui.FindWnd<TipFitWnd>());
        }

        [Fact]
        public void ChangedTextAndCallbacksGiveTheTextOfTheNextShow()
        {
            RectTransform target = Target();
            TipsItem tips = TipsItem.SetTips(target, new TipsItem.TipsInfo(Vector3.zero, "old"));
            int calls = 0;
            // SetAnotherTips returns a separate TipsItem for the other target, whose text comes
            // from the callback.
            TipsItem another = tips.SetAnotherTips(LabScene.NewImage("Other", target.parent, Vector2.zero, new Vector2(100, 100)),
                new TipsItem.TipsInfo(Vector3.zero, () => "called " + ++calls));
            Assert.NotSame(tips, another);

            EngineHost.SetPointer(new Vector2(160, 940));
            EngineHost.RunFrame(0.02f);
            // ChangeTipsTxt updates the open tip, and the new text is also what the next show
            // uses, as the check after re-entering finds.
            tips.ChangeTipsTxt("new");
            Assert.Equal("new", ui.FindWnd<TipFitWnd>().TipMessage);
            EngineHost.SetPointer(new Vector2(700, 700));
            EngineHost.RunFrame(0.02f);
            EngineHost.SetPointer(new Vector2(160, 940));
            EngineHost.RunFrame(0.02f);
            Assert.Equal("new", ui.FindWnd<TipFitWnd>().TipMessage);

            EngineHost.SetPointer(new Vector2(960, 540));
            EngineHost.RunFrame(0.02f);
            // By the time this tip shows the callback has run twice, so its text ends in 2.
            Assert.Equal("called 2", ui.FindWnd<TipFitWnd>().TipMessage);
        }
        #endregion

        #region MessageBoxNeverDisplayedWnd
        [Fact]
        public void MessageBoxShowsItsButtonsRaisesClickThenButtonEventsAndCloses()
        {
            MessageBoxNeverDisplayedWnd box = ui.OpenWnd<MessageBoxNeverDisplayedWnd>();
            box.Title = "Save";
            box.Message = "Save before leaving?";
            box.TagId = "save";
            // The Yes button stays hidden until it is given a text.
            Assert.False(box.transform.Find("Yes").gameObject.activeSelf);
            box.SetButtonText(MessageBoxNeverDisplayedWnd.ButtonID.Yes, "Save it");
            // Close is not an id that takes a text, so this call is refused with an "invalid
            // ButtonID" line in the log.
            box.SetButtonText(MessageBoxNeverDisplayedWnd.ButtonID.Close, "x");
            Assert.Contains(EngineHost.Log, l => l.Contains("invalid ButtonID"));
            Assert.Equal("Save", box.transform.Find("Title").GetComponent<Text>().text);
            Assert.Equal("Save it", box.transform.Find("Yes").GetComponentInChildren<Text>().text);
            Assert.True(box.transform.Find("Yes").gameObject.activeSelf);
            Assert.False(box.transform.Find("No").gameObject.activeSelf);
            string events = "";
            box.OnClickEvent.AddListener((id, tag, never) => events += string.Format("click {0} {1} {2};", id, tag, never));
            box.OnYesEvent.AddListener(never => events += "yes " + never);

            // Ticking the never-displayed toggle first makes both events below receive True.
            LabScene.Click(LabScene.ScreenCenter(box.transform.Find("NeverDisplayed")));
            LabScene.Click(LabScene.ScreenCenter(box.transform.Find("Yes")));

            // The click event, with id, tag and toggle state, comes before the Yes event, and the
            // box is destroyed afterwards.
            Assert.Equal("click Yes save True;yes True", events);
            Assert.True(box == null);
        }

        [Fact]
        public void AClickClosesTheBoxThatWasClickedNotTheTopmost()
        {
            MessageBoxNeverDisplayedWnd lower = ui.OpenWnd<MessageBoxNeverDisplayedWnd>();
            MessageBoxNeverDisplayedWnd upper = ui.OpenWnd<MessageBoxNeverDisplayedWnd>();
            ((RectTransform)upper.transform).anchoredPosition = new Vector2(500, 0);
            // ButtonID.Cancle sets the text of the child named Cancel.
            lower.SetButtonText(MessageBoxNeverDisplayedWnd.ButtonID.Cancle, "Cancel");
            bool cancelled = false;
            // The toggle is never ticked here, so never is false and cancelled becomes true.
            lower.OnCanceleEvent.AddListener(never => cancelled = !never);

            LabScene.Click(LabScene.ScreenCenter(lower.transform.Find("Cancel")));

            Assert.True(cancelled);
            Assert.True(lower == null);
            Assert.Equal(new[] { upper }, ui.FindWnds<MessageBoxNeverDisplayedWnd>());
        }
        #endregion

        #region LabObjFixItem
        [Fact]
        public void FixItemFollowsTheObjectRescalesHidesAndOpensTheFixWindowBesideIt()
        {
            LabObjFixItem item = ui.OpenWnd<LabObjFixItem>(LabScene.LabObjId());
            // The top of the unit cube at y 1.0 plus 0.05, seen by the camera at y 1 with size 5.
            Near(new Vector2(0.5f, 545.4f / 1080f), Anchor(item), 1e-4f);
            Assert.Equal(LabScene.LabObjEntityId, item.LabObjEntityId);
            Assert.Equal(0, item.transform.GetSiblingIndex());

            Screen.SetResolution(3840, 2160, true);
            MsgReceiverExtent.SendMsgByChannel(MsgChannel.UI, "ScreenScaleChange");
            // At 3840×2160 the scale is 2160 / 1080 = 2 on x and y with z kept; the resolution is
            // set back for the rest of the test.
            Assert.Equal(new Vector3(2, 2, 1), item.transform.localScale);
            Screen.SetResolution(1920, 1080, true);
            MsgReceiverExtent.SendMsgByChannel(MsgChannel.UI, "ScreenScaleChange");

            // While the element's state is set, SetWndActive(true) keeps the item hidden, and
            // UpdateState shows or hides it directly.
            ParaDataManager.Instance.SetElementState(LabScene.LabObjEntityId, true);
            item.SetWndActive(true);
            Assert.False(item.gameObject.activeSelf);
            item.UpdateState(true);
            Assert.True(item.gameObject.activeSelf);
            LabScene.LabObj.transform.position = new Vector3(1, 0.5f, 0);
            item.UpdateState(false);
            Assert.False(item.gameObject.activeSelf);
            ParaDataManager.Instance.SetElementState(LabScene.LabObjEntityId, false);
            // With the state cleared, SetWndActive(true) shows the item again, now over the object
            // moved 1 unit right, 1 / 17.78 of the width.
            item.SetWndActive(true);
            Assert.True(item.gameObject.activeSelf);
            Near(new Vector2(0.5f + 1f / (10f * 16f / 9f), 545.4f / 1080f), Anchor(item), 1e-4f);

            // A left click on the item opens the fix window for the same object, not as a right
            // click.
            LabScene.Click(LabScene.ScreenCenter(item.transform));
            LabObjFixClickWnd wnd = ui.FindWnd<LabObjFixClickWnd>();
            Assert.Equal(LabScene.LabObjEntityId, wnd.LabObjEntityId);
            Assert.False(wnd.IsRightClick);
            // Beside the button by the Fix (UI) camera: right of it, and below since it would pass 0.6 of the height.
            Vector2 button = item.transform.position;
            Near(new Vector2((button.x + 30) / 1920f, (button.y - 160) / 1080f), Anchor(wnd), 1e-4f);

            // Fix on a second object while the window is open: the same window takes that object.
            GameObject ammeter = new GameObject("Ammeter");
            ammeter.transform.position = new Vector3(-3, 0.5f, 0);
            ammeter.AddComponent<Renderer>();
            LabObjectManager.Instance.RegisterLabObj("ammeter-guid", ammeter);
            LabObjFixItem second = ui.OpenWnd<LabObjFixItem>(new LabObjectId { entityID = "Ammeter01", guid = "ammeter-guid" });
            LabScene.Click(LabScene.ScreenCenter(second.transform));
            Assert.Same(wnd, ui.FindWnd<LabObjFixClickWnd>());
            Assert.Equal("Ammeter01", wnd.LabObjEntityId);
        }

        [Fact]
        public void OnTheSceneObjectLayerTheItemIsABillboardAndTheFixWindowStaysOnScreen()
        {
            // This scene is built with a scene-object root; the local ui hides the field's scene.
            VLabUIComponent ui = LabScene.Build(sceneObjectRoot: true);
            LabScene.LabObj.transform.position = new Vector3(8.5f, 0.5f, 0);
            LabObjFixItem item = ui.OpenWnd<LabObjFixItem>(LabScene.LabObjId());

            // On this layer the item is placed in world units, 0.05 above the unit cube's top at y
            // 1.
            Near(new Vector3(8.5f, 1.05f, 0), item.transform.position);
            // Facing the camera at (0, 1, -10) horizontally, its front (-forward) towards it.
            Near(new Vector3(8.5f, 0, 10).normalized, item.transform.forward);

            // x 8.5 projects to 960 + 8.5 × 108 = 1878, near the right edge, so the window beside
            // it is pushed back until its right edge is at 1920.
            LabScene.Click(LabScene.SceneCamera.WorldToScreenPoint(item.transform.position));
            LabObjFixClickWnd wnd = ui.FindWnd<LabObjFixClickWnd>();
            Vector3[] corners = new Vector3[4];
            ((RectTransform)wnd.transform).GetWorldCorners(corners);
            Assert.True(corners[0].x >= -0.01f && corners[2].x <= 1920.01f, string.Format("{0} .. {1}", corners[0], corners[2]));
            Assert.Equal(1920f, corners[2].x, 2);
        }

        [Fact]
        public void WindowsOpenedWithBadIdsCloseThemselves()
        {
            // An empty entity id, or no guid, makes the window close itself as it opens, so
            // OpenWnd returns null.
            Assert.Null(ui.OpenWnd<LabObjFixItem>(new LabObjectId { entityID = "", guid = LabScene.LabObjGuid }));
            Assert.Null(ui.OpenWnd<LabObjSelfReadingWnd>(new LabObjectId { entityID = LabScene.LabObjEntityId }));
            // After a frame nothing is left under the scene-object group root.
            EngineHost.RunFrame(0.02f);

            Assert.Equal(0, ui.GetWndGroupRoot(WndGroupType.SceneObject).childCount);
            Assert.Null(ui.FindWnd<LabObjFixItem>());
        }
        #endregion

        #region LabObjSelfReadingWnd
        [Fact]
        public void SelfReadingShowsOneItemPerPartAtTheCornerWhileShownAndClosesThem()
        {
            LabObjSelfReadingWnd wnd = ui.OpenWnd<LabObjSelfReadingWnd>(LabScene.LabObjId());
            LabObjSelfReadingItem[] items = wnd.GetComponentsInChildren<LabObjSelfReadingItem>();

            Assert.Equal(new[] { "U = 1.50 V", "I = 0.30 A" }, items.Select(i => i.GetComponent<Text>().text));
            // The rows are stacked 24 pixels apart, in readout order.
            Assert.Equal(new[] { 0f, -24f }, items.Select(i => ((RectTransform)i.transform).anchoredPosition.y));
            // The top-left-front corner (-0.5, 1, 0.5) on screen.
            Near(new Vector2((960 - 0.5f * 108) / 1920f, 0.5f), Anchor(wnd), 1e-4f);

            // A second refresh replaces the items instead of adding to them.
            wnd.Refresh(LabScene.LabObjId());
            EngineHost.RunFrame(0.02f);
            items = wnd.GetComponentsInChildren<LabObjSelfReadingItem>();
            Assert.Equal(new[] { "U = 1.50 V", "I = 0.30 A" }, items.Select(i => i.GetComponent<Text>().text));

            ParaDataManager.Instance.SetShowCustomItem(LabScene.LabObjEntityId, false);
            // SetWndActive follows the element's show-custom-item flag.
            wnd.SetWndActive();
            Assert.False(wnd.gameObject.activeSelf);
            ParaDataManager.Instance.SetShowCustomItem(LabScene.LabObjEntityId, true);
            wnd.SetWndActive();
            Assert.True(wnd.gameObject.activeSelf);

            wnd.CloseWnd();
            EngineHost.RunFrame(0.02f);
            Assert.True(items.All(i => i == null));
            // The private OnLanguageChanged field is read by reflection to check that the closed
            // window left no handler of its own behind.
            FieldInfo handlers = typeof(MultiLanguageManager).GetField("OnLanguageChanged", BindingFlags.Instance | BindingFlags.NonPublic);
            System.Delegate subscribed = (System.Delegate)handlers.GetValue(MultiLanguageManager.Instance);
            Assert.DoesNotContain(subscribed?.GetInvocationList() ?? new System.Delegate[0], d => ReferenceEquals(d.Target, wnd));
        }
        #endregion
    }
}
