/*
 * Shows ranking highlights in a carousel of RankPushItem cards inside EnhanceScrollView. The
 * window asks the server for the global or current-week rank hall and waits for the
 * GetRankHallDataRes message. InitDataList then builds one row per rank type in enum order, using
 * an empty placeholder where the server sent none. SyncShowUI drops HoldTime rows and fills a
 * per-board pool of cloned cards, creating clones only when the pool is too short. The left and
 * right buttons request the other board, and CurrShowType tracks the board that was last received.
 * RankPushRow is a separate fixed-slot layout that pages the same row data into a preset array of
 * items.
 */
using ClientData;
using Common;
using Common.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using UYooAsset;

namespace Modules.UI
{

    //     排行項
    public class RankPushItem : EnhanceItem
    {
        [SerializeField] private UILabel typeNameLbl;
        [SerializeField] private UITexture iconTex;
        [SerializeField] private UISprite sexSpr;
        [SerializeField] private UILabel roleNameLbl;
        [SerializeField] private UILabel m_NoPlayer;

        /// <summary>
        /// Sprite on the card root; its depth and tint drive the carousel look, and it is fetched
        /// again in SetSelectState if Awake has not run yet.
        /// </summary>
        private UISprite mSprite;
        private GameObject obj;
        /// <summary>
        /// Row last passed to ShowUI; ShowOtherPlayerInfo reads its first player when the icon is
        /// clicked.
        /// </summary>
        private CRankRowInfo CurrData;
        protected override void OnAwake()
        {
            mSprite = GetComponent<UISprite>();
            // Only the icon opens the player profile, and SetSelectState enables that collider on
            // the centred card alone.
            UIEventListener.Get(iconTex.cachedGameObject).onClick = ShowOtherPlayerInfo;
        }
        private void OnClickNGUIItem(GameObject obj)
        {
            OnClickEnhanceItem();
        }

        /// <summary>
        /// Depth is the absolute curve value times the factor, truncated; for example 0.75 * 20
        /// gives 15. The icon then gets 16 so it draws above the card frame. Both depths are
        /// written only when the value changes.
        /// </summary>
        protected override void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount)
        {
            if (mSprite.depth != (int)(Mathf.Abs(depthCurveValue * depthFactor)))
            {
                mSprite.depth = (int)Mathf.Abs(depthCurveValue * depthFactor);

                iconTex.depth = mSprite.depth + 1;
            }
        }

        /// <summary>
        /// The centred card is drawn white and the others gray, so the focused entry stands out in
        /// the carousel.
        /// </summary>
        public override void SetSelectState(bool isCenter)
        {
            if (this.mSprite == null)
            {
                this.mSprite = GetComponent<UISprite>();
            }

            if (mSprite != null)
            {
                mSprite.color = isCenter ? Color.white : Color.gray;
            }

            if (iconTex != null)
            {
                iconTex.color = isCenter ? Color.white : Color.gray;
            }
            // Turning the icon collider off on side cards means a click on a side card's icon
            // cannot open a profile; only the centred card responds.
            BoxCollider boxCollider = iconTex.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = isCenter ? true : false;
            }

            roleNameLbl.color = isCenter ? Color.white : Color.gray;

