/*
 * Data passed when opening LabObjFixClickWnd: the object id and the right-click flag.
 */
namespace RalvoRo.VLabDataManager
{
    public class LabObjectFixWndData
    {
        public string id;
        public bool isRightClick;
    }
}
