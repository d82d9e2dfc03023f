/*
 * Tests the move-and-resize frame that EditBox attaches to a UI item, two hover-styled buttons and
 * the UIUtil placement helpers. xUnit makes a new class instance for every test, so each test gets
 * a fresh scene from LabScene.Build. Input reaches the code under test only through EngineHost:
 * the pointer or the left button is set, then frames run, so each hover, press, drag and release
 * is seen one frame at a time. Positions are pixels on a 1920×1080 screen centred at (960, 540);
 * anchors are fractions of it.
 */
using System.Reflection;
using RalvoRo.Example;
using RalvoRo.LabFramework;
using RalvoRo.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static RalvoRo.Tests.Expect;

namespace RalvoRo.Tests
{
    public class WidgetTests
    {
        readonly VLabUIComponent ui = LabScene.Build();

        /// <summary>
        /// Writes a private instance field by reflection; for a name with no such field GetField
        /// returns null, so SetValue throws a NullReferenceException.
        /// </summary>
        static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        static void Pointer(float x, float y, int frames = 1)
        {
            EngineHost.SetPointer(new Vector2(x, y));
            EngineHost.RunFrames(frames);
        }

        static void Button(bool pressed)
        {
            EngineHost.SetMouseButton(0, pressed);
            EngineHost.RunFrame(0.02f);
        }

        /// <summary>
        /// GetWorldCorners gives bottom-left, top-left, top-right, bottom-right along the
        /// rectangle's own axes, so on a turned item index 0 is not the lowest point on screen.
        /// </summary>
        static Vector3[] Corners(RectTransform rect)
        {
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            return corners;
        }

        #region EditBox
        /// <summary>
        /// Set anew by each Attach: before any rotation the area spans x 560 to 1360 and y 240 to
        /// 840, and the item x 860 to 1060 and y 490 to 590.
        /// </summary>
        RectTransform area;
        RectTransform item;

        /// <summary>An 800x600 limit area at the screen centre with a 200x100 item at its centre, turned by angle.</summary>
        EditBox Attach(bool isContentEdit = false, float angle = 0)
        {
            area = LabScene.NewImage("Area", ui.GetWndGroupRoot(WndGroupType.Normal), Vector2.zero, new Vector2(800, 600));
            area.GetComponent<Image>().raycastTarget = false;
            item = LabScene.NewImage("Item", area, Vector2.zero, new Vector2(200, 100));
            item.localRotation = Quaternion.Euler(0, 0, angle);
            // (50, 50) is the size the corner tests stop at; the last argument hands the frame's
            // inner area over to the item's content.
            return EditBox.AttchEditBox(item, area, new Vector2(50, 50), LabScene.UICamera, isContentEdit);
        }

        [Fact]
        public void PressingTheItemDragsItAndKeepsItInsideTheArea()
        {
            EditBox box = Attach();
            Vector2 dragPivot = Vector2.zero;
            box.OnDragAction = pivot => dragPivot = pivot;

            // (900, 540) is inside the item, away from its edges, so the press starts a move,
            // reported with the centre pivot.
            Pointer(900, 540);
            Button(true);
            Assert.Equal(new Vector2(0.5f, 0.5f), dragPivot);
            Pointer(1000, 600);
            Near(new Vector3(1060, 600), item.position);
            // Another (900, 400) would carry the item out of the area, so it stops with its
            // top-right corner on the area's corner (1360, 840) and its bottom-left 200 by 100
            // back.
            Pointer(1900, 1000);
            Button(false);

            Vector3[] corners = Corners(item);
            Near(new Vector3(1360, 840), corners[2]);
            Near(new Vector3(1160, 740), corners[0]);
        }

        [Fact]
        public void ACornerHandleResizesFromItsCornerWithCallbacksAndEndsOnRelease()
        {
            EditBox box = Attach();
            string calls = "";
            box.OnBeginResize = size => calls += "begin " + size + ";";
            box.OnResizing = (size, pivot) => calls += "resizing;";
            box.OnEndResize = (size, pivot) => calls += "end " + size + " " + pivot + ";";

            Pointer(1060, 490);
            Assert.Equal("MouseRightLowLeftHigh", EngineHost.CursorTexture.name);
            Button(true);
            // From the bottom-right corner, 50 right and 50 down grows 200×100 to 250×150 with the
            // top-left at (860, 590) held, hence the end pivot (0, 1).
            Pointer(1110, 440);
            Button(false);
            // The further move comes after the release, so the corners checked below must still
            // match the size at release.
            Pointer(1200, 400);

            Assert.StartsWith("begin (200.00, 100.00);resizing;", calls);
            Assert.EndsWith("end (250.00, 150.00) (0.00, 1.00);", calls);
            Assert.False(box.isChangeSize);
            Vector3[] corners = Corners(item);
            Near(new Vector3(860, 440), corners[0]);
            Near(new Vector3(1110, 590), corners[2]);
        }

