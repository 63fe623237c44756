/*
 * Encodes a catch request as m_nPoint (ushort) followed by m_nAreaID (byte), and decodes a reply
 * that holds only a uint result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //抓精灵
    public class GameMsg_C2S_Sprite_Catch : GameMsgBase
    {
        public ushort m_nPoint;
        public byte m_nAreaID;

        public GameMsg_C2S_Sprite_Catch() : base(GameMsgType.MSG_C2S_Sprite_Catch)
        {
        }

        /// <summary>
        /// The write order is part of the wire format, so swapping the two Put calls would put the
        /// area byte where the reader expects the point.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nPoint);
            DataOut.PutByte(m_nAreaID);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_CatchRes : GameMsgBase
    {
        public uint m_nRes;

        public GameMsg_S2C_Sprite_CatchRes():base(GameMsgType.MSG_S2C_Sprite_CatchRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetUInt();
            return true;
        }

        /// <summary>
        /// Returns a new, undecoded instance on each call, so its fields stay at their defaults
        /// until doDecode runs.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_CatchRes msg = new GameMsg_S2C_Sprite_CatchRes();
            return msg;
        }
    }
}
