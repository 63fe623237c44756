/*
 * Shows a paged sacrifice ranking for the current god. Opening the window loads a background,
 * resets the page counters, starts the boss image and requests the first page. Each request asks
 * the server for 20 entries at ClientDanceRegiment's current page. The GetSacrificeRankRes message
 * then sizes the wrap content to the returned list, fills cells from that list and refreshes the
 * player's own rank and the boss name. Dragging the scroll view near its top or bottom end moves
 * the page counter and sends a new request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using Common;
using ClientData;
using Common.Messenger;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;

namespace Modules.UI
{
    /// <summary>
    /// Window that owns the rank cells and turns drag gestures at the list ends into page requests.
    /// </summary>
    public sealed class UI_FetaRankWnd : UI_GuardianAngleParentWnd
    {
        [SerializeField] private UITexture bgTex;

        [SerializeField] private UILabel bossNameLbl;
        [SerializeField] private UILabel selfRankLbl;
        [SerializeField] private UIWrapContentHelper wrapContentHelper;
        [SerializeField] private GameObject rankPrefab;
        [SerializeField] private UIScrollView contentSV;
        [SerializeField] private UIScrollBar scrollBar;

        /// <summary>
        /// Row count of the latest response; OnInitializeItem fills a cell only when its data index
        /// is below this value.
        /// </summary>
        private int nowDataCount;
        /// <summary>
        /// Controllers of the wrap cells, collected once when the prefab cells are first prepared,
        /// and indexed by wrapIndex.
        /// </summary>
        private List<FetaRankItemCtrl> rankItemList = new List<FetaRankItemCtrl>();
        /// <summary>
        /// Background asset, created lazily in ShowBG and destroyed on hide, so the next show loads
        /// it again.
        /// </summary>
        private MainImageAssetItem imageAssetItem = null;

        private Vector3 originVec3 = Vector3.zero; //起始屏幕
        private Vector3 newVec3 = Vector3.zero; //手指移动位置

        protected override UIFlag UIFlag
        {
            get { return Modules.UI.UIFlag.ui_feta_rank; }
        }

        public override void OnHideWnd()
        {
            // Releases the background asset and clears the texture reference, then hides every
            // collected cell; the cell list itself is kept for reuse.
            base.OnHideWnd();
            if (imageAssetItem != null)
            {
                imageAssetItem.Destroy();
                imageAssetItem = null;
                bgTex.mainTexture = null;
            }

            for (int i = 0, iMax = rankItemList.Count; i < iMax; ++i)
            {
                rankItemList[i].Hide();
            }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The response handler reads the ranking from ClientDanceRegiment, not from the
            // message itself.
            Messenger.AddListener("GetSacrificeRankRes", GetSacrificeRankRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("GetSacrificeRankRes", GetSacrificeRankRes);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Cell filling and page turning are both driven by these callbacks, wired once when
            // the window wakes.
            wrapContentHelper.onInitItem = OnInitializeItem;
            contentSV.onDragFinished = SVDragFinished;
            contentSV.onDragStarted = SVDragStart;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            ShowBG();
        }

        //首次调用, 获取数据。榜单用的同一个服务器消息协议， 使用协议中的分页方式， 请求每页数量，当前客户端页数
        /// <summary>
        /// 
        /// 显示背景
        /// </summary>
        private void ShowBG()
        {
            if (imageAssetItem == null)
            {
                imageAssetItem = new MainImageAssetItem("UI_BG/", "RankBG", false, false);
            }

            // The texture is assigned in the load callback, which may run after this method
            // returns.
            imageAssetItem.Load(() =>
            {
                bgTex.mainTexture = imageAssetItem.TexObject;
            });
            CSingleton<ClientRank>.Singleton.currPage = 0;//首次请求把页码归0
            // Requests use this window-specific counter; it starts at 0 on every show.
            CSingleton<ClientDanceRegiment>.Singleton.CurrFetaRankPage = 0;
            UICoroutine.uiCoroutine.StartCoroutine(ShowBossImage(
                CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID)); //界面开启，显示boss
            GetSacrificeRank();
        }

        private void RefresnSelfRank()
        {
            // Ranks of 0 or below show the localized not-ranked text instead of a number.
            selfRankLbl.text = CSingleton<ClientDanceRegiment>.Singleton.mySelfRank > 0
                ? CSingleton<ClientDanceRegiment>.Singleton.mySelfRank.ToString()
                : Localization.Get("未上榜");
        }

        private void RefreshBoss()
        {
            var bossConfig = Config_t_god.Singleton.GetConfig(CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID);
            // The boss name label is left unchanged when the god config is missing.
            if (null != bossConfig)
            {
                bossNameLbl.text = bossConfig.f_GodName;
            }
        }

        private void GetSacrificeRank()
        {
            // The wait indicator stays up until GetSacrificeRankRes hides it.
            UIMessageMgr.ShowMsgWait(true, "");
            GameMsg_C2S_God_GetSacrificeRank msg = new GameMsg_C2S_God_GetSacrificeRank();
            // 20 rows per page; the page counter is narrowed to ushort for the message.
            msg.m_nCount = 20;
            msg.m_nPage = (ushort)CSingleton<ClientDanceRegiment>.Singleton.CurrFetaRankPage;
            CSingleton<ClientDanceRegiment>.Singleton.SendMsg_GetSacrificeRank(msg);
        }

        private void GetSacrificeRankRes()
        {
            UIMessageMgr.ShowMsgWait(false, "");
            nowDataCount = CSingleton<ClientDanceRegiment>.Singleton.CurrSacrificeRankList.Count;
            // Always rebuilds with isResetPanel true, so each page change snaps the list back to
            // its starting position.
            UICoroutine.uiCoroutine.StartCoroutine(ResetPanel(isResetPanel: true));
            RefresnSelfRank();
            RefreshBoss();
        }

        /// <summary>
        /// 调整sv大小
        /// </summary>
        /// <param name="isResetPanel">如果是重置panel需要把值归0, 这里用于实现点击分页按钮的回弹效果</param>
        private IEnumerator ResetPanel(bool isResetPanel)
        {
            UIMessageMgr.ShowMsgWait(true, "");

            // Cells are built from the prefab only once; later responses reuse the same
            // controllers.
            if (!wrapContentHelper.WasInitPrefab)
            {
                var itemList = wrapContentHelper.PrepareCell(rankPrefab);
                for (int i = 0, iMax = itemList.Count; i < iMax; ++i)
                {
                    var ctrl = itemList[i].GetComponent<FetaRankItemCtrl>();
                    rankItemList.Add(ctrl);
                }
            }

            // Waits one frame after creating cells before setting the scroll bar and item range.
            yield return null;
            wrapContentHelper.SetScrollBarValue(0);
            wrapContentHelper.SetItemRange(nowDataCount);
            if (isResetPanel)
                wrapContentHelper.ResetPanelAndClildPos();
            else //上下翻页
                wrapContentHelper.ResetChildPositions();

            UIMessageMgr.ShowMsgWait(false, "");
        }

        /// <summary>
        /// minIndex indexes the ranking list and wrapIndex indexes rankItemList; a cell whose data
        /// index is at or past nowDataCount keeps whatever it showed before.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            //wrapIndex, 初始化索引， minIndex, 最下面的索引，maxIndex， 最上边的索引
            if (minIndex < nowDataCount)
                rankItemList[wrapIndex].ShowInfo(CSingleton<ClientDanceRegiment>.Singleton.CurrSacrificeRankList[minIndex]);
        }

        /// <summary>
        /// 开始拖动
        /// </summary>
        void SVDragStart()
        {
            originVec3 = contentSV.transform.localPosition; //起始滚动组合件位置
        }

        /// <summary>
        /// 拖动结束，请求翻页
        /// </summary>
        void SVDragFinished()
        {
            newVec3 = contentSV.transform.localPosition; //截止滚动组合件位置
            // Paging triggers only near the scroll bar's ends. At or below 0.08, the previous page
            // is requested when y decreased; at or above 0.95, the next page is requested when y
            // increased. Example: start y 100 and end y 60 give 40 > 0, so at the 0.08 end the
            // page goes back one.
            float sbVal = scrollBar.value;

            if (sbVal <= 0.08f)
            {
                if ((originVec3.y - newVec3.y) > 0) //往下拉
                {
                    //如果是第一页则不变
                    CSingleton<ClientDanceRegiment>.Singleton.CurrFetaRankPage--;
                    // Clamped at 0, so a drag on the first page requests that same page again.
                    if (CSingleton<ClientDanceRegiment>.Singleton.CurrFetaRankPage <= 0)
                    {
                        CSingleton<ClientDanceRegiment>.Singleton.CurrFetaRankPage = 0;
                    }
                    GetSacrificeRank();
                }
            }
            else if (sbVal >= 0.95f)
            {
                if ((originVec3.y - newVec3.y) < 0) //下拉了
                {
                    CSingleton<ClientDanceRegiment>.Singleton.CurrFetaRankPage++;
                    // Clamped at FetaRankTotakPages, so repeated drags at the end keep
                    // re-requesting that page.
                    if (CSingleton<ClientDanceRegiment>.Singleton.CurrFetaRankPage >= CSingleton<ClientDanceRegiment>.Singleton.FetaRankTotakPages)
                    {
                        CSingleton<ClientDanceRegiment>.Singleton.CurrFetaRankPage = CSingleton<ClientDanceRegiment>.Singleton.FetaRankTotakPages;
                    }
                    GetSacrificeRank();
                }
            }


        }
    }
}
