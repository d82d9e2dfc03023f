/*
 * Exercises the window manager of a lab UI scene built by LabScene, driving it only through its
 * public calls and reading back hierarchy positions, sibling indices, hook call logs and the
 * shared EngineHost log. Each test opens, shows, hides or closes windows, then checks where their
 * views sit, in what stacking order, and which hooks ran. Destruction is deferred, so tests that
 * check it advance the host with EngineHost.RunFrame first. Because the host log and
 * MultiLanguageManager.Instance are static, the assembly disables test parallelization so that
 * tests cannot interleave on them.
 */
using System.Linq;
using MultiLanguage;
using RalvoRo.Example;
using RalvoRo.UI;
using RalvoRo.VLabPublic.GeneralOperate;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalvoRo.Tests
{
    public class WndManagerTests
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test starts from a freshly
        /// built scene.
        /// </summary>
        readonly VLabUIComponent ui = LabScene.Build();

        /// <summary>
        /// Later siblings render over earlier ones in Unity UI, so a higher index means a window
        /// nearer the top.
        /// </summary>
        static int Sibling(Component wnd) => wnd.transform.GetSiblingIndex();

        [Fact]
        public void UiStartBuildsFourStretchedGroupCanvasesInStackingOrder()
        {
            // Built separately with a scene-object root so that the SceneObject group can be
            // checked against it; the field's scene has no such root.
            VLabUIComponent ui = LabScene.Build(sceneObjectRoot: true);

            Assert.Same(ui.transform, ui.GetWndRoot());
            Assert.Equal(new[] { "[SceneObject]", "[Normal]", "[Hint]", "[Modal]" }, ui.GetAllWndGroupRoot().Select(t => t.name));
            // Unlike the other three groups, the SceneObject group hangs under the scene-object
            // root rather than under wndRoot.
            Assert.Same(ui.scenceObjUIRoot, ui.GetWndGroupRoot(WndGroupType.SceneObject).parent);
            foreach (WndGroupType type in new[] { WndGroupType.Normal, WndGroupType.Hint, WndGroupType.Modal })
            {
                RectTransform group = (RectTransform)ui.GetWndGroupRoot(type);
                Assert.Same(ui.wndRoot, group.parent);
                // A group's sorting order is its enum's integer value, which is what gives the
                // four groups their fixed stacking.
                Assert.Equal((int)type, group.GetComponent<Canvas>().sortingOrder);
                Assert.True(group.GetComponent<Canvas>().overrideSorting);
                Assert.NotNull(group.GetComponent<GraphicRaycasterGroup>());
                // An equal rect and a zero local position show the group is stretched to fill the
                // window root exactly.
                Assert.Equal(((RectTransform)ui.wndRoot).rect, group.rect);
                Assert.Equal(Vector3.zero, group.localPosition);
            }
        }

        [Fact]
        public void OpenWndLoadsTheViewIntoItsGroupAndRunsTheHooksInOrder()
        {
            ProbeWnd wnd = ui.OpenWnd<ProbeWnd>("data");

            Assert.Same(ui.GetWndGroupRoot(WndGroupType.Hint), wnd.transform.parent);
            // The hooks run once each on first open, and the argument reaches OnRefresh; the
            // language is applied last.
            Assert.Equal(new[] { "InitWnd", "BindEvents", "OnOpen", "OnRefresh:data", "Setlanguage" }, wnd.Calls);
            Assert.Equal(new Vector2(300, 200), ((RectTransform)wnd.transform).sizeDelta);
            Assert.True(wnd.WndId > 0);
            // By name the type is found across assemblies; Single hands back the open one, refreshed.
            Assert.Same(wnd, ui.OpenWnd("ProbeWnd", "again"));
            Assert.Equal("OnRefresh:again", wnd.Calls.Last());
        }

        [Fact]
        public void UnknownNamesFallBackToDefaultAndMissingViewsOrEmptyNamesGiveNull()
        {
            // "AliasWnd" names no type, so it opens as Default: Normal group, Single model.
            VLabWndBase alias = ui.OpenWnd("AliasWnd");
            Assert.Same(ui.GetWndGroupRoot(WndGroupType.Normal), alias.transform.parent);
            // A second open by the same name returns the existing instance instead of loading
            // another.
            Assert.Same(alias, ui.OpenWnd("AliasWnd"));
            Assert.Same(alias, ui.FindWnd("AliasWnd"));

            Assert.Null(ui.OpenWnd("NoSuchWnd"));
            // An unloadable view yields null and a log line naming the missing asset, rather than
            // an exception.
            Assert.Contains("[Log] Prefab asset[NoSuchWnd] not found!", EngineHost.Log);
            Assert.Null(ui.OpenWnd(""));
            Assert.Contains(EngineHost.Log, l => l.StartsWith("[Warning]") && l.Contains("wndName is empty"));
        }

        [Fact]
        public void MultipleWindowsStackNewestOnTopThroughOpenShowAndClose()
        {
            TipFitWnd first = ui.OpenWnd<TipFitWnd>();
            TipFitWnd second = ui.OpenWnd<TipFitWnd>();
            TipFitWnd third = ui.OpenWnd<TipFitWnd>();
            Assert.NotSame(first, second);
            // Windows of a multi-instance type get separate instances, and their indices 0, 1, 2
            // follow opening order.
            Assert.Equal(new[] { 0, 1, 2 }, new[] { first, second, third }.Select(Sibling));

            // Find: the topmost, or all with the topmost first.
            Assert.Same(third, ui.FindWnd<TipFitWnd>());
            Assert.Same(third, ui.FindWnd("TipFitWnd"));
            Assert.Equal(new[] { third, second, first }, ui.FindWnds<TipFitWnd>());

            first.ShowWnd(false);
            first.ShowWnd(true);
            // Hiding and showing first moves it to the top: first becomes 2 and the others shift
            // down, to second 0 and third 1.
            Assert.Equal(new[] { 2, 0, 1 }, new[] { first, second, third }.Select(Sibling));
            Assert.Same(first, ui.FindWnd<TipFitWnd>());

            // CloseWnd<T> closes the topmost; the rest re-order.
            Assert.True(ui.CloseWnd<TipFitWnd>());
            Assert.Equal(new[] { third, second }, ui.FindWnds<TipFitWnd>());
            // With first gone, the survivors close the gap and take indices 0 and 1.
            Assert.Equal(new[] { 0, 1 }, new[] { second, third }.Select(Sibling));
        }

        [Fact]
        public void ShowWndDeactivatesAndReactivatesWithTheCloseAndOpenHooks()
        {
            ProbeWnd probe = ui.OpenWnd<ProbeWnd>();
            probe.Calls.Clear();

            Assert.Same(probe, ui.ShowWnd<ProbeWnd>(false));
            Assert.False(probe.gameObject.activeSelf);
            Assert.Same(probe, ui.ShowWnd("ProbeWnd", true));
            Assert.True(probe.gameObject.activeSelf);
            // Re-showing a hidden window runs OnOpen and the language hook again, but not InitWnd
            // or BindEvents.
            Assert.Equal(new[] { "OnClose", "OnOpen", "Setlanguage" }, probe.Calls);
        }

        [Fact]
        public void ClosedWindowsLeaveTheirGroupAndAreDestroyedAtTheFrameEnd()
        {
            ProbeWnd probe = ui.OpenWnd<ProbeWnd>();
            TipFitWnd tip = ui.OpenWnd<TipFitWnd>();
            LabObjFixClickWnd click = ui.OpenWnd<LabObjFixClickWnd>();

            Assert.True(ui.CloseWnd("ProbeWnd"));
            Assert.Contains("OnClose", probe.Calls);
            Assert.Null(ui.FindWnd<ProbeWnd>());
            // Unity's overloaded equality reports destroyed objects as null, so the view still
            // exists here and is only gone after a frame.
            Assert.True(probe != null);
            EngineHost.RunFrame(0.02f);
            Assert.True(probe == null);
            // Once the window is no longer registered, closing it again reports false.
            Assert.False(ui.CloseWnd("ProbeWnd"));

            // Closing the Modal group removes the TipFitWnd but leaves the LabObjFixClickWnd, so
            // the two sit in different groups.
            ui.CloseWndGroup(WndGroupType.Modal);
            Assert.Null(ui.FindWnd<TipFitWnd>());
            Assert.Same(click, ui.FindWnd<LabObjFixClickWnd>());
            ui.CloseAllWnds();
            EngineHost.RunFrame(0.02f);
            Assert.True(tip == null && click == null);
            Assert.Equal(0, ui.GetWndGroupRoot(WndGroupType.Normal).childCount);
        }

        [Fact]
        public void EachFrameHandsOpenWindowsTheirUpdate()
        {
            ProbeWnd probe = ui.OpenWnd<ProbeWnd>();
            EngineHost.RunFrame(0.05f);

            // The first value after OnUpdate matches the 0.05 frame delta passed to RunFrame.
            Assert.Equal("OnUpdate:0.05:0.07", probe.Calls.Last());
        }

        [Fact]
        public void LanguageChangeReachesShownWindowsOnly()
        {
            ProbeWnd open = ui.OpenWnd<ProbeWnd>();
            // The cast works only because the view loaded for this name carries a ProbeWnd
            // component.
            ProbeWnd other = (ProbeWnd)ui.OpenWnd("AliasWnd");
            System.Action change = () => MultiLanguageManager.Instance.Language = MultiLanguageManager.Instance.Language + "-x";

            other.ShowWnd(false);
            // This snapshot of the call count lets the test prove that the hidden window received
            // nothing from the change.
            int hidden = other.Calls.Count;
            change();
            Assert.Equal("Setlanguage", open.Calls.Last());
            Assert.Equal(hidden, other.Calls.Count);

            // Shown again (twice), it takes the language it missed and follows the next change once.
            other.ShowWnd(true);
            // Showing twice must not register twice: the next change yields exactly one
            // Setlanguage.
            other.ShowWnd(true);
            other.Calls.Clear();
            change();
            Assert.Equal(new[] { "Setlanguage" }, other.Calls);

            // Once closed, the window stops receiving language changes altogether.
            other.CloseWnd();
            other.Calls.Clear();
            change();
            Assert.Empty(other.Calls);
        }

        [Fact]
        public void UiItemsAndFixedWindowsLoadUnderTheirParentWithTheViewLayout()
        {
            Transform parent = ui.GetWndGroupRoot(WndGroupType.Normal);

            // The path is a folder under the item folder.
            Transform byPath = ui.LoadUIItem("Probe", "ProbeItem", parent);
            Transform byName = ui.LoadUIItem("LabObjSelfReadingItem", parent);
            LabObjSelfReadingItem typed = ui.LoadUIItem<LabObjSelfReadingItem>("LabObjSelfReadingItem", parent);
            LabObjSelfReadingItem plain = ui.LoadUIItem<LabObjSelfReadingItem>(parent);
            // The typed overload finds ProbeItem even though it lives in a subfolder, without
            // being given a path.
            ProbeItem inSubDirectory = ui.LoadUIItem<ProbeItem>(parent);
            LabObjFixClickWnd fixedWnd = ui.LoadWnd<LabObjFixClickWnd>(parent);

            foreach (Component item in new Component[] { byPath, byName, typed, plain, inSubDirectory, fixedWnd })
            {
                Assert.NotNull(item);
                Assert.Same(parent, item.transform.parent);
            }
            // Loaded items keep the size stored in their view instead of being resized to the
            // parent.
            Assert.Equal(new Vector2(200, 24), ((RectTransform)byName).sizeDelta);
            RectTransform probeRect = (RectTransform)inSubDirectory.transform;
            // The stretched item keeps its stored offsets, 10 inset from the left and right edges.
            Assert.Equal(new Vector2(10, 0), probeRect.offsetMin);
            Assert.Equal(new Vector2(-10, 30), probeRect.offsetMax);
            Assert.Equal(new Vector2(240, 160), ((RectTransform)fixedWnd.transform).sizeDelta);
            Assert.Null(ui.LoadUIItem("NoSuchItem", parent));
        }

        [Fact]
        public void DestroyBlockerRemovesDirectBlockerChildrenOfEachGroup()
        {
            GameObject NewChild(string name, Transform parent)
            {
                GameObject go = new GameObject(name);
                // Passing false keeps the new object's local values rather than preserving its
                // world position.
                go.transform.SetParent(parent, false);
                return go;
            }
            GameObject modalBlocker = NewChild("Blocker", ui.GetWndGroupRoot(WndGroupType.Modal));
            GameObject sceneBlocker = NewChild("Blocker", ui.GetWndGroupRoot(WndGroupType.SceneObject));
            // This blocker sits one level deep, under a Panel, so it is not a direct child of the
            // group.
            GameObject nested = NewChild("Blocker", NewChild("Panel", ui.GetWndGroupRoot(WndGroupType.Normal)).transform);

            VLabWndHelper.DestroyBlockerGameObject();
            // Destruction is deferred, so a frame must pass before the destroyed blockers compare
            // equal to null.
            EngineHost.RunFrame(0.02f);

            Assert.True(modalBlocker == null && sceneBlocker == null);
            // Only direct children of a group root are removed, so the nested blocker survives.
            Assert.True(nested != null);
        }
    }
}