            sexSpr.color = isCenter ? Color.white : Color.gray;

        }

        protected override void OnClickEnhanceItem()
        {
            base.OnClickEnhanceItem();

        }

        /// <summary>
        /// Lazily caches gameObject; RankPushWnd also uses this property on the template card as
        /// the prefab it clones.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj) obj = gameObject;
                return obj;
            }
        }

        /// <summary>
        /// Nothing happens for an unset row or an empty player list, such as the placeholder rows
        /// created by InitDataList.
        /// </summary>
        void ShowOtherPlayerInfo(GameObject go)
        {
            if (null == CurrData || CurrData.m_listPlayersInfo.Count == 0)
            {
                return;
            }

            UI_OtherPlayerInfoNewWnd.Create(UIFlag.ui_society, CurrData.m_listPlayersInfo[0].m_Info.m_nRoleID);
        }

        /// <summary>
        /// A null row leaves the card as it was, without showing or hiding it. Otherwise the old
        /// photo is cleared first, so a slow earlier photo request does not leave the wrong face
        /// while the new one loads.
        /// </summary>
        public void ShowUI(CRankRowInfo data, ERankDetailType datailType)
        {
            if (data != null)
            {
                CurrData = data;
                ClearTxIcon();

                if (CurrData.m_listPlayersInfo != null && CurrData.m_listPlayersInfo.Count > 0)
                {
                    for (int i = 0, iMax = CurrData.m_listPlayersInfo.Count; i < iMax; i++)
                    {
                        CRankPlayerInfo item = CurrData.m_listPlayersInfo[i];

                        if (i == 0)
                        {
                            // Photo loading is asynchronous; the callback writes into iconTex
                            // whenever it returns.
                            PhotoLoadHelp.instance.LoadPhotoHeadItem(ClientPlayer.Singleton.RoleInfo.SereverID, item.m_Info.m_nRoleID, (Sex_Type)item.m_Info.m_nSex, (_data) =>
                            {
                                iconTex.mainTexture = _data.texture;
                            });
                        }

                        // Name, sex, title and photo always come from the first player, so each
                        // pass of the loop rewrites the same values; only the first pass requests
                        // the photo.
                        sexSpr.spriteName = $"Sex_{CurrData.m_listPlayersInfo[0].m_Info.m_nSex}";
                        roleNameLbl.text = CurrData.m_listPlayersInfo[0].m_Info.m_strName;
                        // The localisation key combines the board and the row type as integers;
                        // for example detail type 1 and row type 3 give "RankTitle_1_3".
                        string s1 = $"RankTitle_{(int)datailType}_{(int)data.m_nType}";
                        typeNameLbl.text = Localization.Get(s1);
                        m_NoPlayer.cachedGameObject.SetActive(false);
                        roleNameLbl.cachedGameObject.SetActive(true);
                        sexSpr.cachedGameObject.SetActive(true);

                    }
                }

                // A row with no players, such as a placeholder, shows the no-player label instead
                // of a name and sex icon, but it still gets its title.
                if (CurrData.m_listPlayersInfo.Count == 0)
                {
                    m_NoPlayer.cachedGameObject.SetActive(true);
                    roleNameLbl.cachedGameObject.SetActive(false);
                    sexSpr.cachedGameObject.SetActive(false);

                    // 显示name
                    string s1 = $"RankTitle_{(int)datailType}_{(int)data.m_nType}";
                    typeNameLbl.text = Localization.Get(s1);
                }
                cachedGameObject.SetActive(true);


            }
        }

        /// <summary>
        /// Clears the photo as well as hiding the card, so a reused card does not briefly show the
        /// last player's photo.
        /// </summary>
        public void HideUI()
        {
            ClearTxIcon();
            cachedGameObject.SetActive(false);
        }

        private void ClearTxIcon()
        {
            iconTex.mainTexture = null;
        }
    }

    //  排行行
    public class RankPushRow : MonoBehaviour
    {
        /// <summary>
        /// Fixed slots laid out in the scene; InitData fills them in order.
        /// </summary>
        [SerializeField] private RankPushItem[] mItemArray;

        /// <summary>
        /// Slot k shows list[min + k], and slots past the end of the list are hidden. For example,
        /// with min 6, a list of 8 rows and 4 slots, slots 0 and 1 show rows 6 and 7, and slots 2
        /// and 3 are hidden.
        /// </summary>
        public void InitData(int min, int max, List<CRankRowInfo> list, ERankDetailType detailType)
        {
            int idx = list.Count;
            var pMax = mItemArray.Length;
            for (int k = 0; k < pMax; k++)
            {
                if ((min + k) >= idx)
                {
                    mItemArray[k].HideUI();
                }
                else
                {
                    mItemArray[k].ShowUI(list[min + k], detailType);
                }
            }
        }

        // 隱藏全部Item
        public void HideAllItem()
        {
            var pMax = mItemArray.Length;
            for (int k = 0; k < pMax; k++)
            {
                mItemArray[k].HideUI();
            }
        }
    }


    /**
     * 排行榜推送不是排行榜详情页面
     * 排行榜详情数据为一个集合， <玩家ID ， RoleData...> 查询到的玩家信息
     * 详情数据集合 为<Rank_name, RowData> 需要的数据，由服务端提供。注意比较特殊的类型是 CRankRowInfo 要做当人识别时需要使用
     * 无玩家显示一个UI
     */
    public class UI_RankPushWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private UISprite typeNameSprite;

        [SerializeField]
        private GameObject leftBtn;
        [SerializeField]
        private GameObject rightBtn;
        [SerializeField]
        private EnhanceScrollView m_GlobalEnhanceScrollView;
        [SerializeField]
        private EnhanceScrollView m_WeekEnhanceScrollView;
        [SerializeField]
        private RankPushItem m_CellRank;

        /// <summary>
        /// Holds the board received last, not the one requested; the initial Max value means no
        /// data has arrived yet.
        /// </summary>
        int nowCount;
        ERankDetailType CurrShowType = ERankDetailType.ERankDetailType_Max;

        protected override UIFlag UIFlag => UIFlag.ui_rank_push;

        List<CRankRowInfo> pushItemDataList = new List<CRankRowInfo>();
        /// <summary>
        /// Card pools, one per board. Cards are reused by index and grown with clones of
        /// m_CellRank, and every clone is also added to that scroll view's listEnhanceItems.
        /// </summary>
        List<RankPushItem> m_GlobalItemList = new List<RankPushItem>();
        List<RankPushItem> m_WeekItemList = new List<RankPushItem>();
        /// <summary>
        /// The listener added here must be removed in RemoveMessage with the same method, or a
        /// closed window would keep getting rank results.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_GetRankHallResult>.AddListener("GetRankHallDataRes", GetRankDataRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_GetRankHallResult>.RemoveListener("GetRankHallDataRes", GetRankDataRes);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
            UIEventListener.Get(leftBtn).onClick = OnClickLeftBtn;
            UIEventListener.Get(rightBtn).onClick = OnClickRightBtn;
        }

        /// <summary>
        /// Hides every pooled card on both boards, so a later show starts from hidden cards until
        /// the server reply refills them.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            for (int i = 0; i < m_GlobalItemList.Count; i++)
            {
                m_GlobalItemList[i].HideUI();
            }
            for (int i = 0; i < m_WeekItemList.Count; i++)
            {
                m_WeekItemList[i].HideUI();
            }

            // 离开则从队列移除
            CSingleton<GameLogic>.Singleton.RemoveFirstLoginShowWnds(m_UIID);
        }


        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Each show starts on the global board, whichever board was open before.
            GetRankData(ERankDetailType.ERankDetailType_Global);
        }

        private void GetRankData(ERankDetailType rankType)
        {
            GameMsg_C2S_GetRankHall getRankHallMsg = new GameMsg_C2S_GetRankHall();
            getRankHallMsg.m_nDetailType = (byte)rankType;
            CSingleton<ClientRank>.Singleton.SendMsgGetRankHallInfo(getRankHallMsg);

            // The wait indicator stays up until GetRankDataRes runs.
            UIMessageMgr.ShowMsgWait(true, "");
        }

        private void GetRankDataRes(GameMsg_S2C_GetRankHallResult msg)
        {
            // The wait indicator is hidden before the null check, so an empty reply still releases
            // the UI but leaves the current cards unchanged.
            UIMessageMgr.ShowMsgWait(false, "");
            if (null != msg && null != msg.m_listRowInfo)
            {
                InitDataList(msg.m_listRowInfo);
                // The board to display comes from the reply's detail type, so CurrShowType follows
                // the data that actually arrived.
                SyncShowUI((ERankDetailType)msg.m_nDetailType);
            }
        }

        /// <summary>
        /// 对显示数据做处理  1、获取远程数据于排序顺序保持一致，没有为空"</summary>
        /// <param name="list"></param>
        private void InitDataList(List<CRankRowInfo> list)
        {
            // Rebuilds the list in ERankType order from Gem to PK, one entry per type, so card
            // positions stay the same between refreshes whatever order the server sends.
            pushItemDataList.Clear();

            // 列表要保持顺序
            for (ERankType i = ERankType.ERankDataType_Gem; i <= ERankType.ERankDataType_PK; ++i)
            {
                // The first matching row wins and ends the search. If the last row is reached
                // without a match, a new CRankRowInfo carrying only the type is added. For
                // example, types [Gem, PK] give Gem, then placeholders for every type between
                // them, then PK. An empty list adds nothing, because the inner loop never runs.
                for (int ii = 0, iiMax = list.Count; ii < iiMax; ii++)
                {
                    // HoldTime rows are never taken as matches, so the HoldTime slot, if it lies
                    // in this range, always gets a placeholder.
                    if (list[ii].m_nType != (int)ERankType.ERankDataType_HoldTime && list[ii].m_nType == (int)i)
                    {
                        pushItemDataList.Add(list[ii]);
                        break;
                    }
                    else
                    {
                        if (ii == iiMax - 1)
                        {
                            CRankRowInfo tem = new CRankRowInfo();
                            tem.m_nType = (byte)i;
                            pushItemDataList.Add(tem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 列表赋值 区分改列表是全球排行还是本周排行，本周排行需要删除重复的'保持时间'
        /// </summary>
        /// <param name="rankType">列表属于 全服 or 本周</param>
        private void SyncShowUI(ERankDetailType rankType = ERankDetailType.ERankDetailType_Global)
        {
            // CurrShowType is recorded before the board is rebuilt, and the left and right buttons
            // decide what to request from it.
            CurrShowType = rankType;

            // Removes every HoldTime entry, including any placeholder InitDataList made for that
            // slot, before cards are assigned.
            IEnumerable<CRankRowInfo> temp =
                pushItemDataList
                .Where(s => { return s.m_nType != (int)ERankType.ERankDataType_HoldTime; });

            pushItemDataList = temp.ToList();

            if (CurrShowType == ERankDetailType.ERankDetailType_Global)
            {
                // Pooled cards beyond the current row count are not touched here; they keep
                // whatever state they had from before.
                for (int k = 0; k < pushItemDataList.Count; k++)
                {
                    RankPushItem item;
                    if (k < m_GlobalItemList.Count)
                    {
                        item = m_GlobalItemList[k];
                    }
                    else
                    {
                        // New cards are cloned from the template card under the scroll view, and
                        // registered with it so the carousel positions them.
                        item = NGUITools.AddChild(m_GlobalEnhanceScrollView.gameObject,
                                  m_CellRank.cachedGameObject).GetComponent<RankPushItem>();

                        m_GlobalItemList.Add(item);
                        m_GlobalEnhanceScrollView.listEnhanceItems.Add(item);
                    }
                    item.ShowUI(pushItemDataList[k], rankType);

                }

                typeNameSprite.spriteName = "s_total_rank";
                m_WeekEnhanceScrollView.gameObject.SetActive(false);

                m_GlobalEnhanceScrollView.gameObject.SetActive(true);
                // Starts the carousel near the middle of the list; for example 8 rows give index
                // 3, 7 rows give 2, and 1 row gives -1.
                m_GlobalEnhanceScrollView.startCenterIndex = pushItemDataList.Count / 2 - 1;
                m_GlobalEnhanceScrollView.StartShow();
            }
            else if (CurrShowType == ERankDetailType.ERankDetailType_CurrentWeek)
            {
                for (int k = 0; k < pushItemDataList.Count; k++)
                {
                    RankPushItem item;

                    if (k < m_WeekItemList.Count)
                    {
                        item = m_WeekItemList[k];
                    }
                    else
                    {
                        item = NGUITools.AddChild(m_WeekEnhanceScrollView.gameObject,
                            m_CellRank.cachedGameObject).GetComponent<RankPushItem>();

                        m_WeekItemList.Add(item);
                        m_WeekEnhanceScrollView.listEnhanceItems.Add(item);
                    }
                    item.ShowUI(pushItemDataList[k], rankType);

                }
                typeNameSprite.spriteName = "s_week_rank";
                m_WeekEnhanceScrollView.gameObject.SetActive(true);
                m_GlobalEnhanceScrollView.gameObject.SetActive(false);
                // Same centring rule as the global board: row count halved, minus one.
                m_WeekEnhanceScrollView.startCenterIndex = pushItemDataList.Count / 2 - 1;
                m_WeekEnhanceScrollView.StartShow();
            }

        }

        private void OnClickCloseBtn(GameObject go)
        {
            Close();
            // Closing also unloads the HotUpdate package assets and then unused resources,
            // releasing photos and textures that the cards loaded.
            YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.HotUpdate);
            Resources.UnloadUnusedAssets();
        }

        // 切换排行榜
        private void OnClickLeftBtn(GameObject go)
        {
            // The left and right buttons both switch to the other board. Before any reply arrives
            // (CurrShowType is Max), left asks for the global board and right for the current
            // week.
            if (CurrShowType == ERankDetailType.ERankDetailType_Global)
            {
                GetRankData(ERankDetailType.ERankDetailType_CurrentWeek);
            }
            else
            {
                GetRankData(ERankDetailType.ERankDetailType_Global);
            }
        }

        private void OnClickRightBtn(GameObject go)
        {
            if (CurrShowType == ERankDetailType.ERankDetailType_CurrentWeek)
            {
                GetRankData(ERankDetailType.ERankDetailType_Global);
            }
            else
            {
                GetRankData(ERankDetailType.ERankDetailType_CurrentWeek);
            }
        }
    }
}
