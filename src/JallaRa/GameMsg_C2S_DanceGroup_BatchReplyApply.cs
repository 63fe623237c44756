/*
 * Request whose whole payload is one bool written by doEncode; unlike the ReplyApply request it
 * names no role, so the flag is the entire body.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_DanceGroup_BatchReplyApply : GameMsgBase
    {
        public bool m_bAllow;
        public GameMsg_C2S_DanceGroup_BatchReplyApply() : base(GameMsgType.MSG_C2S_DanceGroup_BatchReplyApply)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bAllow);
            return true;
        }
    }
}