        [Fact]
        public void ACornerDraggedPastTheOppositeCornerStopsAtTheMinimumSize()
        {
            Attach();
            // From the bottom-right corner to (800, 650) goes past the top-left corner at (860,
            // 590); the size stops at 50×50 and that top-left corner stays put.
            Pointer(1060, 490);
            Button(true);
            Pointer(800, 650);
            Button(false);

            Assert.Equal(new Vector2(50, 50), item.sizeDelta);
            Near(new Vector3(860, 590), Corners(item)[1]);
        }

        [Fact]
        public void AFrameAttachedToARotatedItemHasItsHandlesOnTheItemsCorners()
        {
            // At 90 degrees the item covers x 910 to 1010 and y 440 to 640, and its own top-right
            // corner, index 2, lies at (910, 640).
            Attach(angle: 90);
            Vector3[] corners = Corners(item);
            Pointer(corners[2].x, corners[2].y);
            Assert.Equal("MouseLeftLowRightHigh", EngineHost.CursorTexture.name);

            // The bottom-right corner, (1010, 640) on screen, resizes along the item's own axes.
            Pointer(corners[3].x, corners[3].y);
            Assert.Equal("MouseRightLowLeftHigh", EngineHost.CursorTexture.name);
            Button(true);
            // A screen move of (20, 30) is 30 along the item's own x and 20 towards its own
            // negative y, so the bottom-right corner makes it 30 wider and 20 taller.
            Pointer(corners[3].x + 20, corners[3].y + 30);
            Button(false);
            Near(new Vector2(230, 120), item.sizeDelta);
        }

        [Fact]
        public void KeepAspectRatioHoldsTheRatioOnCornersAndOverflowSnapsToTheAreaEdge()
        {
            EditBox box = Attach();
            box.KeepAspectRatio = true;
            Pointer(1060, 490);
            Button(true);
            Pointer(1160, 480);
            Button(false);
            // The smaller part of the move wins: 10 down makes it 20 wider.
            Assert.Equal(new Vector2(220, 110), item.sizeDelta);

            // Past the area's right edge the resize stops with that edge on the area's edge.
            box.KeepAspectRatio = false;
            // After the first resize the item is 220×110 with its top-left still at (860, 590), so
            // (1080, 480) is again its bottom-right corner.
            Pointer(1080, 480);
            Button(true);
            Pointer(1400, 480);
            Assert.False(box.isChangeSize);
            Button(false);
            Assert.Equal(1360, Corners(item)[2].x, 2);
        }

        [Theory]
        [InlineData(90f, 960f, 640f, 960f, 700f)]
        [InlineData(180f, 860f, 540f, 800f, 540f)]
        [InlineData(270f, 960f, 440f, 960f, 380f)]
        public void AnEdgeHandleResizesAlongTheItemsOwnAxisInEachRotationSector(float angle, float handleX, float handleY, float toX, float toY)
        {
            // Each case drags the right-middle handle 60 pixels outward along the turned x axis:
            // at 90 degrees from (960, 640) up, at 180 from (860, 540) left, at 270 from (960,
            // 440) down, so 200 + 60 gives the width 260.
            Attach();
            item.localRotation = Quaternion.Euler(0, 0, angle);
            // Corner 0 is the item's own bottom-left, on the side away from the dragged edge.
            Vector3 pinned = Corners(item)[0];
            // The right-middle handle turns with the item; dragging it outward widens the item.
            Pointer(handleX, handleY);
            Button(true);
            Pointer(toX, toY);
            Button(false);

            Assert.Equal(new Vector2(260, 100), item.sizeDelta);
            Near(pinned, Corners(item)[0]);
        }

