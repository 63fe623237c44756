/*
 * Holds a group's facility counters and times as read from the network. doDecode fills every field
 * in one fixed sequence of byte and unsigned-int reads, so the field order must match the sender's
 * layout exactly.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using JallaRa.Network;
namespace JallaRa
{
    public class DanceGroupFacilityData
    {
        public byte m_nBuildCount;
        public uint m_nBuildTime;
        public uint m_nSignTime;
        public byte m_nGrowCount;
        public uint m_nGrowTime;
        public byte m_nCleanCount;
        public uint m_nCleanTime;

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nBuildCount = DataIn.GetByte();
            m_nBuildTime = DataIn.GetUInt();
            m_nSignTime = DataIn.GetUInt();
            m_nGrowCount = DataIn.GetByte();
            m_nGrowTime = DataIn.GetUInt();
            m_nCleanCount = DataIn.GetByte();
            m_nCleanTime = DataIn.GetUInt();
        }
    }
}
