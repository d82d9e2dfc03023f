namespace RalvoRo.VLabDataManager
{
    /// <summary>
    /// 实验对象标识：entityID 读配置，guid 找场景物体
    /// </summary>
    public class LabObjectId
    {
        public string entityID;
        public string guid;
    }
}
