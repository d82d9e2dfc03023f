/*
 * Kinds of lab camera, used as keys in LabCameraMgr.
 */
namespace RalvoRo.LabFramework
{
    public enum LabCameraType
    {
        Main,
        Normal,
        Fix,
        Town3D,
        Master
    }
}
