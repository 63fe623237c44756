/*
 * Asks for one album reward by short album ID and byte reward index, and decodes a reply that
 * carries only a uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 领取演奏会曲目套奖励
    /// </summary>
    public class GameMsg_C2S_Perform_GetAlbumReward : GameMsgBase
    {
        short m_nAlbumID;
        byte m_nRewardIndex;

        /// <summary>
        /// Both values are fixed at construction, since the private fields have no other setter in
        /// this class.
        /// </summary>
        public GameMsg_C2S_Perform_GetAlbumReward(short albumID, byte rewardIndex) : base(GameMsgType.MSG_C2S_Perform_GetAlbumReward)
        {
            m_nAlbumID = albumID;
            m_nRewardIndex = rewardIndex;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The album ID is written before the index, as a short and then a byte.
            DataOut.PutShort(m_nAlbumID);
            DataOut.PutByte(m_nRewardIndex);
            return true;
        }
    }

    /// <summary>
    /// 领取演奏会曲目套奖励结果
    /// </summary>
    public class GameMsg_S2C_Perform_GetAlbumRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public GameMsg_S2C_Perform_GetAlbumRewardRes() : base(GameMsgType.MSG_S2C_Perform_GetAlbumRewardRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Perform_GetAlbumRewardRes();
        }
    }
}
