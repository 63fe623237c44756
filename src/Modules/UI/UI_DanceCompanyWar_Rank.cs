/*
 * Shows the dance company war leaderboards in three tabs: company ranking, personal ranking and
 * contribution ranking. Picking a tab sets curDCWRankType and then either asks ClientDanceCompany
 * for a list through a callback or reads the contribution list it already holds. Each path fills
 * the my-rank, my-score and gap labels, stores its list and count, then calls ResetPanel. The wrap
 * content recycles a fixed set of cells and calls OnInitializeItem for each visible row, which
 * reads from whichever list matches curDCWRankType. rankCount is shared by all three tabs and
 * bounds which rows get data.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Common.Messenger;
using JallaRa;
namespace Modules.UI
{
    public class UI_DanceCompanyWar_Rank : UIWndBase
    {
        /// <summary>
        /// Chooses which list OnInitializeItem reads; TagChooseHandle maps tabs 0, 1 and 2 to
        /// DanceCompany, Personal and Contribute in that order.
        /// </summary>
        public enum DCWRankType
        {
            DanceCompany,
            Personal,
            Contribute
        }
        [SerializeField]
        private UI_TagManager tagManager;

        [SerializeField]
        private UILabel labelMyRank;
        [SerializeField]
        private UILabel labelMyScore;
        [SerializeField]
        private UILabel labelLastScore;
        [SerializeField]
        GameObject cellPrefab;
        [SerializeField]
        private UIWrapContentHelper wrapContent;
        /// <summary>
        /// Recycled row cells, added once by ResetPanel in the order PrepareCell returns them and
        /// indexed by wrapIndex in OnInitializeItem.
        /// </summary>
        private List<UI_Cell_DanceCompanyWar_Rank> listRank = new List<UI_Cell_DanceCompanyWar_Rank>();
        private List<DCWRank_DanceGroupListInfo> dcRanklist = new List<DCWRank_DanceGroupListInfo>();
        private List<CRankRowInfo> playerRankList = new List<CRankRowInfo>();
        private List<PlayerContributeInfo> playerContributeRanklist = new List<PlayerContributeInfo>();
        /// <summary>
        /// Replaced as soon as the window is shown, since OnShowWnd selects tab 0; the list
        /// callbacks compare against it to drop a reply for a tab that is no longer selected.
        /// </summary>
        private DCWRankType curDCWRankType = DCWRankType.Contribute;
        /// <summary>
        /// Row count of the current tab's list; OnInitializeItem gives data only to rows below it.
        /// </summary>
        int rankCount = 0;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_company_war_rank;
        }

        public override void InitWndOnAwake()
        {
            // Handlers are attached once at awake; OnShowWnd then drives the first tab choice by
            // hand.
            tagManager.onChooseHandle += TagChooseHandle;
            wrapContent.onInitItem = OnInitializeItem;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // TagChooseHandle is also called directly after setting the index, so the company list
            // is requested on every show.
            tagManager.SetSelectedIndex(0);
            TagChooseHandle(0);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            this.dcRanklist = null;
            this.playerRankList = null;
            this.listRank = null;
            this.playerContributeRanklist = null;
            tagManager.onChooseHandle -= TagChooseHandle;
            GameHelper.UnLoadEffect_DynamicFrame(557);
        }

        public void ResetPanel(bool isResetPanel)
        {
            // Cells are built only on the first call; later calls reuse them and only change the
            // item range and positions.
            if (!wrapContent.WasInitPrefab)
            {
                List<GameObject> list = wrapContent.PrepareCell(cellPrefab);
                for (int i = 0, imax = list.Count; i < imax; ++i)
                {
                    UI_Cell_DanceCompanyWar_Rank cell = list[i].GetComponent<UI_Cell_DanceCompanyWar_Rank>();
                    listRank.Add(cell);
                }
            }

            // The range is set to the current tab's count before the reset, so the laid-out rows
            // match the newly chosen list.
            wrapContent.SetItemRange(rankCount);
            if (isResetPanel)
            {
                wrapContent.ResetPanelAndClildPos();
            }
            else
            {
                wrapContent.ResetChildPositions();
            }
        }

        //tab页切换
        private void TagChooseHandle(int index)
        {
            switch (index)
            {
                case 0:
                    curDCWRankType = DCWRankType.DanceCompany;
                    // The reply arrives through ShowDCRankList; the labels keep their previous
                    // text until then.
                    ClientDanceCompany.Singleton.GetDCRanklist(ShowDCRankList);
                    break;
                case 1:
                    curDCWRankType = DCWRankType.Personal;
                    ClientDanceCompany.Singleton.GetPlayerRanklist(ShowPlayerRankList);
                    break;
                case 2:
                    curDCWRankType = DCWRankType.Contribute;
                    // Contribution data is read at once from what ClientDanceCompany already
                    // holds, with no request.
                    ShowplayerContributeRankList();
                    break;
                default:
                    break;
            }
        }

        //个人贡献榜
        private void ShowplayerContributeRankList()
        {
            playerContributeRanklist = ClientDanceCompany.Singleton.PlayerContributeRanklist;
            rankCount = playerContributeRanklist.Count;
            // Find and FindIndex use the same RoleID test; FindIndex gives -1 when the player is
            // absent, so rank becomes 0, while a player at index 2 gets rank 3.
            PlayerContributeInfo playerRankInfo = playerContributeRanklist.Find(x => x.PlayerID == ClientPlayer.Singleton.RoleInfo.RoleID);
            int rank = playerContributeRanklist.FindIndex(x => x.PlayerID == ClientPlayer.Singleton.RoleInfo.RoleID) + 1;
            // A player missing from the list gets score 0 and the not-ranked text.
            uint score = playerRankInfo == null ? 0 : playerRankInfo.PlayerScore;
            labelMyRank.text = rank > 0 ? string.Format(Localization.Get("我的排名：{0}"), rank) : Localization.Get("未上榜");
            labelMyScore.text = string.Format(Localization.Get("我的积分：{0}"), score);
            // The gap to the previous place is shown only from second place on; first place (1)
            // and not ranked (0) hide the label.
            if (rank > 1)
            {
                labelLastScore.gameObject.SetActive(true);
                labelLastScore.text = string.Format(Localization.Get("距离上一名还差{0}"), ClientDanceCompany.Singleton.DisPreviousRankingPCScore);
            }
            else
            {
                labelLastScore.gameObject.SetActive(false);
            }
            ResetPanel(true);
        }

        //舞团榜
        private void ShowDCRankList(List<DCWRank_DanceGroupListInfo> dclist)
        {
            // The request may finish after the user has switched tabs; without this check a late
            // reply would overwrite rankCount, the stored list and the labels of the tab now
            // shown.
            if (curDCWRankType != DCWRankType.DanceCompany)
            {
                return;
            }
            rankCount = dclist.Count;
            this.dcRanklist = dclist;
            // Company rank and score come from ClientDanceCompany fields, not from the list, and a
            // rank of 0 shows the not-ranked text.
            uint rank = ClientDanceCompany.Singleton.CurDCRank;
            uint score = ClientDanceCompany.Singleton.CurDCScore;
            labelMyRank.text = rank > 0 ? string.Format(Localization.Get("舞团排名：{0}"), rank) : Localization.Get("未上榜");
            labelMyScore.text = string.Format(Localization.Get("舞团积分：{0}"), score);
            if (rank > 1)
            {
                labelLastScore.gameObject.SetActive(true);
                labelLastScore.text = string.Format(Localization.Get("距离上一名还差{0}"), ClientDanceCompany.Singleton.DisPreviousRankingDCScore);
            }
            else
            {
                labelLastScore.gameObject.SetActive(false);
            }
            ResetPanel(true);
        }

        //玩家榜
        private void ShowPlayerRankList(List<CRankRowInfo> playerlist)
        {
            if (curDCWRankType != DCWRankType.Personal)
            {
                return;
            }
            rankCount = playerlist.Count;
            this.playerRankList = playerlist;
            // Same flow as the company tab, using the personal rank, score and gap fields.
            uint rank = ClientDanceCompany.Singleton.CurPersonalScoreRank;
            uint score = ClientDanceCompany.Singleton.CurPersonalScore;
            labelMyRank.text = rank > 0 ? string.Format(Localization.Get("我的排名：{0}"), ClientDanceCompany.Singleton.CurPersonalScoreRank) : Localization.Get("未上榜");
            labelMyScore.text = string.Format(Localization.Get("我的积分：{0}"), ClientDanceCompany.Singleton.CurPersonalScore);
            if (rank > 1)
            {
                labelLastScore.gameObject.SetActive(true);
                labelLastScore.text = string.Format(Localization.Get("距离上一名还差{0}"), ClientDanceCompany.Singleton.DisPreviousRankingPlayerScore);
            }
            else
            {
                labelLastScore.gameObject.SetActive(false);
            }
            ResetPanel(true);
        }

        //给预设赋值
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data index and wrapIndex the recycled cell; rows at or beyond
            // rankCount are left untouched and keep whatever they last showed.
            if (minIndex < rankCount)
            {
                switch (curDCWRankType)
                {
                    case DCWRankType.DanceCompany:
                        // The cell receives the zero-based index along with the entry.
                        listRank[wrapIndex].InitItem(minIndex, dcRanklist[minIndex]);
                        break;
                    case DCWRankType.Personal:
                        listRank[wrapIndex].InitItem(minIndex, playerRankList[minIndex]);
                        break;
                    case DCWRankType.Contribute:
                        listRank[wrapIndex].InitItem(minIndex, playerContributeRanklist[minIndex]);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
