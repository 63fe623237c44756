/*
 * Decodes a uint result code, a sex byte and then the inviter name via GetUTF8String, in that wire
 * order. This order differs from the ambassador info reply, where the name comes before the sex
 * byte.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivityAmbassadorInviteRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nInviterSex;
        public string m_strInviterName;

        public static GameMsg_S2C_GetActivityAmbassadorInviteRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityAmbassadorInviteRes();
        }

        public GameMsg_S2C_GetActivityAmbassadorInviteRes()
            : base(GameMsgType.MSG_S2C_GetActivityAmbassadorInviteRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nInviterSex = DataIn.GetByte();
            m_strInviterName = DataIn.GetUTF8String();
          
            return true;
        }
    }
}
