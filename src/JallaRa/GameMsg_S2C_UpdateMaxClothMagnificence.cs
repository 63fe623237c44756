/*
 * Decodes a role's peak clothing magnificence, both overall and per clothing type. It reads the
 * role ID and the overall maximum, then a 16-bit count of pairs, each pairing a one-byte clothing
 * type with a 32-bit value.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_UpdateMaxClothMagnificence : GameMsgBase
    {
        public uint m_nRoleID;

        public uint m_nMaxClothMagnificence;

        public Dictionary<byte, uint> m_mapClothesType;

        public GameMsg_S2C_UpdateMaxClothMagnificence()
            : base(GameMsgType.MSG_S2C_UpdateMaxClothMagnificence)
        {

        }


        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nMaxClothMagnificence = DataIn.GetUInt();

            // The map is recreated on each decode, so it holds only this message's types.
            m_mapClothesType = new Dictionary<byte, uint>();
            ushort n = DataIn.GetUShort();

            for (int i = 0; i < n; ++i)
            {
                byte clothesType = DataIn.GetByte();
                uint MaxClothMagnificence = DataIn.GetUInt();
                // Add throws ArgumentException if a clothing type repeats, unlike the indexer
                // assignment used by the other map messages. For example, the pairs (3,100) then
                // (3,120) fail on the second pair.
                m_mapClothesType.Add(clothesType, MaxClothMagnificence);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateMaxClothMagnificence();
        }





    }
}
