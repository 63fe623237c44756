/*
 * Server-to-client reply to the star skill toggle: doDecode reads a uint result code into m_nRes
 * and then the byte in-use flag, any value from 0 to 255 with no check. CreateMsg returns a new
 * empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 使用精灵星级技能响应
//[消息名称]MSG_S2C_Sprite_UseStarSkillRes
//[说明]使用精灵星级技能响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:byte:当前是否使用
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_UseStarSkillRes : GameMsgBase
    {
        public uint m_nRes;
        public byte m_nUsingStarSkill;
        public GameMsg_S2C_Sprite_UseStarSkillRes()
            : base(GameMsgType.MSG_S2S_Sprite_UseStarSkillRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetUInt();
            m_nUsingStarSkill = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Sprite_UseStarSkillRes();
        }
    }
}
