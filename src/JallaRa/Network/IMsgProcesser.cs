/*
 * Defines a contract for registering message constructors, checking handled message ids and
 * dispatching messages.
 */
namespace JallaRa.Network
{
    /// <summary>
    /// 消息处理器接口
    /// </summary>
    public interface IMsgProcesser
    {
        void RegMsgConstruct();
        bool ContainsMsgProcesser(ushort msgId);
        void DispatchMsg(GameMsgBase msg);
    }
}
