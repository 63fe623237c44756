using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    /// <summary>
    /// The scripted (XLua) message processer. This build carries no message scripts, so it
    /// registers no ids and claims none: every message goes to the C# processers.
    /// </summary>
    public class XLuaMsgProgresser : IXLuaMsgProcesser
    {
        public void RegMsgConstruct()
        {
        }

        public bool ContainsMsgProcesser(ushort msgId)
        {
            return false;
        }

        public void DispatchMsg(XLuaGameMsgBase msg)
        {
            CSingleton<CTrace>.Singleton.warn("XLuaMsgProgresser has no handler, msg id = {0}", msg.MsgId);
        }
    }
}
