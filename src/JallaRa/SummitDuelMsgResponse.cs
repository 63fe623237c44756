/*
 * Defines the summit duel messages. Requests take their values through constructors and write them
 * in doEncode, and replies read a NetReadBuffer in doDecode. CreateMsg here returns the concrete
 * reply type rather than GameMsgBase. GameMsg_C2S_SummitDuel_Info overrides no doEncode, so its
 * encoding is whatever GameMsgBase provides. The rank-data reply reads a fixed header of five
 * uints, then a ushort count of CRankRowInfo rows, each decoding itself from the shared buffer.
 */
using System.Collections.Generic;
using JallaRa.Network.Utility;
using UnityEngine;

namespace JallaRa
{
    public class GameMsg_C2S_SummitDuel_Info : JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_SummitDuel_Info() : base(JallaRa.Network.GameMsgType.MSG_C2S_SummitDuel_Info)
        {
        }

    }

    public class GameMsg_S2C_SummitDuel_InfoRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nNumberId;
        public uint m_nMsgCode;
        public GameMsg_S2C_SummitDuel_InfoRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_SummitDuel_InfoRes)
        {
        }

        public static GameMsg_S2C_SummitDuel_InfoRes CreateMsg()
        {
            return new GameMsg_S2C_SummitDuel_InfoRes();
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            // m_nNumberId is read before m_nMsgCode, unlike the other replies, which start with
            // the result code, so this order must match the sender.
            this.m_nNumberId = DataIn.GetUInt();
            this.m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_C2S_SummitDuel_StartMusic : JallaRa.Network.GameMsgBase
    {
        public uint m_nMusicId;
        public GameMsg_C2S_SummitDuel_StartMusic(uint musicId) : base(JallaRa.Network.GameMsgType.MSG_C2S_SummitDuel_StartMusic)
        {
            m_nMusicId = musicId;

        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // Sends the music ID given to the constructor as a single uint.
            DataOut.PutUInt(this.m_nMusicId);
            return true;
        }
    }

    public class GameMsg_S2C_SummitDuel_StartMusicRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_SummitDuel_StartMusicRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_SummitDuel_StartMusicRes)
        {
        }

        public static GameMsg_S2C_SummitDuel_StartMusicRes CreateMsg()
        {
            return new GameMsg_S2C_SummitDuel_StartMusicRes();
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            this.m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_C2S_SummitDuel_GetMusicRankData : JallaRa.Network.GameMsgBase
    {
        public uint m_nMusicId;
        public uint m_nCount;
        public uint m_nPage;
        /// <summary>
        /// Arguments are stored as given and written in the order music ID, count, page, with no
        /// range checks on the paging values.
        /// </summary>
        public GameMsg_C2S_SummitDuel_GetMusicRankData(uint musicId, uint count, uint page) : base(JallaRa.Network.GameMsgType.MSG_C2S_SummitDuel_GetMusicRankData)
        {
            m_nMusicId = musicId;
            m_nCount = count;
            m_nPage = page;
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(this.m_nMusicId);
            DataOut.PutUInt(this.m_nCount);
            DataOut.PutUInt(this.m_nPage);
            return true;
        }
    }

    public class GameMsg_S2C_SummitDuel_GetMusicRankDataRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMusicId;
        public uint m_nMyRank;
        public uint m_nPage;
        public uint m_nTotalCount;
        public uint m_nSelfValue;
        public List<CRankRowInfo> m_lisRowInfo = new List<CRankRowInfo>();
        public GameMsg_S2C_SummitDuel_GetMusicRankDataRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_SummitDuel_GetMusicRanekDataRes)
        {
        }
        public static GameMsg_S2C_SummitDuel_GetMusicRankDataRes CreateMsg()
        {
            return new GameMsg_S2C_SummitDuel_GetMusicRankDataRes();
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            // Clearing first means a reused instance holds only the latest page's rows instead of
            // appending them to earlier ones.
            m_lisRowInfo.Clear();
            this.m_nMusicId = DataIn.GetUInt();
            this.m_nMyRank = DataIn.GetUInt();
            this.m_nPage = DataIn.GetUInt();
            this.m_nTotalCount = DataIn.GetUInt();
            this.m_nSelfValue = DataIn.GetUInt();
            // Rows follow the five-uint header as a ushort count, at most 65535. A count of 0
            // leaves the list empty after the clear.
            ushort num = DataIn.GetUShort();
            for (int i = 0; i < num; i++)
            {
                CRankRowInfo item = new CRankRowInfo();
                item.doDecode(DataIn);
                this.m_lisRowInfo.Add(item);
            }
            return true;
        }
    }
}
