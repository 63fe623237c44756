/*
 * Holds the summit-duel event ID and a paged music leaderboard in static fields and syncs them
 * with the server through ClientHandle. Reply handlers update the fields and then broadcast a
 * Messenger event ("RefreshPeakMatch", "RefreshPeakMatchRank") for the UI to redraw. Leaderboard
 * page 0 carries the top three plus up to twenty rows; every later page carries twenty.
 */
using static Common.AppInterface;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

namespace ClientData
{
    public static class ClientPeakMatch
    {
        public static uint summitDuelId = 1;
        public static uint currMusicId = 0;
        public static int currPage = 0;
        public static uint currTotalCount = 0;
        public static uint currEnterMusicId = 0;
        public static List<CRankRowInfo> topThreeDataLst = new List<CRankRowInfo>();
        public static List<CRankRowInfo> currPankItemDataLst = new List<CRankRowInfo>();
        public const uint perPageMaxCount = 20;
        public const uint onePageMaxCount = 23;
        public static uint myRank;
        public static uint mySorceValue;
        /// <summary>
        /// Pages after the first, counting only rows past the top three. Example: 45 rows give
        /// ceil(42 / 20) = 3; three or fewer rows give 0.
        /// </summary>
        public static int totalPages => currTotalCount > 3 ? Mathf.CeilToInt((1f * (currTotalCount - 3)) / perPageMaxCount) : 0;

        //初始化信息
        public static void SendMsgSummitDuel_Info()
        {
            ClientHandle.SendMsgSummitDuel_Info(ModifySummitDuel_InfoRes);
        }

        private static void ModifySummitDuel_InfoRes(GameMsg_S2C_SummitDuel_InfoRes res)
        {
            if(res != null && res.m_nMsgCode == 0)
            {
                summitDuelId = res.m_nNumberId;
            }
            // The result code is broadcast whatever it is; summitDuelId changes only on success.
            Messenger<uint>.Broadcast("RefreshPeakMatch", res.m_nMsgCode);
        }

        //开始/结束音游
        public static void SendMsgSummitDuel_StartMusic(uint musicId, System.Action<uint> callback)
        {
            // Stored before the request goes out; the callback receives only the result code.
            currEnterMusicId = musicId;
            ClientHandle.SendMsgSummitDuel_StartMusic(musicId, res => { 
                callback?.Invoke(res.m_nMsgCode);
            });
        }

        //获取音游排名数据
        public static void SendMsgGetMusicRankData(uint musicId)
        {
            // Switching music restarts at page 0; currMusicId comes from the last rank reply, so
            // the check compares against the board last shown.
            if(musicId != currMusicId)
            {
                currPage = 0;
            }
            uint numPerData = 0;
            if (currPage == 0)
            {
                numPerData = onePageMaxCount;
            }
            else
            {
                numPerData = perPageMaxCount;
            }
            ClientHandle.SendMsgGetMusicRankData(musicId, numPerData, (uint)currPage, ModifyGetMusicRankDataRes);
        }

        private static void ModifyGetMusicRankDataRes(GameMsg_S2C_SummitDuel_GetMusicRankDataRes res)
        {
            if (res == null)
            {
                return;
            }
            myRank = res.m_nMyRank;
            mySorceValue = res.m_nSelfValue;
            currPage = (int)res.m_nPage;
            currMusicId = res.m_nMusicId;
            currTotalCount = res.m_nTotalCount;
            // Page 0 splits rows: up to three go to topThreeDataLst, rows four to 23 to
            // currPankItemDataLst, so 10 rows give 3 top and 7 listed. A page-0 reply with more
            // than 23 rows leaves both lists empty. Later pages replace only the item list.
            if(currPage == 0)
            {
                topThreeDataLst.Clear();
                currPankItemDataLst.Clear();
                if(res.m_lisRowInfo.Count <= 3)
                {
                    topThreeDataLst = res.m_lisRowInfo.GetRange(0, res.m_lisRowInfo.Count);
                }else if(res.m_lisRowInfo.Count> 3 && res.m_lisRowInfo.Count <= 23)
                {
                    topThreeDataLst = res.m_lisRowInfo.GetRange(0, 3);
                    currPankItemDataLst = res.m_lisRowInfo.GetRange(3, res.m_lisRowInfo.Count - 3);
                }                
            }
            else
            {
                currPankItemDataLst.Clear();
                currPankItemDataLst = res.m_lisRowInfo;
            }            
            Messenger.Broadcast("RefreshPeakMatchRank");
        }

    }
}
