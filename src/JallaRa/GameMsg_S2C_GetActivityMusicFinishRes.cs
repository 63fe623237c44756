/*
 * Decodes a reply of a result code, a music ID, a one-byte finish count and a list of reward
 * items. The list comes as an unsigned short count, followed by that many item elements that each
 * read their own fields.
 */
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_S2C_GetActivityMusicFinishRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nMusicID;
        public byte m_nFinishCount;
        public List<RewardItemElem> m_listItems;

        public static GameMsg_S2C_GetActivityMusicFinishRes CreateMsg()
        {
            GameMsg_S2C_GetActivityMusicFinishRes Msg = new GameMsg_S2C_GetActivityMusicFinishRes();
            return Msg;
        }

        public GameMsg_S2C_GetActivityMusicFinishRes() : base(GameMsgType.MSG_S2C_GetActivityMusicFinishRes) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nMusicID = DataIn.GetUInt();
            m_nFinishCount = DataIn.GetByte();
            // The count comes after the finish byte; reading it any earlier would shift every
            // later item field by one byte.
            ushort size = DataIn.GetUShort();
            m_listItems = new List<RewardItemElem>();
            for (int i = 0; i < size; ++i)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_listItems.Add(elem);
            }
            return true;
        }
    }
}
