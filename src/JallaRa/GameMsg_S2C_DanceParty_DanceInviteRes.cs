/*
 * Server reply to a dance-party invite. It decodes the result code, then the other side's ID, the
 * NPC flag and the cancel flag, which mirror the client request after the leading code. A null
 * buffer makes doDecode return false and leaves the fields untouched. CreateMsg returns a new
 * instance to decode into.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对邀请返回
    /// </summary>
    public class GameMsg_S2C_DanceParty_DanceInviteRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nOtherID;
        public bool m_bNpc;
        public bool m_bCancel;

        public GameMsg_S2C_DanceParty_DanceInviteRes() : base(GameMsgType.MSG_S2C_DanceParty_DanceInviteRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nOtherID = DataIn.GetUInt();
                m_bNpc = DataIn.GetBool();
                m_bCancel = DataIn.GetBool();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_DanceInviteRes();
        }
    }
}
