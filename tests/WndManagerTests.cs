using System.Linq;
using RalvoRo.Example;
using RalvoRo.UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalvoRo.Tests
{
    public class WndManagerTests
    {
        [Fact]
        public void UiStartBuildsFourStretchedGroupCanvasesInStackingOrder()
        {
            VLabUIComponent ui = LabScene.Build(sceneObjectRoot: true);

            Assert.Same(ui.transform, ui.GetWndRoot());
            Assert.Equal(new[] { "[SceneObject]", "[Normal]", "[Hint]", "[Modal]" }, ui.GetAllWndGroupRoot().Select(t => t.name));
            Assert.Same(ui.scenceObjUIRoot, ui.GetWndGroupRoot(WndGroupType.SceneObject).parent);
            foreach (WndGroupType type in new[] { WndGroupType.Normal, WndGroupType.Hint, WndGroupType.Modal })
            {
                RectTransform group = (RectTransform)ui.GetWndGroupRoot(type);
                Assert.Same(ui.wndRoot, group.parent);
                Assert.Equal((int)type, group.GetComponent<Canvas>().sortingOrder);
                Assert.True(group.GetComponent<Canvas>().overrideSorting);
                Assert.NotNull(group.GetComponent<GraphicRaycasterGroup>());
                Assert.Equal(((RectTransform)ui.wndRoot).rect, group.rect);
                Assert.Equal(Vector3.zero, group.localPosition);
            }
        }
    }
}
