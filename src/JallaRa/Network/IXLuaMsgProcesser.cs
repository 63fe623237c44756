namespace JallaRa.Network
{
    /// <summary>
    /// Processer for the messages that the scripted (XLua) side handles; CGameClient asks it
    /// before the C# processers.
    /// </summary>
    public interface IXLuaMsgProcesser
    {
        void RegMsgConstruct();
        bool ContainsMsgProcesser(ushort msgId);
        void DispatchMsg(XLuaGameMsgBase msg);
    }
}
