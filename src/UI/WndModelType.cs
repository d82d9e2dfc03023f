namespace RalvoRo.UI
{
    /// <summary>
    /// 窗体模式：Single 同名窗体只开一个，Multiple 每次打开都新建
    /// </summary>
    public enum WndModelType
    {
        Single,
        Multiple
    }
}
