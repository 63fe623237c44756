/*
 * Decodes a server notice of a request for a reward. It reads the sender ID, a type byte and an
 * unsigned 16-bit count of RewardItemElem entries, then a gift ID, a gift count and two title
 * bytes. Every part is read whatever m_nType holds, so the wire layout never changes with the
 * type.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_DreamIsland_NotifyBegReward: GameMsgBase
    {
        public uint m_nSenderID;                      //邀请者ID
        public byte m_nType;                         //0表示衣服,1表示外形,2表示礼物
        public List<RewardItemElem> m_listCloth;       //衣服
        public uint m_nGiftID;                          //礼物ID
        public uint m_nCount;                           //礼物数量
        public byte m_nTitle;                           //索取内容称号
        public byte m_nReplyTitle;                      //回复称号

        public GameMsg_S2C_DreamIsland_NotifyBegReward() : base(GameMsgType.MSG_S2C_DreamIsland_NotifyBegReward)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;

            m_nSenderID = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            int nVecSize = DataIn.GetUShort();
            // A fresh list is made on every decode, so a count of zero yields an empty list rather
            // than null.
            m_listCloth = new List<RewardItemElem>();
            for (int i = 0; i < nVecSize; ++i)
            {
                RewardItemElem pRewardItemElem = new RewardItemElem();
                // Each element decodes its own bytes. The return value is not checked, so every
                // element is appended in stream order.
                pRewardItemElem.doDecode(DataIn);
                m_listCloth.Add(pRewardItemElem);
            }
            m_nGiftID = DataIn.GetUInt();
            m_nCount = DataIn.GetUInt();
            m_nTitle = DataIn.GetByte();
            m_nReplyTitle = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_NotifyBegReward(); }
    }
}
