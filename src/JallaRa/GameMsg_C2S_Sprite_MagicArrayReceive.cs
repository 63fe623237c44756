/*
 * Sends a request with no payload and decodes a reply made of a uint result, an int m_nCountDown
 * and a ushort-counted list of ushort IDs kept in m_listMagicID.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //魔法阵领取产出
    public class GameMsg_C2S_Sprite_MagicArrayReceive : GameMsgBase
    {
        public GameMsg_C2S_Sprite_MagicArrayReceive() : base(GameMsgType.MSG_C2S_Sprite_MagicArrayReceive)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_MagicArrayReceiveRes : GameMsgBase
    {
        public uint m_nRes;
        public int m_nCountDown;
        public List<ushort> m_listMagicID = new List<ushort>();

        public GameMsg_S2C_Sprite_MagicArrayReceiveRes():base(GameMsgType.MSG_S2C_Sprite_MagicArrayReceiveRes)
        {
        }

        /// <summary>
        /// Fields are read in wire order, and the list length comes from the ushort read just
        /// before the loop: a count of 0 leaves m_listMagicID empty, and a count of 2 reads two
        /// more ushorts.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_nRes = DataIn.GetUInt();
            m_nCountDown = DataIn.GetInt();
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                ushort magicID = DataIn.GetUShort();
                m_listMagicID.Add(magicID);
            }
            return true;
        }

        /// <summary>
        /// Returns a new instance with an empty list on each call.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_MagicArrayReceiveRes msg = new GameMsg_S2C_Sprite_MagicArrayReceiveRes();
            return msg;
        }
    }
}
