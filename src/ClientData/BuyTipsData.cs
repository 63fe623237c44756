/*
 * Bundles a tip type, a purchase ID and a callback into one object, all set by its constructor.
 */
using System;


namespace ClientData
{
    public class BuyTipsData
    {
        public TipType m_TipType;
        public UInt32 m_BuyID;
        public Action m_action;

        public BuyTipsData(TipType tipType, UInt32 buyID, Action action)
        {
            m_TipType = tipType;
            m_BuyID = buyID;
            m_action = action;
        }
    }
}
