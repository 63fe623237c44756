/*
 * Drives the daily login reward through an info query, a claim and a selection, each a request
 * paired with a reply that leads with a uint result code. The info reply decodes a counted list of
 * tomorrow's reward items, a selected index byte, a single today reward item and a flag for
 * whether it was taken. The selection reply echoes the chosen index. Only the selection request
 * has an encode step, writing one byte that holds the index; the query and claim classes add none.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;

namespace JallaRa
{
    //请求信息
    public class GameMsg_C2S_GetDayLoginInfo : GameMsgBase
    {
        public GameMsg_C2S_GetDayLoginInfo()
            : base(GameMsgType.MSG_C2S_GetDayLoginInfo)
        {
        }
    }

    //返回信息
    public class GameMsg_S2C_GetDayLoginInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public List<RewardItemElem> m_listTomorrow;
        public byte m_nSelectIndex;

        public RewardItemElem m_todayReward;
        public bool m_bGot;

        public static GameMsg_S2C_GetDayLoginInfoRes CreateMsg()
        {
            return new GameMsg_S2C_GetDayLoginInfoRes();
        }

        public GameMsg_S2C_GetDayLoginInfoRes() : base(GameMsgType.MSG_S2C_GetDayLoginInfoRes)
        {
        }


        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            ushort nTomrrowReward = DataIn.GetUShort();
            m_listTomorrow = new List<RewardItemElem>();
            for(int i = 0; i < nTomrrowReward; ++i)
            {
                RewardItemElem sItem = new RewardItemElem();
                sItem.doDecode(DataIn);
                m_listTomorrow.Add(sItem);
            }
            // Read after the whole tomorrow list, so its position depends on how many bytes each
            // RewardItemElem decode consumes.
            m_nSelectIndex = DataIn.GetByte();
            // Exactly one today item is present; unlike the tomorrow list, it has no count prefix.
            m_todayReward = new RewardItemElem();
            m_todayReward.doDecode(DataIn);
            // Read last, after the today item has consumed its bytes.
            m_bGot = DataIn.GetBool();
            return true;
        }
    }

    //请求信息
    public class GameMsg_C2S_GetDayLoginReward : GameMsgBase
    {
        public GameMsg_C2S_GetDayLoginReward()
            : base(GameMsgType.MSG_C2S_GetDayLoginReward)
        {
        }
    }

    //返回信息
    public class GameMsg_S2C_GetDayLoginRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public static GameMsg_S2C_GetDayLoginRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetDayLoginRewardRes();
        }

        public GameMsg_S2C_GetDayLoginRewardRes() : base(GameMsgType.MSG_S2C_GetDayLoginRewardRes)
        {
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_C2S_GetDayLoginSelect : GameMsgBase
    {
        /// <summary>
        /// Private and fixed at construction; the selection reply decodes its own index into its
        /// own m_nSelectIndex.
        /// </summary>
        private byte m_nSelectIndex;
        public GameMsg_C2S_GetDayLoginSelect(byte selectIndex) : base(GameMsgType.MSG_C2S_GetDayLoginSelect)
        {
            m_nSelectIndex = selectIndex;
        }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nSelectIndex);
            return true;
        }
    }

    public class GameMsg_S2C_GetDayLoginSelectRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nSelectIndex;
        public static GameMsg_S2C_GetDayLoginSelectRes CreateMsg()
        {
            return new GameMsg_S2C_GetDayLoginSelectRes();
        }

        public GameMsg_S2C_GetDayLoginSelectRes() : base(GameMsgType.MSG_S2C_GetDayLoginSelectRes)
        {
        }

        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nSelectIndex = DataIn.GetByte();
            return true;
        }
    }
}//end namespace
