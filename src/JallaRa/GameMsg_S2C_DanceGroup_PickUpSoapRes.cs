/*
 * Reply whose body depends on its leading uint code: the soap data and a ushort-counted list of
 * reward items follow and get decoded only when the code is zero.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DanceGroup_PickUpSoapRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public DanceGroupSoapData m_soap;
        public List<RewardItemElem> m_listItems;
        public GameMsg_S2C_DanceGroup_PickUpSoapRes() : base(GameMsgType.MSG_S2C_DanceGroup_PickUpSoapRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // On a nonzero code nothing more is read, so m_soap and m_listItems remain null and
            // callers must check the code before touching them.
            if (m_nMsgCode == 0)
            {
                m_soap = new DanceGroupSoapData();
                m_soap.doDecode(DataIn);
                m_listItems = new List<RewardItemElem>();
                ushort size = DataIn.GetUShort();
                for (int i = 0; i < size; ++i)
                {
                    RewardItemElem elem = new RewardItemElem();
                    elem.doDecode(DataIn);
                    m_listItems.Add(elem);
                }
            }
            
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_PickUpSoapRes();
        }
    }
}
