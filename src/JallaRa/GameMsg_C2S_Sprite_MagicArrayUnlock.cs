/*
 * Encodes an unlock request as a single byte m_nPos, and decodes a reply that holds only a uint
 * result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //魔法阵解锁
    public class GameMsg_C2S_Sprite_MagicArrayUnlock : GameMsgBase
    {
        public byte m_nPos;

        public GameMsg_C2S_Sprite_MagicArrayUnlock() : base(GameMsgType.MSG_C2S_Sprite_MagicArrayUnlock)
        {
        }

        /// <summary>
        /// m_nPos is the whole payload, so positions are limited to 0 through 255.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nPos);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_MagicArrayUnlockRes : GameMsgBase
    {
        public uint m_nRes;

        public GameMsg_S2C_Sprite_MagicArrayUnlockRes():base(GameMsgType.MSG_S2C_Sprite_MagicArrayUnlockRes)
        {
        }
        /// <summary>
        /// A null buffer gives false; otherwise one uint is read into m_nRes.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();
            return true;
        }

        /// <summary>
        /// Each call returns a new, undecoded reply.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_MagicArrayUnlockRes msg = new GameMsg_S2C_Sprite_MagicArrayUnlockRes();
            return msg;
        }
    }
}
