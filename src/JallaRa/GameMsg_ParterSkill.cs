/*
 * Dance group fight skill upgrade messages. The request writes one byte type, and the reply reads
 * a uint message code followed by a byte type. The reply's CreateMsg returns a new instance typed
 * as the base message.
 */
namespace JallaRa
{
    //伙伴技能升级
    public class GameMsg_C2S_DanceGroupFight_UpgradeSkill : Network.GameMsgBase
    {
        public byte m_nType;		//类型
        public GameMsg_C2S_DanceGroupFight_UpgradeSkill() : base(Network.GameMsgType.MSG_C2S_DanceGroupFight_UpgradeSkill)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            return true;
        }
    }
    public class GameMsg_S2C_DanceGroupFight_UpgradeSkillRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nType;
        public GameMsg_S2C_DanceGroupFight_UpgradeSkillRes() : base(Network.GameMsgType.MSG_S2C_DanceGroupFight_UpgradeSkillRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // A null buffer yields false and leaves both fields at their defaults.
            if (null != DataIn) {
		        m_nMsgCode = DataIn.GetUInt();
                m_nType = DataIn.GetByte();
                return true;
            }
            return false;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroupFight_UpgradeSkillRes();
        }
    }
}
