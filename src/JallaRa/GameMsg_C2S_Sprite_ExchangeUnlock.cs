/*
 * Encodes an unlock request as a single ushort m_nExchangeID, and decodes a reply made of a uint
 * result code followed by a ushort m_nExchangeID.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //兑换解锁
    public class GameMsg_C2S_Sprite_ExchangeUnlock : GameMsgBase
    {
        public ushort m_nExchangeID;

        public GameMsg_C2S_Sprite_ExchangeUnlock() : base(GameMsgType.MSG_C2S_Sprite_ExchangeUnlock)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nExchangeID);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_ExchangeUnlockRes : GameMsgBase
    {
        public uint m_nRes;
        public ushort m_nExchangeID;

        public GameMsg_S2C_Sprite_ExchangeUnlockRes() : base(GameMsgType.MSG_S2C_Sprite_ExchangeUnlockRes)
        {
        }

        /// <summary>
        /// The reply's ID is read after the result; on a null buffer neither field is touched and
        /// false is returned.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();
            m_nExchangeID = DataIn.GetUShort();
            return true;
        }

        /// <summary>
        /// Returns a new instance with both fields at 0.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_ExchangeUnlockRes msg = new GameMsg_S2C_Sprite_ExchangeUnlockRes();
            return msg;
        }
    }
}
