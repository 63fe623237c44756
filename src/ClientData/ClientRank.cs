/*
 * Holds client-side state for the ranking screens: the rank hall summary, one page of ordinary
 * ranking rows and one page of baby ability rows. The send methods build requests from currPage
 * and a fixed page size of 20. Each response callback replaces the cached list, copies the page,
 * total, own-rank and own-value fields, then broadcasts a Messenger event so the UI can redraw.
 * currPage is shared by both list kinds and is overwritten by the page each reply reports. The
 * IClentDataProcesser members are empty, so ClearData leaves all of this in place.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Common;
using Common.Messenger;
using static Common.AppInterface;

namespace ClientData
{
    /// <summary>
    /// Wraps one ranking row with a selection flag for the list UI. The default row is replaced by
    /// the server's row when a reply arrives.
    /// </summary>
    public class RankItemData
    {
        public CRankRowInfo rowInfo = new CRankRowInfo();
        public bool isSelected;
    }
    public class RankBabyItemData
    {
        public CBabyRankClientInfo rowInfo;

        public bool isSelected = false;
    }

    public class ClientRank : CSingleton<ClientRank>, IClentDataProcesser
    {
        public const int perPageMaxCount = 20;
        public int currPage = 0;
        public uint currHomeValue = 0;
        public RankData CurrRankData = new RankData();
        private ushort currTotalCount = 0;
        const ushort MAX_RANKING_LIMIT = 200;
        public ushort currMyRank = 0;
        private List<RankItemData> currRowItemDataList = new List<RankItemData>();
        private List<RankBabyItemData> m_currBabyItemDataList = new List<RankBabyItemData>();
        /// <summary>
        /// Colour channels are written as fractions of 255, so 94.0f / 255.0f is about 0.369.
        /// </summary>
        public static Color firColor = new Color(1, 94.0f / 255.0f, 68.0f / 255.0f);
        public static Color secColor = new Color(248.0f / 255.0f, 97.0f / 255.0f, 1);
        public static Color thirdColor = new Color(38.0f / 255.0f, 243.0f / 255.0f, 168.0f / 255.0f);
        public static Color commonColor = new Color(107.0f / 255.0f, 132.0f / 255.0f, 213.0f / 255.0f);
        public static int firRankSize = 33;
        public static int commonRankSize = 28;
        public static string firItemBgName = "firstbg";
        public static string secondItemBgName = "firstbg";
        public static string commonItemBgName = "commonbg";
        public static string selectedItemBgName = "selectbg";
        public static string selectedValBgName = "point1";
        public static string unSelectedValBgName = "point2";

        #region 接口函数

        public void RegisterMessage()
        {
        }

        public void RemoveMessage()
        {
        }

        public void ClearData()
        {
        }

        public void Update()
        {
        }

        public void ResetPageData()
        {
            // Only the paging counters are reset. The cached rows, currMyRank and currHomeValue
            // keep their values until the next reply replaces them.
            currPage = 0;
            currTotalCount = 0;
        }

        public ushort CurrTotalCount
        {
            get
            {
                return currTotalCount;
            }
        }
        public uint CurrMyHomeValue
        {
            get
            {
                return currHomeValue;
            }
        }
        public int totlaPages
        {
            get
            {
                // Rounds up so a partial last page counts. For example, 45 rows give 45 / 20 =
                // 2.25, shown as 3 pages, and 0 rows give 0 pages. The float cast avoids integer
                // division, which would give 2.
                return Mathf.CeilToInt(CurrTotalCount / (float)perPageMaxCount);
            }
        }

        #endregion

        public ushort GetRankLimit
        {
            get
            {
                return MAX_RANKING_LIMIT;
            }
        }
        public string CurrMyRank
        {
            get {
                string str = currMyRank.ToString();
                // Ranks outside 1..200 show the localized not-ranked text. For example, 150
                // displays as "150", while 0 or 201 display the text.
                if(currMyRank <= 0 || currMyRank > MAX_RANKING_LIMIT)
                    str = Localization.Get("NotBeRanking");
                return str;
            }
        }

        public List<RankItemData> CurrRowItemDataList
        {
            get {
                return currRowItemDataList;
            }
        }
        public List<RankBabyItemData> currBabyItemDataList
        {
            get
            {
                return m_currBabyItemDataList;
            }
        }

        public void SendMsgGetRankHallInfo(GameMsg_C2S_GetRankHall msg)
        {
            ClientHandle.SendMsgGetRankHallData(msg, GetRankHallInfoRes);
        }

        void GetRankHallInfoRes(GameMsg_S2C_GetRankHallResult msg)
        {
            CurrRankData.InitImageShowDataList(msg);
            Messenger<GameMsg_S2C_GetRankHallResult>.Broadcast("GetRankHallDataRes", msg);
        }

        public void SendMsgGetRankDate(ERankDetailType currDetaiType, ERankType rankType)
        {
            GameMsg_C2S_GetRankDatas msg = new GameMsg_C2S_GetRankDatas();
            msg.m_nDetailType = (byte)currDetaiType;
            msg.m_nType = (byte)rankType;
            msg.m_nCount = perPageMaxCount;
            msg.m_nPage = (ushort)currPage;
            // The wait indicator stays up until GetRankInfoRes hides it.
            UIMessageMgr.ShowMsgWait(true, "");
            ClientHandle.SendMsgGetRankDatas(msg, GetRankInfoRes);
        }

        void GetRankInfoRes(GameMsg_S2C_GetRankDatasResult msg)
        {
            // The indicator is hidden before the null check, so a null reply still releases the UI
            // while leaving the cached rows and counters unchanged.
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg != null)
            {
                // Rows are replaced rather than appended, so after each reply the list holds only
                // that page, in the order received.
                currRowItemDataList.Clear();
                currPage = msg.m_nPage;
                currTotalCount = msg.m_nTotalCount;
                currMyRank = msg.myRank;
                currHomeValue = msg.m_nMyValue;
                for (int i = 0, iMax = msg.m_listRowInfo.Count; i < iMax; i++)
                {
                    RankItemData itemtemp = new RankItemData();
                    itemtemp.rowInfo = msg.m_listRowInfo[i];
                    itemtemp.isSelected = false;
                    currRowItemDataList.Add(itemtemp);
                }
                Messenger.Broadcast("GetRankDataRes");
            }
        }

        public void SendMsgGetBabyRankDate(EBabyAbilityType type)
        {
            // The page is sent as a byte, which keeps only the low eight bits of currPage. The
            // callback replaces the baby list the same way GetRankInfoRes does for ordinary rows.
            ClientBaby.Singleton.GetBabyRank(type, (byte)currPage, perPageMaxCount, (msg) =>
            {
                m_currBabyItemDataList.Clear();
                currPage = msg.page;
                currMyRank = msg.myRank;
                currTotalCount = msg.allCount;
                foreach (var info in msg.rankDic)
                {
                    RankBabyItemData itemTemp = new RankBabyItemData();
                    itemTemp.rowInfo = info.Value;
                    itemTemp.isSelected = false;
                    // The dictionary key is written into the row's rank field, overriding whatever
                    // rank the row already carried.
                    itemTemp.rowInfo.rank = info.Key;
                    m_currBabyItemDataList.Add(itemTemp);
                }
                Messenger.Broadcast("GetBabyRankDataRes");
            });
        }
    }
}
