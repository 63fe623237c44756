/*
 * Client-to-server message reporting how a witch challenge ended; its whole body is the one bool
 * m_bWin, written by PutBool, so if the field is never set the default false reports a loss.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行挑战魔女结果
//[消息名称]MSG_C2S_Sprite_ChallengeWitchResult
//[说明]进行挑战魔女结果
//[参数]
//==========================变量声明==========================
//$:bool:是否胜利
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_Sprite_ChallengeWitchResult : GameMsgBase
    {
        public bool m_bWin;
        public GameMsg_C2S_Sprite_ChallengeWitchResult()
            : base(GameMsgType.MSG_C2S_Sprite_ChallengeWitchResult)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bWin);
            return true;
        }
    }
}