        [Fact]
        public void TheRotateHandleShowsItsHoverStateAndRotatesTowardsThePointer()
        {
            EditBox box = Attach();
            Vector2 rotatePivot = Vector2.zero;
            box.OnRotateAction = pivot => rotatePivot = pivot;

            Pointer(960, 620);
            Assert.True(box.root_Rotate_h.activeSelf);
            Assert.False(box.root_Rotate_n.activeSelf);
            Button(true);
            Assert.Equal(new Vector2(0.5f, 0.5f), rotatePivot);
            // The pointer swings from above the centre to its right, a clockwise turn; by the
            // release the item has turned 10 degrees that way, 350 as an Euler angle, not the full
            // quarter turn.
            Pointer(1100, 540);
            Button(false);

            Assert.Equal(350f, item.eulerAngles.z, 3);
            Assert.False(box.root_Rotate_h.activeSelf);
            Assert.True(box.root_Rotate_n.activeSelf);
        }

        [Fact]
        public void TheCursorFollowsTheHandleUnderThePointer()
        {
            EditBox box = Attach();
            EngineHost.RunFrame(0.02f);
            // The points below are the left-edge middle, the top-edge middle, the top-left and
            // top-right corners of the 860..1060 by 490..590 item, then a point inside and then
            // one off the frame.
            Pointer(860, 540);
            Assert.Equal("MouseLeftRight", EngineHost.CursorTexture.name);
            Vector2 hotspot = EngineHost.CursorHotspot;
            Pointer(960, 590);
            Assert.Equal("MouseUpBottom", EngineHost.CursorTexture.name);
            Pointer(860, 590);
            Assert.Equal("MouseRightLowLeftHigh", EngineHost.CursorTexture.name);
            Pointer(1060, 590);
            Assert.Equal("MouseLeftLowRightHigh", EngineHost.CursorTexture.name);
            Pointer(920, 520);
            Assert.Equal("MouseMove", EngineHost.CursorTexture.name);
            Pointer(100, 100);
            Assert.Equal("MouseDefault", EngineHost.CursorTexture.name);

            // On an overlay canvas there is no UI camera: the handle and the hotspot are the same.
            Object.Destroy(box.gameObject);
            EngineHost.RunFrame(0.02f);
            EditBox.AttchEditBox(item, area, new Vector2(50, 50), null);
            Pointer(860, 540);
            Assert.Equal("MouseLeftRight", EngineHost.CursorTexture.name);
            Assert.Equal(hotspot, EngineHost.CursorHotspot);
        }

        [Fact]
        public void AClickOutsideRemovesTheFrameAndDeleteRemovesTheItem()
        {
            EditBox box = Attach();
            box.HideEditBox();
            Assert.False(box.editoBox.activeSelf);
            box.ShowEditBox();
            box.isShowAlways = true;
            box.HideEditBox();
            Assert.True(box.editoBox.activeSelf);

            // A press and release away from the item destroys the EditBox, which then compares
            // equal to null, and leaves the item in place.
            Pointer(100, 100);
            Button(true);
            Button(false);
            Assert.True(box == null);
            Assert.True(item != null);

            EditBox again = EditBox.AttchEditBox(item, area, new Vector2(50, 50), LabScene.UICamera);
            EngineHost.SetKey(KeyCode.Delete, true);
            EngineHost.RunFrame(0.02f);
            Assert.True(item == null && again == null);
        }

        [Fact]
        public void ContentEditLeavesTheInnerAreaToItsContent()
        {
            EditBox box = Attach(isContentEdit: true);
            int entered = 0;
            box.OnPointerEnterContent.AddListener(() => entered++);

            Pointer(960, 540);
            Assert.Equal(1, entered);
            Button(true);
            Pointer(1000, 560);
            Button(false);
            Near(new Vector3(960, 540), item.position);

            // Ten pixels in from the left edge, the frame's border still gives the move cursor, so
            // only the inner area is handed to the content.
            Pointer(870, 540);
            Assert.Equal("MouseMove", EngineHost.CursorTexture.name);
        }
        #endregion

        [Fact]
        public void ToggleButtonSwapsToTheHoverSpriteWhilePointedAt()
        {
            RectTransform target = LabScene.NewImage("Toggle", ui.GetWndGroupRoot(WndGroupType.Normal), Vector2.zero, new Vector2(100, 40));
            ToggleButton toggle = target.gameObject.AddComponent<ToggleButton>();
            Image background = target.GetComponent<Image>();
            Sprite normal = new Sprite(), hover = new Sprite();
            SetField(toggle, "_toggleBg", background);
            SetField(toggle, "_norSprite", normal);
            SetField(toggle, "_hovSprite", hover);

            Pointer(960, 540);
            Assert.Same(hover, background.sprite);
            Pointer(100, 100);
            Assert.Same(normal, background.sprite);
        }

