/*
 * A single-instance window in the Normal group. It records which lab object's fix button opened it
 * and whether that was a right click. OnRefresh copies both values from a LabObjectFixWndData; any
 * other data keeps the previous values.
 */
using RalvoRo.VLabDataManager;

namespace RalvoRo.UI
{
    /// <summary>
    /// 实验对象修复按钮点击后打开的窗体
    /// </summary>
    [VLabWnd(WndGroupType.Normal, WndModelType.Single)]
    public class LabObjFixClickWnd : VLabWndBase
    {
        private string _id;
        private bool _isRightClick;

        public string LabObjEntityId { get { return _id; } }
        public bool IsRightClick { get { return _isRightClick; } }

        protected override void OnRefresh(object wndData)
        {
            base.OnRefresh(wndData);
            var data = wndData as LabObjectFixWndData;
            if (data == null)
            {
                return;
            }
            _id = data.id;
            _isRightClick = data.isRightClick;
        }
    }
}
