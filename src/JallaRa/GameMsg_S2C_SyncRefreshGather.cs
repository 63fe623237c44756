/*
 * Decodes the refreshed gather points. A 16-bit count comes first; each point is then a 16-bit
 * index followed by a SpriteGatherRefreshInfo that decodes itself from the same buffer, and the
 * results are keyed by index.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_SyncRefreshGather : GameMsgBase
    {
        public Dictionary<ushort, SpriteGatherRefreshInfo> m_mapGatherPoints;

        public GameMsg_S2C_SyncRefreshGather()
            : base(GameMsgType.MSG_S2C_SyncRefreshGather)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A new dictionary is built on each decode, so a reused instance never keeps points
            // from an earlier message.
            m_mapGatherPoints = new Dictionary<ushort, SpriteGatherRefreshInfo>();
            ushort nPointCount = DataIn.GetUShort();
            for(int i = 0;i< nPointCount; ++i)
            {
                ushort nPoint = DataIn.GetUShort();
                SpriteGatherRefreshInfo sgref = new SpriteGatherRefreshInfo();
                // The nested decode must consume exactly its own bytes, or the next point index is
                // read from the wrong place. A duplicate index keeps the later info.
                sgref.doDecode(DataIn);
                m_mapGatherPoints[nPoint] = sgref;
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncRefreshGather();
        }
    }
}
