using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// Decodes a broadcast notice between two players. It reads sender and receiver IDs as unsigned
    /// 32-bit values and then two title bytes, the same title pair NotifyBegReward ends with.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_NotifyBegToAll: GameMsgBase
    {
        public uint m_nSenderID;                      //邀请者ID
        public uint m_nReceiveID;                     //被邀请者ID
        public byte m_nTitle;                           //索取内容称号
        public byte m_nReplyTitle;                      //回复称号

        public GameMsg_S2C_DreamIsland_NotifyBegToAll() : base(GameMsgType.MSG_S2C_DreamIsland_NotifyBegToAll)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer returns false before any read, so all four fields keep their defaults.
            if (DataIn == null)
                return false;
            m_nSenderID = DataIn.GetUInt();
            m_nReceiveID = DataIn.GetUInt();
            m_nTitle = DataIn.GetByte();
            m_nReplyTitle = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_NotifyBegToAll(); }
    }
}
