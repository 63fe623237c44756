/*
 * Encodes a summon request as one uint m_nTypeID, and decodes a reply that holds only a uint
 * result code.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    //召唤精灵
    public class GameMsg_C2S_Sprite_Summon : GameMsgBase
    {
        public uint m_nTypeID;

        public GameMsg_C2S_Sprite_Summon() : base(GameMsgType.MSG_C2S_Sprite_Summon)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTypeID);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_SummonRes : GameMsgBase
    {
        public uint m_nRes;
        public GameMsg_S2C_Sprite_SummonRes() : base(GameMsgType.MSG_S2C_Sprite_SummonRes)
        {
        }

        /// <summary>
        /// Returns false for a null buffer without touching m_nRes; otherwise it reads m_nRes and
        /// returns true.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();
            return true;
        }
        /// <summary>
        /// Each call builds a new reply with m_nRes at 0.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_SummonRes msg = new GameMsg_S2C_Sprite_SummonRes();
            return msg;
        }
    }
}
