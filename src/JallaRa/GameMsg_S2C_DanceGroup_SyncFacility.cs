/*
 * Receives facility counters as a list of byte id and byte value pairs and copies the known ids
 * into named fields. An id absent from the list leaves its field at its default: zero for counts
 * and true for m_bCanSign. m_mapData keeps every pair, including ids not copied anywhere, and
 * stays null until doDecode runs.
 */
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_SyncFacility : GameMsgBase
    {
        public GameMsg_S2C_DanceGroup_SyncFacility()
         : base(GameMsgType.MSG_S2C_DanceGroup_SyncFacility)
        {

        }

        public Dictionary<byte, byte> m_mapData = null;

        public byte m_nBuildCount = 0;

        public byte m_nTreeGrowCount = 0;

        public byte m_nSpringCleanCount = 0;

        public byte m_nThrowSoapCount = 0;

        public byte m_nPickUpSoapCount = 0;

        public byte m_nBuildStageCount = 0;

        public bool m_bCanSign = true;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A new map on each decode, so a second decode does not keep pairs from the first.
            m_mapData = new Dictionary<byte, byte>();
            var count = DataIn.GetUShort();
            for (var i = 0; i < count; i++)
            {
                var dataId = DataIn.GetByte();
                var data = DataIn.GetByte();
                // Indexer assignment, so a repeated id overwrites the earlier value instead of
                // throwing as Add would.
                m_mapData[dataId] = data;
            }

            if (m_mapData.ContainsKey((byte)(EDanceGroupFacilityData.eDFD_BuildCount)))
            {
                m_nBuildCount = m_mapData[(byte)(EDanceGroupFacilityData.eDFD_BuildCount)];
            }

            // A stored value of zero means signing is allowed; any other value, for example 1,
            // sets m_bCanSign to false.
            if (m_mapData.ContainsKey((byte)(EDanceGroupFacilityData.eDFD_BuildSign)))
            {
                m_bCanSign = (m_mapData[(byte)(EDanceGroupFacilityData.eDFD_BuildSign)] == 0);
            }

            if (m_mapData.ContainsKey((byte)(EDanceGroupFacilityData.eDFD_GrowCount)))
            {
                m_nTreeGrowCount = m_mapData[(byte)(EDanceGroupFacilityData.eDFD_GrowCount)];
            }

            if (m_mapData.ContainsKey((byte)(EDanceGroupFacilityData.eDFD_CleanCount)))
            {
                m_nSpringCleanCount = m_mapData[(byte)(EDanceGroupFacilityData.eDFD_CleanCount)];
            }

            // Each lookup checks ContainsKey first, so a missing id never throws
            // KeyNotFoundException.
            if (m_mapData.ContainsKey((byte)(EDanceGroupFacilityData.eDFD_SoapCount)))
            {
                m_nThrowSoapCount = m_mapData[(byte)(EDanceGroupFacilityData.eDFD_SoapCount)];
            }

            if (m_mapData.ContainsKey((byte)(EDanceGroupFacilityData.eDFD_SoapClean)))
            {
                m_nPickUpSoapCount = m_mapData[(byte)(EDanceGroupFacilityData.eDFD_SoapClean)];
            }

            if (m_mapData.ContainsKey((byte)(EDanceGroupFacilityData.eDFD_BuildStageCount)))
            {
                m_nBuildStageCount = m_mapData[(byte)(EDanceGroupFacilityData.eDFD_BuildStageCount)];
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_SyncFacility();
        }

    }
}