        [Fact]
        public void TextButtonTakesItsColoursFromTheTableAndLocksThemWhileSelectedOrDisabled()
        {
            RectTransform target = LabScene.NewImage("Tab", ui.GetWndGroupRoot(WndGroupType.Normal), Vector2.zero, new Vector2(100, 40));
            Text text = new GameObject("Label").AddComponent<Text>();
            TextBtnItem button = target.gameObject.AddComponent<TextBtnItem>();
            // The label is a separate object, not under the button, and SetData makes it the text
            // whose colour the button drives; hover and press are caught on the button's own
            // image.
            button.SetData(text, "Tab");
            Color normal = ResourcesManager.Instance.ColorValue("TabNormalColor");
            Assert.Equal(new Color(0xB4 / 255f, 0xC3 / 255f, 0xD2 / 255f), normal);

            Pointer(960, 540);
            Assert.Equal(ResourcesManager.Instance.ColorValue("TabHoverColor"), text.color);
            Button(true);
            Assert.Equal(ResourcesManager.Instance.ColorValue("TabPressColor"), text.color);
            Button(false);
            Pointer(100, 100);
            Assert.Equal(normal, text.color);

            button.SetSelectColor(true);
            Pointer(960, 540);
            Assert.Equal(ResourcesManager.Instance.ColorValue("TabSelectColor"), text.color);
            button.SetSelectColor(false);
            // Disabled likewise holds through a hover, and clearing it goes straight back to the
            // normal colour although the pointer is still over the button.
            button.SetDisColor(true);
            Pointer(100, 100);
            Pointer(960, 540);
            Assert.Equal(ResourcesManager.Instance.ColorValue("TabDisColor"), text.color);
            button.SetDisColor(false);
            Assert.Equal(normal, text.color);
        }

        #region UIUtil
        static RectTransform Panel(float width, float height)
        {
            RectTransform rect = (RectTransform)new GameObject("Panel").AddComponent<Image>().transform;
            rect.sizeDelta = new Vector2(width, height);
            return rect;
        }

        [Fact]
        public void SetUIPosAnchorsAtTheScreenPointAndFlipsAtTheRightAndTopEdges()
        {
            RectTransform panel = Panel(300, 200);

            Assert.Equal(1, UIUtil.SetUIPos(panel.gameObject, new Vector3(960, 540), new Vector2(10, 20)));
            Assert.Equal(new Vector2(970 / 1920f, 560 / 1080f), panel.anchorMin);
            Assert.Equal(panel.anchorMin, panel.anchorMax);
            Assert.Equal(Vector2.zero, panel.anchoredPosition);
            // The result is 1 at the centre and -1 here: from (1800, 900) the 300×200 panel plus
            // offset would end at 2110 and 1120, past 1920 and 1080, so both axes flip: 1800 - 10
            // - 300 = 1490 and 900 - 20 - 200 = 680.
            Assert.Equal(-1, UIUtil.SetUIPos(panel.gameObject, new Vector3(1800, 900), new Vector2(10, 20)));
            Assert.Equal(new Vector2(1490 / 1920f, 680 / 1080f), panel.anchorMin);

            // size.xy is checked to the right and up, size.zw to the left and down.
            Vector4 size = new Vector4(300, 200, 100, 50);
            // At (1800, 1000), 1800 + 300 and 1000 + 200 pass the screen, so the anchor goes 300
            // left and 200 down; at (50, 20), 50 - 100 and 20 - 50 fall below zero, so it goes 100
            // right and 50 up; at the centre nothing is crossed.
            UIUtil.SetUIPos(panel.gameObject, size, new Vector3(1800, 1000), Vector2.zero);
            Assert.Equal(new Vector2(1500 / 1920f, 800 / 1080f), panel.anchorMin);
            UIUtil.SetUIPos(panel.gameObject, size, new Vector3(50, 20), Vector2.zero);
            Assert.Equal(new Vector2(150 / 1920f, 70 / 1080f), panel.anchorMin);
            UIUtil.SetUIPos(panel.gameObject, size, new Vector3(960, 540), Vector2.zero);
            Assert.Equal(new Vector2(0.5f, 0.5f), panel.anchorMin);

            // One offset for both axes, flipping left past 1.5 of the width and keeping the offset above 0.7 of the height.
            UIUtil.SetUIPos(panel.gameObject, new Vector3(960, 540), 10);
            Assert.Equal(new Vector2(970 / 1920f, 740 / 1080f), panel.anchorMin);
            UIUtil.SetUIPos(panel.gameObject, new Vector3(2700, 900), 10);
            Assert.Equal(new Vector2(2390 / 1920f, 910 / 1080f), panel.anchorMin);
        }

