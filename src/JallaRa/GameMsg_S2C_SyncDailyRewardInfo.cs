/*
 * Daily reward messages. The server push carries only the last reward time as a uint, the claim
 * request is empty, and the claim reply puts a uint message code before that same time. Both
 * server messages have a CreateMsg factory that returns a fresh instance.
 */
namespace JallaRa
{
    //同步每日奖励数据
    public class GameMsg_S2C_SyncDailyRewardInfo : Network.GameMsgBase
    {
        public uint m_nDailyRewardTime;//最近领奖时间
        public GameMsg_S2C_SyncDailyRewardInfo() : base(Network.GameMsgType.MSG_S2C_SyncDailyRewardInfo)
        {
        }

        public static GameMsg_S2C_SyncDailyRewardInfo CreateMsg()
        {
            return new GameMsg_S2C_SyncDailyRewardInfo();
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // The buffer is used without a null check, so a null buffer throws here instead of
            // returning false.
            m_nDailyRewardTime = DataIn.GetUInt();
            return true;
        }
    }
    //领取每日奖励
    public class GameMsg_C2S_GetDailyReward : Network.GameMsgBase
    {
        public GameMsg_C2S_GetDailyReward() : base(Network.GameMsgType.MSG_C2S_GetDailyReward)
        {
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    //回复领取每日奖励
    public class GameMsg_S2C_GetDailyRewardRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nDailyRewardTime;//最近领奖时间
        public GameMsg_S2C_GetDailyRewardRes() : base(Network.GameMsgType.MSG_S2C_GetDailyRewardRes)
        {
        }

        public static GameMsg_S2C_GetDailyRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetDailyRewardRes();
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // Read order matters: the code comes before the time, and reversing the reads would
            // swap their values.
            m_nMsgCode = DataIn.GetUInt();
            m_nDailyRewardTime = DataIn.GetUInt();
            return true;
        }
    }
}
