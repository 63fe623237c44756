/*
 * Server notice of how the other side answered an invite. It decodes the other party's ID as a
 * uint, then whether that party is an NPC and the agree flag as two bools. doDecode returns false
 * only when the buffer is null, and CreateMsg returns a new instance to fill.
 */
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 收到对方回复邀请结果的通知
    /// </summary>
    public class GameMsg_S2C_DanceParty_NotifyReplyDanceInvite : GameMsgBase
    {
        public uint m_nOtherID;
        public bool m_bNpc;
        public bool m_bAgree;

        public GameMsg_S2C_DanceParty_NotifyReplyDanceInvite() : base(GameMsgType.MSG_S2C_DanceParty_NotifyReplyDanceInvite)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nOtherID = DataIn.GetUInt();
                m_bNpc = DataIn.GetBool();
                m_bAgree = DataIn.GetBool();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceParty_NotifyReplyDanceInvite();
        }
    }
}
