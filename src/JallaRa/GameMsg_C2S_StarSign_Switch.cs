/*
 * Sends a byte star sign ID and decodes a reply holding only a uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 切换星座
    /// </summary>
    public class GameMsg_C2S_StarSign_Switch : GameMsgBase
    {
        public byte m_nStarSignID;

        public GameMsg_C2S_StarSign_Switch() : base(GameMsgType.MSG_C2S_StarSign_Switch)
        {

        }

        /// <summary>
        /// The single byte is the whole request payload.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nStarSignID);
            return true;
        }
    }

    /// <summary>
    /// 切换星座返回
    /// </summary>
    public class GameMsg_S2C_StarSign_SwitchRes : GameMsgBase
    {
        public uint m_nMsgCode;
        
        public GameMsg_S2C_StarSign_SwitchRes() : base(GameMsgType.MSG_S2C_StarSign_SwitchRes)
        {
        }
    
        /// <summary>
        /// Only the result code is read, and this reply carries no record or reward list.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_StarSign_SwitchRes();
        }
    }
}
