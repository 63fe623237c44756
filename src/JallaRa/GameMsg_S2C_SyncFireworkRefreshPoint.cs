/*
 * Decodes a count-prefixed list of firework points. Each 16-bit point index maps to a one-byte
 * kind, which the inline note gives as 0 none, 1 normal and 2 special.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_SyncFireworkRefreshPoint : GameMsgBase
    {
        public Dictionary<ushort /*point*/,byte /* 0 = none;1 =normal;2=special */> m_mapPoints = new Dictionary<ushort, byte>();
        public GameMsg_S2C_SyncFireworkRefreshPoint()
            :base(GameMsgType.MSG_S2C_SyncFireworkRefreshPoint)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nPointCount = DataIn.GetUShort();
            for(int i =0; i< nPointCount; ++i)
            {
                // The key is read before the value because C# evaluates the indexer argument
                // first. A repeated point overwrites its earlier kind: entries (5,1) then (5,2)
                // leave point 5 mapped to 2.
                m_mapPoints[DataIn.GetUShort()] = DataIn.GetByte();
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncFireworkRefreshPoint();
        }
    }
}
