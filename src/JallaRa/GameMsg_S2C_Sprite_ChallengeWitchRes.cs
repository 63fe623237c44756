/*
 * Server-to-client reply to a witch challenge: doDecode reads a uint result code into m_nRes and
 * then a byte count of attempts left, from 0 to 255. CreateMsg returns a new empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行挑战魔女响应
//[消息名称]MSG_S2C_Sprite_ChallengeWitchRes
//[说明]进行挑战魔女响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:byte:剩余JJC次数
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_ChallengeWitchRes : GameMsgBase
    {
        public uint m_nRes;
        public byte m_nLeftCount;
        public GameMsg_S2C_Sprite_ChallengeWitchRes()
            : base(GameMsgType.MSG_S2C_Sprite_ChallengeWitchRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetUInt();
            m_nLeftCount = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Sprite_ChallengeWitchRes();
        }
    }
}
