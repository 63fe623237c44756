/*
 * Drives the master-group browsing window: it shows the player's own summary, asks the
 * ClientMaster singleton for the master-group list and draws the result in a pooled wrap-content
 * scroll list. Server replies arrive through ClientMaster events, which RegisterMessage subscribes
 * and RemoveMessage removes. List replies are copied into listMaster, sorted and filtered by the
 * values in dicFilter, and then pushed into the pooled cells. Filter options and the search mode
 * are chosen through popups whose option cells call back into SetFilter. Dragging the list near
 * its end sends another list request, while a search reply replaces the list with at most one
 * entry.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{

    /// <summary>
    /// 师门主界面
    /// </summary>
    public class UI_MasterWnd : UIWndBase
    {

        // ========== 顶部信息组件

        [SerializeField]
        private UITextureEx texEx;

        [SerializeField]
        private GameObject btnHelp;

        [Header("LeftTopAnchor")]
        [SerializeField]
        private GameObject btnClose;

        // ========== 左侧信息组件
        [Space(2f)]
        [Header("LeftAnchor")]
        [SerializeField]
        private UITextureCtrl roleTextureCtrl;

        /// <summary>
        /// Speech bubble holding the selected master's message; SelectRole shows it only when that
        /// message is non-empty.
        /// </summary>
        [SerializeField]
        private GameObject masterChat;

        [SerializeField]
        private UILabel masterChatLabel;

        [SerializeField]
        private GameObject masterName;

        /// <summary>
        /// Hidden whenever no master with a nonzero leader role ID is selected; SelectRole toggles
        /// it together with the model.
        /// </summary>
        [SerializeField]
        private UIGrid leftGrid;

        /// <summary>
        /// Opens a private chat with the leader of selectMaster, so a master must already be
        /// selected when it is clicked.
        /// </summary>
        [SerializeField]
        private GameObject btnChat;

        // ========== 师傅列表组件

        [Space(2f)]
        [Header("RightAnchor")]
        [SerializeField]
        private UIInput inputSearch;

        //搜索
        [SerializeField]
        private GameObject btnSearch;

        //筛选符号
        [SerializeField]
        private GameObject btnSearchType;

        /// <summary>
        /// Shows the current search mode; its text is swapped with labelFilterSearch each time the
        /// mode is toggled.
        /// </summary>
        [SerializeField]
        private UILabel labelSearch;

        //筛选
        [SerializeField]
        private GameObject filterSearch;

        [SerializeField]
        private GameObject btnFilterSearchClose;

        [SerializeField]
        private GameObject btnFilterSearch;

        /// <summary>
        /// Holds the mode not in use, shown in the popup as the option to switch to.
        /// </summary>
        [SerializeField]
        private UILabel labelFilterSearch;


        //刷新列表
        [SerializeField]
        private GameObject btnRefreshList;

        /// <summary>
        /// Shown after a search that failed or found nothing; every list reply hides it again.
        /// </summary>
        [SerializeField]
        private GameObject searchEmpty;


        //右侧列表
        [SerializeField]
        private HeadItem headMy;               //自己头像

        [SerializeField]
        private UILabel lblMyLevel;             //自己等级

        [SerializeField]
        private UILabel lblMyName;              //自己名字

        [SerializeField]
        private UILabel lblMyMaster;            //自己师门

        // 筛选
        [SerializeField]
        private GameObject filterSort;          //筛选师门等级

        [SerializeField]
        private UILabel filterSortLbl;

        [SerializeField]
        private GameObject filterSex;           //筛选师傅性别

        [SerializeField]
        private UILabel filterSexLbl;

        [SerializeField]
        private GameObject filterArea;          //筛选区域

        [SerializeField]
        private UILabel filterAreaLbl;

        /// <summary>
        /// Shared backdrop for the three option popups; OnClickFilterPanelClose hides it together
        /// with all three detail panels.
        /// </summary>
        [SerializeField]
        private GameObject filterPanel;

        // 筛选详细

        [SerializeField]
        private GameObject filterPrefab;

        [SerializeField]
        private GameObject sortDetail;

        [SerializeField]
        private UIGrid sortDetailGrid;

        [SerializeField]
        private GameObject sexDetail;

        [SerializeField]
        private UIGrid sexDetailGrid;

        [SerializeField]
        private GameObject areaDetail;

        [SerializeField]
        private UIGrid areaDetailGrid;

        [SerializeField]
        private GameObject filterPanelClose;

        //师傅列表
        [SerializeField]
        private UIScrollView scrollView;

        [SerializeField]
        private UIScrollBar scrollBar;

        /// <summary>
        /// Recycles a fixed pool of cells over listMaster and calls OnInitializeItem with a pool
        /// slot and a data index.
        /// </summary>
        [SerializeField]
        private UIWrapContentHelper contentHelper;

        [SerializeField]
        private GameObject cellPrefab;

        /// <summary>
        /// Rotation tweens for the arrow icons, played forward when a popup opens and in reverse
        /// when it closes.
        /// </summary>
        [SerializeField]
        private TweenRotation twRotFilterId;

        [SerializeField]
        private TweenRotation twRotFilterSort;

        [SerializeField]
        private TweenRotation twRotFilterSex;

        [SerializeField]
        private TweenRotation twRotFilterArea;

        // ========== 底部信息组件

        [Space(2f)]
        [Header("BottomAnchor")]
        [SerializeField]
        private GameObject btnMasterInfo;           //师门

        [SerializeField]
        private GameObject btnMasterReward;

        [SerializeField]
        private GameObject btnCreate;    //成为师门

        /// <summary>
        /// Entry count handed to the wrap helper; OnInitializeItem hides every cell whose data
        /// index is not below it.
        /// </summary>
        private int nowConfigCount = 0;

        /// <summary>
        /// Entry whose model and message are shown on the left; null until a list or search reply
        /// selects one.
        /// </summary>
        private MasterListInfo selectMaster;

        /// <summary>
        /// Pooled cell components kept in the order PrepareCell returned them, so a wrapIndex
        /// addresses one slot.
        /// </summary>
        private List<UI_Cell_Master> listCellMaster = new List<UI_Cell_Master>();

        /// <summary>
        /// Filtered and sorted copy of the server list that the cells display; a search reply
        /// replaces it with zero or one entry.
        /// </summary>
        private List<MasterListInfo> listMaster = new List<MasterListInfo>();

        /// <summary>
        /// Current filter values: Sort is 0 or 1, Sex is a Sex_Type as byte, and Area is an area ID
        /// with 0 for any. Sort and Sex are read without a key check, so the Init methods must add
        /// them before any list reply is processed. Area may be absent when there is no area
        /// config.
        /// </summary>
        private Dictionary<EMasterFilter, uint> dicFilter = new Dictionary<EMasterFilter, uint>();

        /// <summary>
        /// Only the first list reply after the window is created resets the scroll position.
        /// Nothing in this class sets the flag back, so later replies, including ones sent from a
        /// drag, update cells in place.
        /// </summary>
        private bool isFirstRefreshList = true;             //刷列表的type
        private bool isSearchID = true;                     //区分按ID搜索
        private bool isDrag = false;                        //区分判定请求列表
        /// <summary>
        /// Scroll view positions at the start and end of a drag, compared in SVDragFinished.
        /// </summary>
        private Vector3 originVec3 = Vector3.zero;
        private Vector3 newVec3 = Vector3.zero;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_master;
        }

        #region 事件注册

        /// <summary>
        /// Each handler added here has a matching removal in RemoveMessage; keeping both lists in
        /// step avoids leaving this window subscribed to the singleton.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();

            CSingleton<ClientMaster>.Singleton.ListRes += ListRes;
            CSingleton<ClientMaster>.Singleton.MasterSyncInfo += MasterSyncInfo;
            CSingleton<ClientMaster>.Singleton.MasterSearchRes += MasterSearchRes;           //搜索
            CSingleton<ClientMaster>.Singleton.MasterApplyRes += MasterApplyRes;             //申请响应
            CSingleton<ClientMaster>.Singleton.NotifyApplyInvalid += NotifyApplyInvalid;     //有师傅同意你的拜师
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            CSingleton<ClientMaster>.Singleton.ListRes -= ListRes;
            CSingleton<ClientMaster>.Singleton.MasterSyncInfo -= MasterSyncInfo;
            CSingleton<ClientMaster>.Singleton.MasterSearchRes -= MasterSearchRes;
            CSingleton<ClientMaster>.Singleton.MasterApplyRes -= MasterApplyRes;
            CSingleton<ClientMaster>.Singleton.NotifyApplyInvalid -= NotifyApplyInvalid;
        }

        #endregion

        #region 初始化代码

        /// <summary>
        /// Wires click handlers, the wrap helper callback and the drag callbacks once; state for
        /// each show is set in OnShowWnd.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // 按钮
            UIEventListener.Get(btnClose).onClick = OnClickClose;                                   //关闭界面
            UIEventListener.Get(btnChat).onClick = OnClickChat;                                     //私聊
            UIEventListener.Get(btnSearch).onClick = OnClickSearch;                                 //搜索

            UIEventListener.Get(filterSort).onClick = OnClickSort;                                  //筛选师门等级
            UIEventListener.Get(filterSex).onClick = OnClickSex;                                    //筛选师门性别
            UIEventListener.Get(filterArea).onClick = OnClickArea;

            UIEventListener.Get(filterPanelClose).onClick = OnClickFilterPanelClose;                //关闭detail

            UIEventListener.Get(btnMasterInfo).onClick = OnClickMasterInfo;                         //进入师门信息界面
            UIEventListener.Get(btnMasterReward).onClick = OnClickMasterReward;                     //进入师门奖励界面
            UIEventListener.Get(btnCreate).onClick = OnClickCreate;                                 //进入创建师门界面

            UIEventListener.Get(btnRefreshList).onClick = OnClickRefreshList;                       //刷新列表

            UIEventListener.Get(btnSearchType).onClick = OnClickSearchType;                         //搜索切换Id/Name

            UIEventListener.Get(btnFilterSearch).onClick = OnClickFilterSearch;

            UIEventListener.Get(btnFilterSearchClose).onClick = OnClickFilterSearchClose;

            // Set here so the data binding is in place before OnShowWnd first lays out the list.
            contentHelper.onInitItem = OnInitializeItem;

            // The start and end of a drag bracket the request check in SVDragFinished.
            scrollView.onDragFinished = SVDragFinished;
            scrollView.onDragStarted = SVDragStart;

            UIEventListener.Get(btnHelp).onClick = (GameObject go) => { UI_Help.Create(HelpType.Master); };

            // 调整边缘界限

            SafeArea.AddComponent(transform.Find("Panel_10/Anchor_TL"), ESafeArea.Left, IsAllOffset: false, offset: ESafeAreaOffset.All);          //顶部信息
            SafeArea.AddComponent(transform.Find("Panel_10/Anchor_L"), ESafeArea.Left, IsAllOffset: false, offset: ESafeAreaOffset.Half);           //左侧信息
            SafeArea.AddComponent(transform.Find("Panel_10/Anchor_R"), ESafeArea.Right, IsAllOffset: false, offset: ESafeAreaOffset.Half);          //右侧信息

        }

        //打开后的基本设置
        public override void OnShowWnd(UIWndData wndData)
        {
            // Runs on every show. The filter options are built only on the first show, because
            // dicFilter.Add would throw on a repeated key.
            base.OnShowWnd(wndData);

            // 固定Text先本地化

            filterSortLbl.text = Localization.Get("师门等级");
            filterSexLbl.text = Localization.Get("性别筛选");
            filterAreaLbl.text = Localization.Get("区域筛选");

            // 贴图

            texEx.SetMainTexture("Master/", "bg_master");

            //输入框文本
            inputSearch.defaultText = Localization.Get("搜索");

            //基本信息

            RoleInfoData roleData = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            // The own summary comes from local player data, not from the server list.
            headMy.InitInfo(roleData.RoleID, roleData.RoleSex, roleData.HeadFrame);
            lblMyLevel.text = string.Format("Lv.{0}", roleData.Level);
            lblMyName.text = roleData.RoleName;

            // A PromoteMaster of 0 selects the no-master-group text, and any other value selects
            // the graduated text.
            lblMyMaster.text = CSingleton<ClientMaster>.Singleton.PromoteMaster == 0 ? Localization.Get("暂无师门") : Localization.Get("已毕业");

            // The left side starts empty until a list or search reply selects an entry.
            masterChat.SetActive(false);
            searchEmpty.SetActive(false);

            leftGrid.gameObject.SetActive(false);

            // Sort is the key that InitFilterSort adds first, so its presence marks that all three
            // option grids already exist.
            if (!dicFilter.ContainsKey(EMasterFilter.Sort))
            {
                InitFilterSort();
                InitFilterSex();
                InitFilterPos();
            }
            // Closes the search-mode popup and puts the search back into ID mode, so every show
            // starts in the same state.
            OnClickFilterSearchClose(null);
            ResetLabelSearch();

            //初始化师傅列表
            OnRefreshWrapContent(true);

            //首次进入获取师门列表
            OnClickRefreshList(null);
        }


        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The model is destroyed on hide; SelectRole creates it again when a list reply
            // arrives after the next show.
            roleTextureCtrl.DestroyCharacter();
        }

        /// <summary>
        /// Fills pool slot wrapIndex with entry minIndex of listMaster and passes ClientMaster's
        /// ListApply along with it. With 3 entries and 6 slots, data indices 3 to 5 hide their
        /// cells.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (nowConfigCount > minIndex)
            {
                //如果nowConfigCount条目数小于minIndex的话，则不应该刷新
                listCellMaster[wrapIndex].Show(this, listMaster[minIndex], CSingleton<ClientMaster>.Singleton.ListApply);
            }
            else
            {
                listCellMaster[wrapIndex].Hide();
            }
        }

        #endregion


        /// <summary>
        /// 刷新列表
        /// </summary>
        /// <param name="listInfos"></param>
        private void ListRes(List<MasterListInfo> listInfos)
        {
            // Each list reply is filtered again from scratch with the current dicFilter. The first
            // reply resets the scroll position and later ones keep it.
            searchEmpty.SetActive(false);

            RefreshList(listInfos, isFirstRefreshList);
            isFirstRefreshList = false;
        }

        /// <summary>
        /// Redraws the visible cells in place without moving the scroll position, as MasterApplyRes
        /// does.
        /// </summary>
        private void NotifyApplyInvalid()
        {
            OnRefreshWrapContent(false);
        }

        /// <summary>
        /// Copies the reply so that sorting and filtering never change the caller's list. It then
        /// applies Sort, Sex and Area in that enum order and selects the first remaining entry. For
        /// example, levels 3, 5, 1 with Sort 0 become 5, 3, 1; a Sex value other than Both then
        /// keeps only leaders of that sex.
        /// </summary>
        private void RefreshList(List<MasterListInfo> listInfos, bool refresh)
        {
            listMaster = new List<MasterListInfo>(listInfos);



            //筛选listInfo
            for (EMasterFilter filter = EMasterFilter.Sort; filter <= EMasterFilter.Area; filter++)
            {
                EMasterFilter tempFilter = filter;

                switch (tempFilter)
                {
                    // List.Sort is not stable, so entries with equal levels may change order
                    // between refreshes.
                    case EMasterFilter.Sort:

                        //0按师门等级降序，1按师父等级降序
                        if (dicFilter[filter] == 0)
                            listMaster.Sort((MasterListInfo s1, MasterListInfo s2) => s2.m_nLevel.CompareTo(s1.m_nLevel));
                        else
                            listMaster.Sort((MasterListInfo s1, MasterListInfo s2) => s2.m_LeadPlayerBaseInfo.m_nLev.CompareTo(s1.m_LeadPlayerBaseInfo.m_nLev));

                        break;
                    // A value of Both leaves the list unfiltered.
                    case EMasterFilter.Sex:

                        //筛选性别
                        if (dicFilter[filter] != (byte)Sex_Type.Both)
                            listMaster = listMaster.FindAll((MasterListInfo s) =>
                            {
                                return s.m_LeadPlayerBaseInfo.m_nSex == dicFilter[filter];
                            });

                        break;
                    // Area needs the key check because InitFilterPos adds no Area entry when the
                    // area config is empty; a value of 0 means any area.
                    case EMasterFilter.Area:

                        //筛选区域
                        if (dicFilter.ContainsKey(filter) && dicFilter[filter] != 0)
                            listMaster = listMaster.FindAll((MasterListInfo s) =>
                            {
                                return s.m_nCity == dicFilter[filter];
                            });

                        break;
                    default:
                        break;
                }
            }

            // FirstOrDefault gives null on an empty result, which makes SelectRole clear the model
            // and the bubble.
            SelectRole(listMaster.FirstOrDefault());
            OnRefreshWrapContent(refresh);
        }


        /// <summary>
        /// Returns the search box to ID mode: the main label names ID, the popup offers name, the
        /// text is cleared and input switches to integer validation.
        /// </summary>
        private void ResetLabelSearch()
        {
            labelSearch.text = Localization.Get("师门ID");
            labelFilterSearch.text = Localization.Get("师门名字");
            isSearchID = true;
            inputSearch.value = "";
            RefreshSearchTypeInputType();
        }

        /// <summary>
        /// Calls ClearList before SendMasterList, unlike SVDragFinished, which only sends; the
        /// reply comes back through ListRes. OnShowWnd passes null for go.
        /// </summary>
        private void OnClickRefreshList(GameObject go)
        {
            ResetLabelSearch();

            CSingleton<ClientMaster>.Singleton.ClearList();
            CSingleton<ClientMaster>.Singleton.SendMasterList();
        }

        /// <summary>
        /// Opens the popup that offers the other search mode.
        /// </summary>
        private void OnClickSearchType(GameObject go)
        {
            filterSearch.SetActive(true);
            twRotFilterId.PlayForward();
        }

        /// <summary>
        /// Swaps the two labels and flips isSearchID, so the popup always offers the mode not in
        /// use. From ID mode, one click puts name on the main label and ID in the popup.
        /// </summary>
        private void OnClickFilterSearch(GameObject go)
        {
            string tempLabel = labelSearch.text;
            labelSearch.text = labelFilterSearch.text;
            labelFilterSearch.text = tempLabel;

            isSearchID = !isSearchID;

            RefreshSearchTypeInputType();
            OnClickFilterSearchClose(null);
        }

        /// <summary>
        /// ID mode accepts digits only and brings up a numeric pad; name mode allows any text.
        /// </summary>
        private void RefreshSearchTypeInputType()
        {
            inputSearch.validation = isSearchID ? UIInput.Validation.Integer : UIInput.Validation.None;
            inputSearch.keyboardType = isSearchID ? UIInput.KeyboardType.PhonePad : UIInput.KeyboardType.Default;
        }

        private void OnClickFilterSearchClose(GameObject go)
        {
            filterSearch.SetActive(false);
            twRotFilterId.PlayReverse();
        }


        /// <summary>
        /// Shows an entry on the left. The model is destroyed only when the leader's role ID
        /// differs from the current selection. An entry whose leader role ID is 0 is still stored,
        /// but it shows no model, bubble or grid.
        /// </summary>
        public void SelectRole(MasterListInfo masterInfo)
        {
            if (masterInfo != null)
            {
                BasePlayerInfo player = masterInfo.m_LeadPlayerBaseInfo;
                bool isActive = player.m_nRoleID != 0;

                if (selectMaster == null || player.m_nRoleID != selectMaster.m_LeadPlayerBaseInfo.m_nRoleID)
                {
                    selectMaster = masterInfo;
                    roleTextureCtrl.DestroyCharacter();
                }

                if (isActive)
                {
                    // 外观
                    roleTextureCtrl.ShowCharacter(masterInfo.m_nModelID, masterInfo.m_mapClothes, null, null);
                    masterChatLabel.text = masterInfo.m_nContent;
                }

                // The bubble needs both a real leader and a non-empty message.
                masterChat.SetActive(isActive && !string.IsNullOrEmpty(masterInfo.m_nContent));
                leftGrid.gameObject.SetActive(isActive);
            }
            else
            {
                // Null clears the left side but keeps the previous selectMaster.
                roleTextureCtrl.DestroyCharacter();
                masterChat.SetActive(false);
                leftGrid.gameObject.SetActive(false);
            }
        }

        #region SV 师门列表 - 相关事件



        /// <summary>
        /// 刷新师傅列表
        /// </summary>
        /// <param name="refresh"></param>
        private void OnRefreshWrapContent(bool refresh)
        {
            // Cells are created once per window, and their components are cached in pool order for
            // OnInitializeItem.
            if (!contentHelper.WasInitPrefab)
            {
                List<GameObject> gos = contentHelper.PrepareCell(cellPrefab);
                for (int i = 0, count = gos.Count; i < count; i++)
                {
                    UI_Cell_Master cellMaster = gos[i].GetComponent<UI_Cell_Master>();
                    listCellMaster.Add(cellMaster);
                }
            }

            // The count is updated before SetItemRange, since the cells drawn from here on compare
            // their data index against it.
            nowConfigCount = listMaster.Count;

            contentHelper.SetItemRange(nowConfigCount);

            // True resets panel and cell positions to the start, for a new list or a filter
            // change. False redraws the current items in place, for apply replies and later list
            // replies.
            if (refresh)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.UpdateAllItem();
            }
        }

        #endregion

        #region 按钮点击

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="go"></param>
        private void OnClickClose(GameObject go)
        {
            Close();
        }

        public void AddFriend(uint roleID, Sex_Type sex, string nickname)
        {
            CSingleton<ClientFriend>.Singleton.FriendApply(roleID, sex, nickname);
        }

        /// <summary>
        /// Opens the chat window for the selected master's leader unless that player is on the
        /// blacklist; selectMaster must not be null here.
        /// </summary>
        private void OnClickChat(GameObject go)
        {
            var player = selectMaster.m_LeadPlayerBaseInfo;

            if (IsBlackFriend(player.m_nRoleID))
                return;

            // The VIP level is narrowed to ushort and the sex is cast to Sex_Type to fit
            // ChatParam.
            var param = new ChatParam(player.m_nRoleID, player.m_strName, (ushort)player.m_nVipLev, player.m_bHideVIP, (Sex_Type)player.m_nSex, false);

            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false, param);
        }

        /// <summary>
        /// Checks the input for the current mode and sends one search request; the reply comes back
        /// through MasterSearchRes.
        /// </summary>
        private void OnClickSearch(GameObject go)
        {
            EMasterSearchType searchType = isSearchID ? EMasterSearchType.EMasterSearchType_ID : EMasterSearchType.EMasterSearchType_Name;
            uint roleId = 0;
            string name = inputSearch.value.Trim();

            if (isSearchID)
            {
                // A failed parse leaves roleId at 0, so an empty box or text that is not a valid
                // uint, such as a number above uint.MaxValue, gets the same tip as an ID of 0.
                uint.TryParse(inputSearch.value, out roleId);
                if (roleId <= 0)
                {
                    //incorrectTips
                    UIMessageMgr.ShowMessageTips(Localization.Get("师门ID不能为空"));
                    return;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(name))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("师门名字不能为空"));
                    return;
                }
            }
            
            // In name mode roleId stays 0 and the trimmed text carries the query.
            CSingleton<ClientMaster>.Singleton.SendMasterSearch(searchType, roleId, inputSearch.value.Trim());
        }

        /// <summary>
        /// A msgCode of 0 with a nonzero leader role ID is a hit, and the list becomes that single
        /// entry. Any other reply empties the list and shows searchEmpty. In that case only the
        /// bubble is hidden, and the model and grid of the previous selection stay as they were.
        /// </summary>
        private void MasterSearchRes(uint msgCode, MasterListInfo masterListInfo)
        {
            bool isHaveData = masterListInfo.m_LeadPlayerBaseInfo.m_nRoleID != 0;
            searchEmpty.SetActive(msgCode != 0 || !isHaveData);

            listMaster.Clear();

            if (msgCode == 0 && isHaveData)
            {
                listMaster.Add(masterListInfo);
                SelectRole(masterListInfo);
            }
            else
            {
                masterChat.SetActive(false);
            }

            // Resets to the top because the list was replaced.
            OnRefreshWrapContent(true);
        }

        /// <summary>
        /// Each filter button opens the shared panel with its own option list and turns its arrow.
        /// </summary>
        private void OnClickSort(GameObject go)
        {
            filterPanel.SetActive(true);
            sortDetail.SetActive(true);
            twRotFilterSort.PlayForward();
        }

        private void OnClickSex(GameObject go)
        {
            filterPanel.SetActive(true);
            sexDetail.SetActive(true);
            twRotFilterSex.PlayForward();
        }

        private void OnClickArea(GameObject go)
        {
            filterPanel.SetActive(true);
            areaDetail.SetActive(true);
            twRotFilterArea.PlayForward();
        }

        /// <summary>
        /// Closes all three option lists at once, whichever one was open.
        /// </summary>
        private void OnClickFilterPanelClose(GameObject go)
        {
            filterPanel.SetActive(false);
            sortDetail.SetActive(false);
            sexDetail.SetActive(false);
            areaDetail.SetActive(false);
            twRotFilterSort.PlayReverse();
            twRotFilterSex.PlayReverse();
            twRotFilterArea.PlayReverse();
        }
        #endregion

        #region Help

        /// <summary>
        /// Shows a tip and returns true when the role is on the blacklist, so callers can simply
        /// return.
        /// </summary>
        private bool IsBlackFriend(uint roleId)
        {
            if (CSingleton<ClientFriend>.Singleton.IsInBlackList(roleId))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                return true;
            }
            return false;
        }

        #endregion

        #region 师门信息

        private void OnClickMasterInfo(GameObject go)
        {
            UI_MasterSimpleInfoWnd.CreateUI();
        }

        private void OnClickMasterReward(GameObject go)
        {
            UI_MasterRewardWnd.CreateUI();
        }
        #endregion

        #region 创建师门

        private void OnClickCreate(GameObject go)
        {
            UI_MasterCreateWnd.CreateUI();
        }

        #endregion

        #region 筛选条件

        /// <summary>
        /// Builds two options, value 0 sorting by master-group level and value 1 by leader level,
        /// and starts with 0. The trailing true marks the last option of the grid, as the area loop
        /// does with i == count - 1.
        /// </summary>
        private void InitFilterSort()
        {
            Transform gridTrans = sortDetailGrid.transform;

            //等级高-低
            GameObject goSortHight = GameObject.Instantiate(filterPrefab, gridTrans);
            GameObject goSortLow = GameObject.Instantiate(filterPrefab, gridTrans);

            goSortHight.GetComponent<UI_Cell_Master_Filter>().Show(EMasterFilter.Sort, 0, Localization.Get("师门等级"), this);
            goSortLow.GetComponent<UI_Cell_Master_Filter>().Show(EMasterFilter.Sort, 1, Localization.Get("师父等级"), this, true);

            dicFilter.Add(EMasterFilter.Sort, 0);
            sortDetailGrid.Reposition();

        }

        /// <summary>
        /// Creates one option per Sex_Type from Boy to Both in enum order. Both comes last, so it
        /// gets the last-option flag, and it is the default, meaning no filter.
        /// </summary>
        private void InitFilterSex()
        {
            Transform gridTrans = sexDetailGrid.transform;

            for (Sex_Type sex = Sex_Type.Boy; sex <= Sex_Type.Both; sex++)
            {
                GameObject goSex = GameObject.Instantiate(filterPrefab, gridTrans);

                switch (sex)
                {
                    case Sex_Type.Boy:
                        goSex.GetComponent<UI_Cell_Master_Filter>().Show(EMasterFilter.Sex, (byte)sex, Localization.Get("男"), this);
                        break;
                    case Sex_Type.Girl:
                        goSex.GetComponent<UI_Cell_Master_Filter>().Show(EMasterFilter.Sex, (byte)sex, Localization.Get("女"), this);
                        break;
                    case Sex_Type.Both:
                        goSex.GetComponent<UI_Cell_Master_Filter>().Show(EMasterFilter.Sex, (byte)sex, Localization.Get("不限"), this, true);
                        break;
                }
            }

            dicFilter.Add(EMasterFilter.Sex, (byte)Sex_Type.Both);
            sexDetailGrid.Reposition();
        }

        /// <summary>
        /// When the area config has no rows, it hides the area button and adds no Area key.
        /// Otherwise it builds one option per row with that row's area ID as the value and starts
        /// at 0, meaning any area.
        /// </summary>
        private void InitFilterPos()
        {
            int length = Config_t_area.Singleton.Array.Length;

            filterArea.SetActive(length > 0);

            if (length <= 0)
                return;

            Transform gridTrans = areaDetailGrid.transform;
            UIScrollView detailSV = gridTrans.parent.gameObject.GetComponent<UIScrollView>();
            //筛选区域

            for (int i = 0, count = Config_t_area.Singleton.Array.Length; i < count; i++)
            {
                var item = Config_t_area.Singleton.Array[i];

                GameObject goArea = GameObject.Instantiate(filterPrefab, gridTrans);
                UI_Cell_Master_Filter uiCell = goArea.GetComponent<UI_Cell_Master_Filter>();
                // Points each option's drag handler at the scroll view on the grid's parent, so
                // dragging an option scrolls the area list.
                UIDragScrollView uIDragScrollView = goArea.GetComponent<UIDragScrollView>();
                uIDragScrollView.scrollView = detailSV;
                uiCell.Show(EMasterFilter.Area, item.f_AreaId, item.f_AreaName, this, i == count - 1);
            }

            dicFilter.Add(EMasterFilter.Area, 0);
            areaDetailGrid.Reposition();
        }

        /// <summary>
        /// Stores the chosen value, shows its text on the matching button, filters ClientMaster's
        /// list again from the top and closes the panel.
        /// </summary>
        public void SetFilter(EMasterFilter filter, uint value, string filterName)
        {
            dicFilter[filter] = value;
            switch (filter)
            {
                case EMasterFilter.Sort:
                    filterSortLbl.text = filterName;
                    break;
                case EMasterFilter.Sex:
                    filterSexLbl.text = filterName;
                    break;
                case EMasterFilter.Area:
                    filterAreaLbl.text = filterName;
                    break;
            }
            // Filters are applied to ClientMaster's MasterListInfos rather than to listMaster, so
            // narrowing a filter and then widening it brings entries back.
            RefreshList(CSingleton<ClientMaster>.Singleton.MasterListInfos, true);
            OnClickFilterPanelClose(null);
        }

        #endregion

        /// <summary>
        /// A sync with a nonzero group ID switches to the master info window and closes this one;
        /// an ID of 0 is ignored.
        /// </summary>
        private void MasterSyncInfo(MasterInfo masterInfo)
        {
            if (masterInfo.m_nID != 0)
            {
                UI_MasterInfoWnd.CreateUI(UIFlag.none);
                Close();
            }
        }

        /// <summary>
        /// Redraws the cells in place, so the cells are updated without losing the scroll position.
        /// </summary>
        private void MasterApplyRes()
        {
            OnRefreshWrapContent(false);
        }

        /// <summary>
        /// Records where the drag began; isDrag makes SVDragFinished ignore a finish that has no
        /// matching start.
        /// </summary>
        private void SVDragStart()
        {
            originVec3 = scrollView.transform.localPosition;
            isDrag = true;
        }
        private void SVDragFinished()
        {
            if (!isDrag)
                return;

            isDrag = false;
            newVec3 = scrollView.transform.localPosition;

            // Sends SendMasterList again, without ClearList, when the bar reads 0.8 or more and
            // the panel's y dropped by less than 0.2 during the drag. For example, a start y of
            // 100 and an end y of 240 give 100 - 240 = -140, which is below 0.2, so the request is
            // sent if the bar is far enough along.
            if (scrollBar.value >= 0.8f && originVec3.y - newVec3.y < 0.2f)
            {
                CSingleton<ClientMaster>.Singleton.SendMasterList();
            }
        }
    }
}
