namespace RalvoRo.LabEvent
{
    /// <summary>
    /// 消息接收者
    /// </summary>
    public interface IMsgReceiver
    {
    }
}
