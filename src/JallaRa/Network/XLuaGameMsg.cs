using System;

namespace JallaRa.Network
{
    /// <summary>
    /// A message built by id for the scripted (XLua) side, through MsgMap.AddMsgContructerById.
    /// </summary>
    public class XLuaGameMsg : XLuaGameMsgBase
    {
        public XLuaGameMsg(UInt16 msgId) : base(msgId)
        {
        }
    }
}
