/*
 * Encodes a hatch request as a byte for the hatch type and a uint m_nHatchEgg. Decodes the reply
 * as a uint result, a ushort-counted list of ushort IDs, then two uints, m_nHatchPoolID and
 * m_nHatchTotalTimes.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //精灵孵化
    public class GameMsg_C2S_Sprite_Hatch : GameMsgBase
    {
        public ESpriteHatchType m_nHatchType;
        public uint m_nHatchEgg;
        public GameMsg_C2S_Sprite_Hatch() : base(GameMsgType.MSG_C2S_Sprite_Hatch)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The ESpriteHatchType value is cast to byte, so only its low eight bits are written;
            // enum values above 255 would not survive.
            DataOut.PutByte((byte)m_nHatchType);
            DataOut.PutUInt(m_nHatchEgg);
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_HatchRes : GameMsgBase
    {
        public uint m_nRes;
        public List<ushort> m_listHatchID = new List<ushort>();
        public uint m_nHatchPoolID;
        public uint m_nHatchTotalTimes;

        public GameMsg_S2C_Sprite_HatchRes() : base(GameMsgType.MSG_S2C_Sprite_HatchRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;

            m_nRes = DataIn.GetUInt();

            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                ushort hatchID = DataIn.GetUShort();
                m_listHatchID.Add(hatchID);
            }

            // These two uints come after the variable-length list, so they are read only once
            // every counted ID has been consumed.
            m_nHatchPoolID = DataIn.GetUInt();
            m_nHatchTotalTimes = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_HatchRes msg = new GameMsg_S2C_Sprite_HatchRes();
            return msg;
        }

    }
}
