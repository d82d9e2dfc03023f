/*
 * Resources folder paths for window and window-item prefabs, to which a prefab name is appended
 * directly.
 */
namespace RalvoRo
{
    /// <summary>
    /// Resources 下的界面资源路径，都以分隔符结尾
    /// </summary>
    public static class ResoucesPathConfig
    {
        public const string Res_WndPath = "UI/Wnd/";
        public const string Res_WndItemPath = "UI/WndItem/";
    }
}
