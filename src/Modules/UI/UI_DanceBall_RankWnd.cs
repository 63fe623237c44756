/*
 * Shows a paged ranking list for the dance ball event, filtered by a dropdown of music ids, and
 * displays the 3D model of a chosen row. Showing the window builds the dropdown and calls
 * DropMusicSelect with id 0, which resets the page and sends a rank request. The response arrives
 * through the messenger listener, fills rankItemDataList, recomputes totalPages and rebinds the
 * pooled wrap cells. Dragging the list past its top or bottom edge moves one page back or forward
 * and requests again. Cells receive this window in InitInfo, and DropMusicSelect and ShowModel are
 * public for outside callers.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DanceBall_RankWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private UITextureEx texBg, texBg1;
        [SerializeField] private GameObject btnClose, btnReward, btnDrop, btnDropPanelClose; //按键
        [SerializeField] private UIScrollView contentSV; //UIScrollView
        [SerializeField] private UIScrollBar scrollBar;
        [SerializeField] private UIWrapContentHelper dropMusicContentHelper;
        [SerializeField] private GameObject cellDropMusic; //榜单歌曲下拉选项
        [SerializeField] private UIWrapContentHelper contentHelper;
        [SerializeField] private GameObject itemPrefab; //排行榜Item
        [SerializeField] private UITextureCtrl modelCtrl; //排行榜模型控制器
        [SerializeField] private UILabel dropContent; //排行榜选择歌曲
        [SerializeField] private GameObject dropPanel; //排行榜下拉包含滚动列表
        [SerializeField] private UILabel myRank, myValue;

        /// <summary>
        /// Pooled row cells created once by contentHelper; OnInitializeItem indexes this list by
        /// wrapIndex, not by data index.
        /// </summary>
        private List<UI_Cell_DanceBall_Rank> listRanks = new List<UI_Cell_DanceBall_Rank>();
        /// <summary>
        /// Rows of the current page only, so it is rebuilt on every response.
        /// </summary>
        private List<RankItemData> rankItemDataList = new List<RankItemData>();

        private List<UI_Cell_DanceBall_RankMusic> listCellDropMusic = new List<UI_Cell_DanceBall_RankMusic>(); //排行榜下拉选项列表
        /// <summary>
        /// Parallel to the dropdown's data index: entry 0 is the overall-score option and the rest
        /// come from config in order.
        /// </summary>
        private List<uint> listDropMusic = new List<uint>(); //存储下拉选项对应的musicId

        //排行榜相关
        private byte perPageMaxCount = 20;
        private int nowDataCount = 0; //当前赛季排行榜数据数量
        /// <summary>
        /// Scroll view local positions sampled at drag start and drag end, and compared in
        /// SVDragFinished to tell how far the list was pulled.
        /// </summary>
        private Vector3 originVec3 = Vector3.zero, newVec3 = Vector3.zero;
        private uint currShowRoleId = 0;
        private int nowDropMusicDataCount = 0; //当前下拉选项数据数量
        private uint selectMusicId = 0; //当前筛选对应的musicId
        /// <summary>
        /// Zero-based page sent as ushort; totalPages comes from the last response.
        /// </summary>
        private int page = 0, totalPages = 0;
        private bool isDrag = false; //是否拖拽

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_dance_ball,UIFlag.ui_dance_ball_rank);
        }

        protected override UIFlag UIFlag => UIFlag.ui_dance_ball_rank;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickClose;
            UIEventListener.Get(btnReward).onClick = OnClickReward;
            UIEventListener.Get(btnDrop).onClick = OnClickDrop;
            UIEventListener.Get(btnDropPanelClose).onClick = OnClickDropClose;
            contentHelper.onInitItem = OnInitializeItem;
            dropMusicContentHelper.onInitItem = OnDropMusicInitializeItem;
            contentSV.onDragFinished = SVDragFinished;
            contentSV.onDragStarted = SVDragStart;

            SafeArea.AddComponent(transform.Find("Panel_10/Right"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_10/Anchor_TL"), ESafeArea.Left);
        }

        public override void RegisterMessage()
        {
            Messenger<GameMsg_S2C_DanceParty_RankRes>.AddListener(ClientDanceBall.str_CallDancePartyRankRes, GetRankDataRes);
        }

        public override void RemoveMessage()
        {
            Messenger<GameMsg_S2C_DanceParty_RankRes>.RemoveListener(ClientDanceBall.str_CallDancePartyRankRes,
                GetRankDataRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            texBg.SetMainTexture("DanceBall/", "bg_dance_ball_rank", true);
            texBg1.SetMainTexture("DanceBall/", "bg_dance_ball_rank_right", true);
            InitDropMusic(); //初始化排行榜下拉选项
            DropMusicSelect(selectMusicId, Localization.Get("综合得分"));
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            listRanks.Clear();
            rankItemDataList.Clear();
            listCellDropMusic.Clear();
            listDropMusic.Clear();
            HideModel();
            modelCtrl.DestroyCoupleAll();
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// 查看奖励
        /// </summary>
        /// <param name="go"></param>
        private void OnClickReward(GameObject go)
        {
            UI_DanceBall_RankRewardWnd.Create();
        }

        /// <summary>
        /// 打开排行榜下拉菜单
        /// </summary>
        /// <param name="go"></param>
        private void OnClickDrop(GameObject go)
        {
            dropPanel.SetActive(true);
            RefreshDropSelect(); //刷新选择状态
        }

        private void OnClickDropClose(GameObject go)
        {
            dropPanel.SetActive(false);
        }

        /// <summary>
        /// 拖拽开始
        /// </summary>
        private void SVDragStart()
        {
            originVec3 = contentSV.transform.localPosition;
            isDrag = true;
        }

        /// <summary>
        /// 拖拽结束
        /// </summary>
        private void SVDragFinished()
        {
            // Ignores a finish event without a matching start, so one drag yields at most one
            // request.
            if (!isDrag)
            {
                return;
            }

            isDrag = false; //避免拖拽结束时执行两次请求的情况
            newVec3 = contentSV.transform.localPosition;
            // Example for the previous-page case: origin y 10 and new y 9.5 give a difference of
            // 0.5, which exceeds 0.2, so page is decremented and clamped at 0.
            if (scrollBar.value <= 0.08f) //接近最上面了向上继续拉拽了一会，则是拉取上一页的情况
            {
                if (originVec3.y - newVec3.y > 0.2f)
                {
                    page--;
                    if (page <= 0) //最小页数
                    {
                        page = 0;
                    }
                    GetCurrRankData();
                }
            } else if (scrollBar.value >= 0.95f) //超过最下面了向下继续拉拽了一会儿，则是拉取下一页的情况
            {
                // This branch also accepts a negative difference, that is, content pushed further
                // up. Example: origin 10 and new 10.5 give -0.5, so page increments. With
                // totalPages 3 and page 2 it clamps back to 2 and re-requests the same page.
                if (originVec3.y - newVec3.y < 0.2f)
                {
                    page++;
                    if (page >= totalPages) //最大页数
                    {
                        page = totalPages - 1;
                    }
                    GetCurrRankData();
                }
            }
        }

        /// <summary>
        /// 请求排行榜数据
        /// </summary>
        private void GetCurrRankData()
        {
            // Sends the filter, page size and page. The list refreshes only when GetRankDataRes is
            // called for the response.
            CSingleton<ClientDanceBall>.Singleton.SendMsgPartyRank(selectMusicId, perPageMaxCount,
                (ushort) page);
        }

        private void GetRankDataRes(GameMsg_S2C_DanceParty_RankRes msg)
        {
            rankItemDataList.Clear();
            for (int i = 0, len = msg.m_listRowInfo.Count; i < len; i++)
            {
                RankItemData temp = new RankItemData();
                temp.rowInfo = msg.m_listRowInfo[i];
                temp.isSelected = false;
                rankItemDataList.Add(temp);
            }
            // Example: total 45 with 20 per page gives 2.25, which rounds up to 3 pages. A total
            // of 0 gives 0 pages.
            totalPages =
                Mathf.CeilToInt(((float)msg.m_nTotalCount) / perPageMaxCount); //得到总页数，向上取整
            // A rank of 0 is shown as "100+".
            myRank.text = msg.m_nMyRank == 0 ? "100+":msg.m_nMyRank.ToString();
            myValue.text = msg.m_nMyValue.ToString();
            for (int i = 0, len = rankItemDataList.Count; i < len; i++)
            {
                // Reads the first player of each row, so every row must carry at least one player
                // entry.
                if (CheckIsShowImageByRoleId(rankItemDataList[i].rowInfo.m_listPlayersInfo[0].m_Info
                        .m_nRoleID))
                {
                    rankItemDataList[i].isSelected = true;
                }
            }

            // nowDataCount bounds the index check in OnInitializeItem, so it has to be set before
            // ResetPanel.
            nowDataCount = rankItemDataList.Count;
            if (nowDataCount <= 0)
            {
                HideModel();
            }

            ResetPanel(true);
        }

        /// <summary>
        /// Binds a pooled dropdown cell (wrapIndex) to the music id at data position minIndex.
        /// Positions past the list count leave the cell as it was.
        /// </summary>
        private void OnDropMusicInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (nowDropMusicDataCount > minIndex)
            {
                listCellDropMusic[wrapIndex].InitInfo(listDropMusic[minIndex], this);
            }
        }

        /// <summary>
        /// Same binding scheme as the dropdown: the pooled cell at wrapIndex gets the row at data
        /// index minIndex, with a guard against indices past the current page's rows.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (nowDataCount > minIndex)
            {
                listRanks[wrapIndex].InitInfo(rankItemDataList[minIndex], this, true);
            }
        }

        /// <summary>
        /// 初始化下拉选项
        /// </summary>
        private void InitDropMusic()
        {
            //下拉选项列表item初始化
            if (!dropMusicContentHelper.WasInitPrefab)
            {
                // Cells are created only on the helper's first preparation, and their scripts are
                // collected for later binding and selection refresh.
                List<GameObject> list = dropMusicContentHelper.PrepareCell(cellDropMusic);
                for (int i = 0, len = list.Count; i < len; i++)
                {
                    var script = list[i].GetComponent<UI_Cell_DanceBall_RankMusic>();
                    listCellDropMusic.Add(script);
                }
            }

            listDropMusic.Add(0); //第一个选项的musicId为0，在初始化item的时候会根据具体情况设置名字为:综合得分
            // Music ids come from the first config row as a '|'-separated string. uint.Parse
            // throws on any empty or non-numeric piece, such as one left by a trailing separator.
            var idStrArray = Config_t_ball_constant.Singleton.Array[0].f_MusicID.Split('|');
            for (int i = 0, len = idStrArray.Length; i < len; i++)
            {
                uint id = uint.Parse(idStrArray[i]);
                listDropMusic.Add(id);
            }

            // The item count must be known before SetItemRange sizes the wrap list.
            nowDropMusicDataCount = listDropMusic.Count;
            dropMusicContentHelper.SetScrollBarValue(0); //重置滚动条
            dropMusicContentHelper.SetItemRange(nowDropMusicDataCount); //设置item数量
            dropMusicContentHelper.ResetPanelAndClildPos(); //重置列表高度和位置
        }

        /// <summary>
        /// 下拉菜单选中
        /// </summary>
        public void DropMusicSelect(uint musicId, string selectName)
        {
            selectMusicId = musicId;
            dropContent.text = selectName;
            dropPanel.SetActive(false);
            page = 0;
            GetCurrRankData(); //请求数据
        }

        /// <summary>
        /// 根据筛选id刷新下拉选项选中状态
        /// </summary>
        private void RefreshDropSelect()
        {
            // Each cell compares its own id against selectMusicId, so opening the dropdown marks
            // only the current filter.
            for (int i = 0, len = listCellDropMusic.Count; i < len; i++)
            {
                listCellDropMusic[i].SelectMusic(selectMusicId);
            }
        }

        /// <summary>
        /// 重置Item
        /// </summary>
        /// <param name="isResetPanel">是否重置大小，针对于上拉加载或下拉加载大小不重置</param>
        private void ResetPanel(bool isResetPanel)
        {
            // Creates pooled row cells the first time only; later calls just rebind data.
            if (!contentHelper.WasInitPrefab)
            {
                List<GameObject> list = contentHelper.PrepareCell(itemPrefab);
                for (int i = 0, len = list.Count; i < len; i++)
                {
                    var script = list[i].GetComponent<UI_Cell_DanceBall_Rank>();
                    listRanks.Add(script);
                }
            }

            contentHelper.SetScrollBarValue(0); //重置滚动条
            contentHelper.SetItemRange(nowDataCount); //设置item数量
            // true recomputes panel height and child positions for a fresh data set. false only
            // repositions children and keeps the panel size.
            if (isResetPanel)
            {
                contentHelper.ResetPanelAndClildPos(); //重置列表高度和位置
            }
            else
            {
                contentHelper.ResetChildPositions();
            }
        }

        /// <summary>
        /// 展示模型
        /// </summary>
        /// <param name="info"></param>
        public void ShowModel(CRankRowInfo info)
        {
            // A null row is ignored and leaves the current model in place.
            if (info != null)
            {
                HideModel();
                var temp = info.m_listPlayersInfo;
                // Selection is matched by the first player's role id, so exactly the rows sharing
                // that id become selected.
                for (int i = 0, len = rankItemDataList.Count; i < len; i++)
                {
                    rankItemDataList[i].isSelected =
                        rankItemDataList[i].rowInfo.m_listPlayersInfo[0].m_Info.m_nRoleID ==
                        info.m_listPlayersInfo[0].m_Info.m_nRoleID;
                }
                // One player shows a single character and two show a couple. For any other count
                // the old model is still cleared by HideModel and nothing new is shown.
                if (temp.Count == 1)
                {
                    modelCtrl.ShowCharacter(temp[0].m_ModelID, temp[0].m_ListEquip);
                }else if (temp.Count == 2)
                {
                    var male = temp[0];
                    var female = temp[1];
                    modelCtrl.DoubleAnimationCouple(male.m_ModelID,male.m_ListEquip,female.m_ModelID,female.m_ListEquip);
                }
                // Every pooled cell redraws its background so the highlight follows the new
                // isSelected flags.
                for (int i = 0, len = listRanks.Count; i < len; i++)
                {
                    listRanks[i].RefreshItemBG();
                }
            }
        }

        /// <summary>
        /// Clears both the single and the couple model, so switching between row types never leaves
        /// both on screen.
        /// </summary>
        private void HideModel()
        {
            modelCtrl.DestroyCharacter();
            modelCtrl.DestroyCoupleCharacter();
        }

        /// <summary>
        /// 检查是否需要展示
        /// </summary>
        private bool CheckIsShowImageByRoleId(uint roleId)
        {
            // Used while building rows to preselect the row whose first player matches
            // currShowRoleId.
            return currShowRoleId == roleId;
        }
    }
}
