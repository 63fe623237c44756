/*
 * Client dance-party invite request. doEncode writes the target ID, whether the target is an NPC,
 * and a cancel flag, in that order, so the same message can both send and withdraw an invite.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 舞动派对:邀请
    /// </summary>
    public class GameMsg_C2S_DanceParty_DanceInvite : GameMsgBase
    {
        public uint m_nOtherID;
        public bool m_bNpc;
        public bool m_bCancel;

        public GameMsg_C2S_DanceParty_DanceInvite() : base(GameMsgType.MSG_C2S_DanceParty_DanceInvite)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nOtherID);
            DataOut.PutBool(m_bNpc);
            DataOut.PutBool(m_bCancel);
            return true;
        }
    }
}
