/*
 * Sends a request with no payload and decodes a reply that has no result code, only a uint
 * m_nSpriteTypeID followed by a ushort m_nTirggerCount.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //领取技能抽成
    public class GameMsg_C2S_Sprite_GetCarrySkillReward : GameMsgBase
    {
        public GameMsg_C2S_Sprite_GetCarrySkillReward() : base(GameMsgType.MSG_C2S_Sprite_GetCarrySkillReward)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_GetCarrySkillRewardRes : GameMsgBase
    {
        public uint m_nSpriteTypeID;
        public ushort m_nTirggerCount;
        public GameMsg_S2C_Sprite_GetCarrySkillRewardRes():base(GameMsgType.MSG_S2C_Sprite_GetCarrySkillRewardRes)
        {
        }

        /// <summary>
        /// Unlike most replies in these messages, this one does not start with a result code, so
        /// the first uint read goes to m_nSpriteTypeID.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nSpriteTypeID = DataIn.GetUInt();
            m_nTirggerCount = DataIn.GetUShort();
            return true;
        }
        /// <summary>
        /// Returns a new instance whose two fields stay 0 until decoded.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_GetCarrySkillRewardRes msg = new GameMsg_S2C_Sprite_GetCarrySkillRewardRes();
            return msg;
        }
    }
}
