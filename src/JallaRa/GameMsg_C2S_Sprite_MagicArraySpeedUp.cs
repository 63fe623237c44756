/*
 * Encodes a speed-up request as one signed short m_nReduceTime, and decodes a reply made of a uint
 * result, two shorts and an int m_nCountDown.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    //魔法阵加速
    public class GameMsg_C2S_Sprite_MagicArraySpeedUp : GameMsgBase
    {
        /// <summary>
        /// As a signed short, the value is limited to the range -32,768 through 32,767.
        /// </summary>
        public short m_nReduceTime;
        public GameMsg_C2S_Sprite_MagicArraySpeedUp() : base(GameMsgType.MSG_C2S_Sprite_MagicArraySpeedUp)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutShort(m_nReduceTime);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_MagicArraySpeedUpRes : GameMsgBase
    {
        public uint m_nRes;
        public short m_nReduceTime;
        public short m_nCalcTime;
        public int m_nCountDown;
        public GameMsg_S2C_Sprite_MagicArraySpeedUpRes():base(GameMsgType.MSG_S2C_Sprite_MagicArraySpeedUpRes)
        {
        }

        /// <summary>
        /// Returns false on a null buffer first; otherwise it reads the result, m_nReduceTime,
        /// m_nCalcTime and m_nCountDown in that order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();
            m_nReduceTime = DataIn.GetShort();
            m_nCalcTime = DataIn.GetShort();
            m_nCountDown = DataIn.GetInt();
            return true;
        }
        /// <summary>
        /// Returns a new instance whose fields stay 0 until it is decoded.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_MagicArraySpeedUpRes msg = new GameMsg_S2C_Sprite_MagicArraySpeedUpRes();
            return msg;
        }
    }
}
