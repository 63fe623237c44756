/*
 * Decodes a 16-bit count followed by that many SpiritStartPoint entries. Each entry decodes itself
 * from the shared buffer in turn, so each one must leave the buffer at the start of the next.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_SyncSpriteDestroy : GameMsgBase
    {
        /// <summary>
        /// Despite its map prefix this is a List, so entries keep their buffer order and duplicates
        /// are retained.
        /// </summary>
        public List<SpiritStartPoint> m_mapPoints = new List<SpiritStartPoint>();

        public GameMsg_S2C_SyncSpriteDestroy():base(GameMsgType.MSG_S2C_SyncSpriteDestroy)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A count of 0 leaves the list empty. The list lives with the object, so decoding
            // twice appends.
            ushort nPointCount = DataIn.GetUShort();
            for(int i = 0;i<nPointCount;++i)
            {
                SpiritStartPoint spoint = new SpiritStartPoint();
                spoint.doDecode(DataIn);
                m_mapPoints.Add(spoint);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncSpriteDestroy();
        }
    }
}
