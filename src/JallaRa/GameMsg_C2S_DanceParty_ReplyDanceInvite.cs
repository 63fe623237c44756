/*
 * Client answer to a received dance-party invite. doEncode writes the invite ID as a uint, then
 * the agree flag as a bool, so the same message both accepts and declines.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:同意受到的邀请
    /// </summary>
    public class GameMsg_C2S_DanceParty_ReplyDanceInvite : GameMsgBase
    {
        public uint m_nInviteID;
        public bool m_bAgree; //是否同意

        public GameMsg_C2S_DanceParty_ReplyDanceInvite() : base(GameMsgType.MSG_C2S_DanceParty_ReplyDanceInvite)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nInviteID);
            DataOut.PutBool(m_bAgree);
            return true;
        }
    }
}
