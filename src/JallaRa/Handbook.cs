/*
 * A handbook's ID, state and finished entry IDs, filled from a buffer by doDecode and refreshed
 * from another Handbook by Update.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class Handbook
    {
        public ushort m_nId;
        public EHandlbookState m_nState;
        public List<uint> m_listFinished = new List<uint>();

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nId = DataIn.GetUShort();
            // The state byte is cast straight to EHandlbookState without a range check.
            m_nState = (EHandlbookState)DataIn.GetByte();
            // Cleared before reading so that a second decode replaces the list rather than
            // extending it.
            m_listFinished.Clear();
            int nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                m_listFinished.Add(DataIn.GetUInt());
            }
        }

        /// <summary>
        /// Copies the state and the finished list but leaves m_nId as it is; the list is rebuilt
        /// element by element, so the two instances do not share it.
        /// </summary>
        public void Update(Handbook data)
        {
            m_nState = data.m_nState;
            m_listFinished.Clear();
            data.m_listFinished.ForEach(i => m_listFinished.Add(i));
        }
    }
}
