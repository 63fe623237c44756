/*
 * Shows a firework lucky-pool ranking window in one of two modes, chosen by the bool passed as
 * ExData when it opens: the current period, requested from the server a page at a time, or the
 * finished previous period, requested whole. Replies come through the events bound in
 * RegisterMessage and reach GetCurrRankDataRes or OnLastRankRes, which fill the pool panel, the
 * top slots and the player's own labels. The first reply starts the entrance tween, and the list
 * is built only when that tween ends; later replies rebuild whichever list currentWrap points to.
 * The wrap helper then calls InitRank for each visible cell, and drags at either end of the scroll
 * view request other pages. Background textures loaded on show are released on hide.
 */
using ClientData;
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_LuckyLottery : UIWndBase
    {
        /// <summary>
        /// Previous-period winners keyed by rank type as int; a key is added only when missing, so
        /// a repeated reply keeps the values first stored.
        /// </summary>
        private Dictionary<int, FireWorkLastLuckyInfo> m_lastStarDic = new Dictionary<int, FireWorkLastLuckyInfo>();
        /// <summary>
        /// Previous-period ranking keyed by 1-based rank; InitRank and ShowTopInfo read key
        /// index+1, so ranks must run from 1 upward with no gaps.
        /// </summary>
        private Dictionary<int, FireWorkLastLuckyInfo> m_lastRankDic = new Dictionary<int, FireWorkLastLuckyInfo>();
        /// <summary>
        /// Current-period players for ranks 1 to 3, taken from the leading rows in ShowRankTop3; a
        /// rank already stored is not replaced.
        /// </summary>
        private Dictionary<int, CRankPlayerInfo> m_rankDic = new Dictionary<int, CRankPlayerInfo>();
        /// <summary>
        /// Rows of the current page only, replaced by each current-period reply; InitRank reads it
        /// by the cell's index within that page.
        /// </summary>
        private List<CRankRowInfo> m_rankList = new List<CRankRowInfo>();
        /// <summary>
        /// Rows asked for in each request, and also the divisor that turns the server's total count
        /// into totlaPages.
        /// </summary>
        private byte PageCount = 10;
        /// <summary>
        /// True until the first reply of either mode is handled. That reply plays the entrance
        /// tween, and later replies only rebuild the active list.
        /// </summary>
        private bool isFirst = true;
        /// <summary>
        /// The previous period's lucky-point winner; clicking the owner head opens this role's
        /// profile board.
        /// </summary>
        private BasePlayerInfo m_luckyInfo;
        [Header("panel19")]
        [SerializeField] private UILabel m_lblTime;
        [SerializeField] private UILabel m_lblTips;
        [SerializeField] private GameObject m_btnClose;
        [SerializeField] private UITexture m_bgbottom;
        private void OnClickLuckyInfo(GameObject btn)
        {
            UI_Chat_PlayerBoardWnd.CreateUI(m_luckyInfo.m_nRoleID, UIFlag.ui_personal_info_new);
        }
        /// <summary>
        /// Handles the previous-period reply. The waiting labels and the nobody label show only
        /// when the ranking map is empty. The preview button and countdown are hidden and both maps
        /// are merged in. The loop picks the entry whose role id matches the local player to get
        /// that player's rank, lucky value and count. Rank stays 0 when the player is not found.
        /// </summary>
        private void OnLastRankRes(GameMsg_S2C_DreamIsland_PreRankRes res)
        {
            bool isActive = res.m_mapLastRank.Count == 0;
            for (int i = 0; i < lbls_wait.Length; i++)
            {
                lbls_wait[i].gameObject.SetActive(isActive);
            }
            lbl_Nobody.SetActive(isActive);
            btn_LuckyReward.SetActive(false);
            m_lblLucyOpenTime.gameObject.SetActive(false);
            m_lblTitle.text = Localization.Get("上期奖池(已结束)");           
            m_lblTips.text = Localization.Get("本期活动奖励已发放，请邮件查收");
            uint mylastlucky = 0;
            uint myLuckGem = 0;
            uint mylastRank = 0;
            foreach (var v in res.m_mapLastLuckyStar)
            {
                if (!m_lastStarDic.ContainsKey(v.Key))
                {
                    m_lastStarDic.Add(v.Key, v.Value);
                }
            }
            foreach (var p in res.m_mapLastRank)
            {
                if (!m_lastRankDic.ContainsKey(p.Key))
                {
                    m_lastRankDic.Add(p.Key, p.Value);
                }
                if (p.Value.m_playerInfo.m_Info.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    mylastRank = p.Key;
                    mylastlucky = p.Value.m_nLuckyValue;
                    myLuckGem = p.Value.m_nCount;
                }
            }            
            // Shows the reply's pool count halved, so 300 shows "150" and 7 shows "3.5".
            m_lblJiangChiCount.text = (res.m_nPreRewardCount * 0.5f).ToString();
            ShowLastLucky(mylastRank, mylastlucky, myLuckGem);
            // The owner button appears only when a lucky-point-first winner exists; that winner's
            // count then fills lbl_RewardCount.
            btn_LuckyOwner.SetActive(m_lastStarDic.ContainsKey((int)ClientData.DreamIsLand_Rank_Type.DreamIsLand_Rank_Type_LuckPointFirst));
            if (m_lastStarDic.ContainsKey((int)ClientData.DreamIsLand_Rank_Type.DreamIsLand_Rank_Type_LuckPointFirst))
            {
                m_luckyInfo = m_lastStarDic[(int)ClientData.DreamIsLand_Rank_Type.DreamIsLand_Rank_Type_LuckPointFirst].m_playerInfo.m_Info;
                m_LuckyownerInfo.InitInfo(m_luckyInfo.m_nRoleID, (ClientData.Sex_Type)m_luckyInfo.m_nSex, m_luckyInfo.m_nHeadFrame);
                lbl_RewardCount.text = m_lastStarDic[(int)ClientData.DreamIsLand_Rank_Type.DreamIsLand_Rank_Type_LuckPointFirst].m_nCount.ToString();
            }
        }        
        #region 左边奖池提示
        
        [Header("LuckyStar")]
        [SerializeField] private UILabel m_lblTitle;
        [SerializeField] private UILabel m_lblLucyOpenTime;
        [SerializeField] private UILabel m_lblJiangChiCount;
        [SerializeField] private UILabel[] m_lblLuckyGemCounts;
        [SerializeField] private UITexture m_bgleft;
        [SerializeField] private HeadItem m_LuckyownerInfo;
        [SerializeField] private GameObject btn_LuckyReward;
        [SerializeField] private GameObject btn_LuckyOwner;
        [SerializeField] private GameObject m_LuckyRewardPreview;
        [SerializeField] private GameObject btn_ClosePreview;
        [SerializeField] private UILabel lbl_RewardCount;
        [SerializeField] private UILabel lbl_PreRewardCount;
        /// <summary>
        /// Fills the self labels from the values OnLastRankRes found, then the top slots. On the
        /// first reply it starts the entrance tween; after that it rebuilds the list in currentWrap
        /// with curCell, which is the detail list once OnClickDetail has run. A null config only
        /// logs, and ShowTopInfo then returns without touching the top slots.
        /// </summary>
        private void ShowLastLucky(uint mylastRank, uint myLucky, uint myGem)
        {
            Item_t_partyisland_firework_opentime config;
            bool isShowWnd;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.CheckFireworkOpen(out config, out isShowWnd);
            if (config != null)
            {
                m_lblTime.text = config.f_tips;
            }
            else
            {
                Debug.LogError("there is no last ,why you here?!!");
            }
            m_selfGem.text = string.Format(Localization.Get("已获得钻石：{0}"), myGem);
            m_selfRankValue.text = string.Format(Localization.Get("幸运值：{0}"), myLucky);
            // Rank 0 is the not-found value from OnLastRankRes and shows the not-ranked text.
            m_selfRank.text = (mylastRank == 0) ? (string.Format(Localization.Get("未上榜"), new object[0])) : mylastRank.ToString();
            ShowTopInfo(config);
            if (isFirst)
            {
                base.Invoke("ShowEffect", 0.2f);
                isFirst = false;
            }
            else
            {
                ResetPanel(true, currentWrap, curCell);
            }
            m_empty.SetActive(m_lastRankDic.Count == 0);
        }
        [SerializeField] private UITexture m_bgright;
        /// <summary>
        /// Slot i shows rank i+1 with proportion[i], and slots beyond the ranking's size are
        /// hidden. topCount and topProportion sum only the shown slots, so two ranks with ratios 30
        /// and 20 give a tip for the top 2 sharing 50%. m_TopInfoList and proportion need at least
        /// as many entries as m_lblLuckyGemCounts.
        /// </summary>
        private void ShowTopInfo(Item_t_partyisland_firework_opentime config)
        {
            if (config == null)
            {
                return;
            }
            float[] proportion = Config_t_partyisland_firework_rank.Singleton.GetRation(config.f_Index);
            float topProportion = 0;
            int topCount = 0;
            for (int i = 0; i < m_lblLuckyGemCounts.Length; i++)
            {
                if (m_lastRankDic.Count > i)
                {
                    m_TopInfoList[i].InitInfo(m_lastRankDic[i + 1].m_playerInfo.m_Info);
                    m_lblLuckyGemCounts[i].text = string.Format(Localization.Get("{0}钻石"), proportion[i].ToString());
                    m_lblLuckyGemCounts[i].gameObject.SetActive(true);
                    topCount++;
                    topProportion += proportion[i];
                }
                else
                {
                    m_TopInfoList[i].gameObject.SetActive(false);
                    m_lblLuckyGemCounts[i].gameObject.SetActive(false);
                }
            }
            lbl_RankTips.text = topCount > 0 ? (string.Format(Localization.Get("前{0}名可瓜分奖池中{1}%的钻石"), topCount, topProportion)) : (Localization.Get("暂无玩家上榜"));
        }
        #endregion
        #region 右边排行榜
        /// <summary>
        /// Number of rows the active list may show, set in ResetPanel for the current mode;
        /// InitRank leaves cells at or past it unchanged.
        /// </summary>
        private int dataCount;
        /// <summary>
        /// Zero-based page, taken from the server reply or moved by a drag; totlaPages is its
        /// exclusive upper bound.
        /// </summary>
        private ushort currPage;
        private ushort totlaPages;
        [Header("Rank")]
        [SerializeField]private UIWrapContentHelper m_wrapContentHelper;
        [SerializeField] private UIWrapContentHelper m_wrapContentHelperDetail;
        [SerializeField] private UIScrollView m_scrollView;
        [SerializeField] private UIScrollView m_scrollViewDetail;
        [SerializeField] private GameObject m_rankPrefab;
        [SerializeField] private UIProgressBar scrollBar;
        [SerializeField] private UILabel m_selfRank;
        [SerializeField] private UILabel m_selfRankDetail;
        [SerializeField] private UILabel m_selfRankValue;
        [SerializeField] private UILabel m_selfRankValueDetail;
        [SerializeField] private UILabel m_selfGem;
        [SerializeField] private UILabel m_selfGemDetail;
        [SerializeField] private UITexture m_bgdetail;
        [SerializeField] private GameObject Anchor_c;
        [SerializeField] private GameObject Anchor_l;
        [SerializeField] private GameObject Anchor_r;
        [SerializeField] private GameObject m_empty;
        [SerializeField] private List<UI_LuckyStarInfo> m_TopInfoList;
        [SerializeField] private UILabel[] lbls_wait;
        /// <summary>
        /// True means the previous period, whose ranking arrives whole and is not paged.
        /// </summary>
        private bool isLastLucky;
        /// <summary>
        /// The list and cell prefab that later replies rebuild; they point to the main list until
        /// OnClickDetail switches both to the detail list.
        /// </summary>
        private UIWrapContentHelper currentWrap;
        private GameObject curCell;
        [SerializeField] private GameObject mainUI;
        [SerializeField] private GameObject detailUI;
        [SerializeField] private GameObject btn_detail;
        [SerializeField] private GameObject cellDetail;
        [SerializeField] private GameObject lbl_Nobody;
        [SerializeField] private UILabel lbl_RankTips;
        /// <summary>
        /// Cell components of each wrap helper, in the order PrepareCell returned them, so InitRank
        /// can reach a cell by its wrapIndex.
        /// </summary>
        private Dictionary<UIWrapContentHelper, List<UI_LuckyRankItem>> wrapDic = new Dictionary<UIWrapContentHelper, List<UI_LuckyRankItem>>();
        /// <summary>
        /// Kept in step with texList: asset i loads into texture i, which lets UnLoadBG release
        /// both by the same index.
        /// </summary>
        private List<MainImageAssetItem> assetList = new List<MainImageAssetItem>();
        private List<UITexture> texList = new List<UITexture>();
        /// <summary>
        /// Scroll view positions at the start and end of a drag; their y difference tells a pull
        /// apart from a plain scroll in SVDragFinished.
        /// </summary>
        private Vector3 originVec3 = Vector3.zero;
        private Vector3 newVec3 = Vector3.zero;
        /// <summary>
        /// Called by the wrap helper for each visible cell, with wrapIndex as the cell slot and
        /// minIndex as the data index. The cell comes from currentWrap's list, so currentWrap must
        /// be the helper that is calling.
        /// </summary>
        private void InitRank(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (dataCount > minIndex)
            {
                if (isLastLucky)
                {
                    // Previous-period keys are 1-based over the whole ranking, for example index
                    // 3 reads rank 4; the list holds every rank, so no page offset applies.
                    wrapDic[currentWrap][wrapIndex].InitInfo(minIndex, m_lastRankDic[minIndex + 1]);
                    return;
                }
                // Current-period rows are indexed within the page, so index 2 reads the third row
                // of the page now held.
                wrapDic[currentWrap][wrapIndex].InitInfo(m_rankList[minIndex]);
            }
        }
        /// <summary>
        /// A helper gets its cell list on first use, and its cells are created from cellprefab only
        /// once. Then the scroll goes to the top, the item range is set to the mode's data count,
        /// and child positions are reset, fully when isResetPanel is true. The wait message covers
        /// the rebuild.
        /// </summary>
        private void ResetPanel(bool isResetPanel, UIWrapContentHelper wrapHelper, GameObject cellprefab)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            List<UI_LuckyRankItem> list = new List<UI_LuckyRankItem>();
            if (!wrapDic.ContainsKey(wrapHelper))
            {
                wrapDic.Add(wrapHelper, list);
            }
            else
            {
                list = wrapDic[wrapHelper];
            }
            if (!wrapHelper.WasInitPrefab)
            {
                List<GameObject> list2 = wrapHelper.PrepareCell(cellprefab);
                int i = 0;
                int count = list2.Count;
                while (i < count)
                {
                    UI_LuckyRankItem item = list2[i].GetComponent<UI_LuckyRankItem>();
                    list.Add(item);
                    i++;
                }
            }
            wrapHelper.SetScrollBarValue(0f);
            // A current page of 10 rows gives dataCount 10 even when the whole ranking is longer,
            // since only one page is held.
            dataCount = isLastLucky ? m_lastRankDic.Count : m_rankList.Count;
            wrapHelper.SetItemRange(dataCount);
            if (isResetPanel)
            {
                wrapHelper.ResetPanelAndClildPos();
            }
            else
            {
                wrapHelper.ResetChildPositions();
            }
            UIMessageMgr.ShowMsgWait(false, "");
        }
        /// <summary>
        /// Both handlers hang on the shared data singleton. RemoveMessage must remove the same two
        /// so a closed window gets no further replies.
        /// </summary>
        public override void RegisterMessage()
        {
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.RankRes += GetCurrRankDataRes;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.LastRankRes += OnLastRankRes;
        }
        public override void RemoveMessage()
        {
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.RankRes -= GetCurrRankDataRes;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.LastRankRes -= OnLastRankRes;
        }
        bool isDrag;
        /// <summary>
        /// Records where the drag began; SVDragFinished acts only after this has set isDrag.
        /// </summary>
        private void SVDragStart()
        {
            originVec3 = m_scrollView.transform.localPosition;
            isDrag = true;
        }
        /// <summary>
        /// Near the top (scroll bar at or below 0.08), a drop of more than 0.2 in the view's y
        /// steps back a page, not below 0, and requests it, so at page 0 the same page is asked for
        /// again. Near the bottom (at or above 0.95), a drag without that drop steps forward.
        /// </summary>
        private void SVDragFinished()
        {
            if (!isDrag)
            {
                return;
            }
            isDrag = false;
            newVec3 = m_scrollView.transform.localPosition;
            if (scrollBar.value <= 0.08f)
            {
                if ((originVec3.y - newVec3.y) > 0.2f)
                {
                    if (currPage > 0)
                    {
                        --currPage;
                    }
                    GetCurrRankData();
                }
            }
            else if (scrollBar.value >= 0.95f && (originVec3.y - newVec3.y) < 0.2f)
            {
                ++currPage;
                if (currPage >= totlaPages)
                {
                    // Keeps the page within range; with totlaPages 0 the page stays at 0.
                    currPage = (ushort)(totlaPages > 0 ? totlaPages - 1 : 0);
                }
                GetCurrRankData();
            }
        }
        /// <summary>
        /// Only the current period is paged; in previous-period mode nothing is sent.
        /// </summary>
        private void GetCurrRankData()
        {
            if (!isLastLucky)
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandRank(PageCount, currPage);
            }
        }
        /// <summary>
        /// Hides the owner button, shows the preview button, adopts the server's page, derives the
        /// page total and replaces the rows. A total of 25 gives ceil(25/10) = 3 pages, 0 to 2. The
        /// self, title and top-three panels are filled only on the first reply and stay as they are
        /// for later pages.
        /// </summary>
        private void GetCurrRankDataRes(GameMsg_S2C_DreamIsland_RankRes res)
        {
            btn_LuckyOwner.SetActive(false);
            btn_LuckyReward.SetActive(true);
            currPage = res.m_nPage;
            totlaPages = (ushort)Math.Ceiling((float)res.m_nTotalCount / PageCount);
            m_rankList = res.m_listRowInfo;
            if (isFirst)
            {
                ShowSelfInfo(res.m_nMyRank, res.m_listRowInfo.Count, res.m_nMyValue);
                ShowTitles();
                ShowRankTop3();
                base.Invoke("ShowEffect", 0.2f);
                isFirst = false;
            }
            else
            {
                ResetPanel(true, currentWrap, curCell);
            }
        }
        private void ShowRankTop3()
        {
            m_lblJiangChiCount.text = Math.Ceiling(CSingleton<ClientData.ClientDreamIsLand>.Singleton.FireworkReward).ToString();
            uint[][] luckyAward = GameHelper.ParseuintsArray(Config_t_partyisland_firework.Singleton.Array[0].f_LuckyAwardPartRatio);
            // The pool is scaled by f_LuckyAwardRatio percent and then by the second value of the
            // first group in f_LuckyAwardPartRatio, percent again, and rounded up. A pool of 333
            // with 20 and 50 gives 333*20/100*50/100 = 33.3, shown as 34.
            double cnt = CSingleton<ClientData.ClientDreamIsLand>.Singleton.FireworkReward * Config_t_partyisland_firework.Singleton.Array[0].f_LuckyAwardRatio / 100f * luckyAward[0][1] / 100f;
            lbl_PreRewardCount.text = ((uint)Math.Ceiling(cnt)).ToString();
            float[] proportion = Config_t_partyisland_firework_rank.Singleton.GetRation(CSingleton<ClientData.ClientDreamIsLand>.Singleton.curConfig.f_Index);
            float top3 = 0;
            // Stores rows in list order until a row ranks past 3 or its rank is already stored;
            // each rank keeps its first player only.
            for (int i = 0; i < m_rankList.Count; i++)
            {
                if (m_rankList[i].m_nRank > 3 || m_rankDic.ContainsKey(m_rankList[i].m_nRank))
                {
                    break;
                }
                m_rankDic.Add(m_rankList[i].m_nRank, m_rankList[i].m_listPlayersInfo[0]);
            }
            // Slot i shows rank i+1 once at least i+1 ranks are stored, else its waiting label.
            // top3 adds every slot's proportion, so ratios 50, 30 and 20 give 100 even when slots
            // are empty.
            for (int i = 0; i < m_lblLuckyGemCounts.Length; i++)
            {
                if (m_rankDic.Count > i)
                {
                    m_TopInfoList[i].InitInfo(m_rankDic[i+1].m_Info);
                    m_lblLuckyGemCounts[i].text = string.Format(Localization.Get("{0}%钻石"), proportion[i].ToString());
                    lbls_wait[i].gameObject.SetActive(false);
                }
                else
                {
                    m_TopInfoList[i].gameObject.SetActive(false);
                    lbls_wait[i].gameObject.SetActive(true);
                    m_lblLuckyGemCounts[i].text = string.Empty;
                }
                top3 += proportion[i];
            }
            lbl_RankTips.text = (string.Format(Localization.Get("前3名将瓜分奖池中{0}%的钻石"), top3));
        }
        /// <summary>
        /// Runs through Invoke by name 0.2 s after the first reply and scales the three anchors
        /// from zero to full over 0.4 s. The main list is shown and built only when the right
        /// anchor's tween ends, so InitRank first runs after the animation.
        /// </summary>
        private void ShowEffect()
        {
            Anchor_r.transform.localScale = Vector3.zero;
            Anchor_c.transform.localScale = Vector3.zero;
            Anchor_l.transform.localScale = Vector3.zero;
            Anchor_r.SetActive(true);
            Anchor_c.SetActive(true);
            Anchor_l.SetActive(true);
            UITweener tween = TweenScale.Begin(Anchor_r, 0.4f, Vector3.one);
            tween.method = UITweener.Method.EaseInOut;
            tween.SetOnFinished(delegate
            {
                m_wrapContentHelper.gameObject.SetActive(true);
                this.ResetPanel(true, this.m_wrapContentHelper, this.m_rankPrefab);
            });
            TweenScale.Begin(Anchor_c, 0.4f, Vector3.one).method = UITweener.Method.EaseInOut;
            TweenScale.Begin(Anchor_l, 0.4f, Vector3.one).method = UITweener.Method.EaseInOut;
        }
        /// <summary>
        /// count is the number of rows in the first reply. With rows present a rank of 0 shows
        /// "100+"; with no rows the not-ranked text shows.
        /// </summary>
        private void ShowSelfInfo(ushort myRank, int count, uint myValue)
        {
            m_selfGem.text = string.Format(Localization.Get("预期可获得钻石：{0}"), CSingleton<ClientData.ClientDreamIsLand>.Singleton.GetExpectedDiamond(myRank));
            if (count > 0)
            {
                m_selfRank.text = myRank == 0 ? "100+" : myRank.ToString();
            }
            else
            {
                m_selfRank.text = string.Format(Localization.Get("未上榜"), new object[0]);
            }
            m_selfRankValue.text = string.Format(Localization.Get("幸运值：{0}"), myValue);
        }
        /// <summary>
        /// Shows the time left until the config's end date in its largest nonzero unit: 2 days 5
        /// hours shows 2 days, 3 hours 20 minutes shows 3 hours, and 45 minutes shows 45. Without a
        /// current config it logs and returns before the empty markers are set.
        /// </summary>
        private void ShowTitles()
        {
            Item_t_partyisland_firework_opentime config = CSingleton<ClientData.ClientDreamIsLand>.Singleton.curConfig;
            if (config == null)
            {
                Debug.LogError("fire work is not open,how you get here?");
                return;
            }
            m_lblTime.text = config.f_tips;
            DateTime endOpenTime = DateTime.Parse(config.f_EndDate);
            TimeSpan span = Common.CommonFunc.GetTimeDuration(CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime, endOpenTime);
            if (span.Days > 0)
            {
                m_lblLucyOpenTime.text = string.Format(Localization.Get("[38F8FF]幸运奖池 倒计时[-][FFF600]{0}[-][38F8FF]天开启[-]"), span.Days);
            }
            else if (span.Hours > 0)
            {
                m_lblLucyOpenTime.text = string.Format(Localization.Get("[38F8FF]幸运奖池 倒计时[-][FFF600]{0}[-][38F8FF]小时开启[-]"), span.Hours);
            }
            else
            {
                m_lblLucyOpenTime.text = string.Format(Localization.Get("[38F8FF]幸运奖池 倒计时[-][FFF600]{0}[-][38F8FF]分开启[-]"), span.Minutes);
            }
            m_empty.SetActive(m_rankList.Count == 0);
            lbl_Nobody.SetActive(m_rankList.Count == 0);
        }
        private void LoadBG()
        {
            LoadBGAsset(m_bgbottom, "luckyLotteryBG_bottom");
            LoadBGAsset(m_bgleft, "luckyLotteryBG_left");
            LoadBGAsset(m_bgright, "luckyLotteryBG_right");
            LoadBGAsset(m_bgdetail, "luckyLotteryBG_Detail");
        }
        /// <summary>
        /// The texture is assigned in the load callback, so it appears whenever loading ends. The
        /// pair is recorded at once so UnLoadBG can release it.
        /// </summary>
        private void LoadBGAsset(UITexture tex, string name)
        {
            MainImageAssetItem asset = new MainImageAssetItem("UI_BG/", name);
            if (asset != null)
            {
                asset.Load(() =>
                {
                    tex.mainTexture = asset.TexObject;
                });
            }
            assetList.Add(asset);
            texList.Add(tex);
        }
        /// <summary>
        /// Destroys each loaded asset and clears the texture at the same index.
        /// </summary>
        private void UnLoadBG()
        {
            for (int i = 0; i < assetList.Count; i++)
            {
                assetList[i].Destroy();
                texList[i].mainTexture = null;
            }
        }
        private void OnClickClose(GameObject go)
        {
            Close();
        }
        /// <summary>
        /// Copies the self labels to the detail view and binds the detail helper and scroll view to
        /// the same InitRank and drag handlers. It points currentWrap and curCell at the detail
        /// list, so the reply rebuilds that list through ResetPanel, then requests again from page
        /// 0 in the active mode.
        /// </summary>
        private void OnClickDetail(GameObject btn)
        {
            m_selfGemDetail.text = m_selfGem.text;
            m_selfRankValueDetail.text = m_selfRankValue.text;
            m_selfRankDetail.text = string.Format(Localization.Get("我的排名: {0}"), m_selfRank.text);
            m_wrapContentHelperDetail.onInitItem = InitRank;
            m_scrollViewDetail.onDragFinished = SVDragFinished;
            m_scrollViewDetail.onDragStarted = SVDragStart;
            currentWrap = m_wrapContentHelperDetail;
            curCell = cellDetail;
            mainUI.SetActive(false);
            detailUI.SetActive(true);
            currPage = 0;
            if (isLastLucky)
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIsLandPreRank();
                return;
            }
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandRank(PageCount, currPage);            
        }
        private void OnClickPreview(GameObject btn)
        {
            m_LuckyRewardPreview.SetActive(true);
            btn_ClosePreview.SetActive(true);
        }
        private void OnClickClosePreview(GameObject btn)
        {
            m_LuckyRewardPreview.SetActive(false);
            btn_ClosePreview.SetActive(false);
        }
        #endregion

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_luckylottery;
        }
        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_luckylottery, UIFlag.ui_luckylottery, UIFlag.none, false, false);
        }
        /// <summary>
        /// Wires the main list and buttons once. curCell starts as the main row prefab, and the
        /// anchors stay hidden until ShowEffect scales them in.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_wrapContentHelper.onInitItem = InitRank;
            m_scrollView.onDragFinished = SVDragFinished;
            m_scrollView.onDragStarted = SVDragStart;
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;            
            UIEventListener.Get(btn_detail).onClick = OnClickDetail;
            UIEventListener.Get(btn_LuckyReward).onClick = OnClickPreview;
            UIEventListener.Get(m_LuckyownerInfo.gameObject).onClick = OnClickLuckyInfo;
            UIEventListener.Get(btn_ClosePreview).onClick = OnClickClosePreview;
            curCell = m_rankPrefab;
            Anchor_c.SetActive(false);
            Anchor_r.SetActive(false);
            Anchor_l.SetActive(false);
        }
        /// <summary>
        /// ExData must hold a bool, since the unboxing cast throws otherwise; it sets the mode and
        /// so which request is sent. currentWrap goes back to the main list before any reply
        /// arrives.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            currentWrap = m_wrapContentHelper;
            isLastLucky = (bool)wndData.ExData;
            if (isLastLucky)
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIsLandPreRank();
            }
            else
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandRank(PageCount, currPage);
            }
            LoadBG();
        }
        /// <summary>
        /// Releases the background textures loaded in OnShowWnd.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            UnLoadBG();
        }
    }
}