        [Fact]
        public void TheCameraOverloadsUseTheCameraTheyAreGiven()
        {
            RectTransform panel = Panel(300, 200);
            GameObject target = new GameObject("Target");
            target.transform.position = new Vector3(2, 1, 0);
            // The scene camera shows 10 units of height and 10 × 16/9 across, so a point 2 units
            // right of its centre lands 2 / 17.78 of the width right of 0.5.
            float x = 0.5f + 2f / (10f * 16f / 9f);

            UIUtil.SetUIPos(target, panel.gameObject, new Vector2(5, 6));
            Assert.Equal(new Vector2(x, 0.5f), panel.anchorMin);
            Assert.Equal(new Vector2(5, 6), panel.anchoredPosition);

            LabCameraMgr.Instance.RegisterCamera(LabCameraType.Town3D, LabScene.UICamera);
            UIUtil.SetUIPos(panel.gameObject, target.transform, Vector2.zero, LabCameraType.Normal);
            Assert.Equal(new Vector2(x, 0.5f), panel.anchorMin);

            // From the target's screen height of 540, a 200-high panel would reach 740, past 0.6 ×
            // 1080 = 648, so the anchor goes 200 below the point; in both calls it is 30 to the
            // right.
            UIUtil.SetFixUIPos(panel.gameObject, target.transform.position, new Vector2(10, 20), new Vector2(1, 0.6f), LabCameraType.Normal);
            Vector2 screen = LabScene.SceneCamera.WorldToScreenPoint(target.transform.position);
            Assert.Equal(new Vector2((screen.x + 30) / 1920f, (screen.y - 200) / 1080f), panel.anchorMin);
            // This point projects to the bottom of the screen, where there is room above it, so
            // the anchor goes 10 up instead.
            UIUtil.SetFixUIPos(panel.gameObject, new Vector3(-8, -4, 0), new Vector2(10, 20), new Vector2(1, 0.6f), LabCameraType.Normal);
            screen = LabScene.SceneCamera.WorldToScreenPoint(new Vector3(-8, -4, 0));
            Assert.Equal(new Vector2((screen.x + 30) / 1920f, (screen.y + 10) / 1080f), panel.anchorMin);
        }

        [Fact]
        public void ResetAnchorsCopiesTheLayoutAndSetScaleFitsTheScreen()
        {
            RectTransform source = Panel(300, 200);
            source.anchorMin = new Vector2(0, 0);
            source.anchorMax = new Vector2(1, 0);
            source.offsetMin = new Vector2(10, 20);
            source.offsetMax = new Vector2(-30, 60);
            RectTransform copy = LabScene.NewImage("Copy", ui.GetWndGroupRoot(WndGroupType.Normal), new Vector2(5, 5), new Vector2(1, 1));
            copy.anchorMin = source.anchorMin;
            copy.anchorMax = source.anchorMax;
            copy.localScale = new Vector3(3, 3, 3);

            UIUtil.ResetAnchors(source.gameObject, copy.gameObject);
            Assert.Equal(source.offsetMin, copy.offsetMin);
            Assert.Equal(source.offsetMax, copy.offsetMax);
            Assert.Equal(Vector3.one, copy.localScale);

            copy.localScale = new Vector3(1, 1, 4);
            // SetScale gives 4/3, which is 1440 / 1080 rather than 1280 / 1920 = 2/3, on x and y,
            // and leaves z at 4.
            Screen.SetResolution(1280, 1440, true);
            UIUtil.SetScale(copy);
            Assert.Equal(new Vector3(4 / 3f, 4 / 3f, 4), copy.localScale);
        }
        #endregion
    }
}
