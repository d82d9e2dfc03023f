using UnityEngine.UI;

namespace RalvoRo.UI
{
    /// <summary>
    /// 窗体分组画布的射线检测，让分组里的窗体接收鼠标事件
    /// </summary>
    public class GraphicRaycasterGroup : GraphicRaycaster
    {
    }
}
