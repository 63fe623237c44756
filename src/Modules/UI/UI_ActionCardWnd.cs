/*
 * Shows a tabbed, scrollable list of action cards for the local player or another room member, and
 * sends a use request when a card is chosen. OnShowWnd reads the target role ID and sets tab
 * visibility from room type, hot-spring state, the flight switch and party ownership, then selects
 * the Action tab. OnReadShow, each tab change and each search call RefreshItemList, which rebuilds
 * and sorts currActCardCfgList and has the wrap content re-initialise its rows through
 * UpdateContentItems. Each row controller receives the role ID and this window. The static
 * JudgeUseCard checks sitting, swimming, vehicle, avatar and lovers-outfit states before it sends
 * an animation-card request, changes the outfit or starts the spirit-mount skill. Closing plays
 * the slide-out tween and hides the window 0.4 seconds later.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Modules.UI;
using Room;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ActionCardWnd : UIWndBase
    {
        /// <summary>
        /// 关闭页面按钮
        /// </summary>
        [SerializeField]
        private GameObject closeUIBtn = null;
        /// <summary>
        /// 搭配页面运动的功能
        /// </summary>
        [SerializeField]
        private BackAndForthWindow tweenPos = null;
        /// <summary>
        /// 内容列表
        /// </summary>
        [SerializeField]
        private ActionCardItemCtrl[] actionCardCtrlArray = null;
        /// <summary>
        /// 所有子项父物体.
        /// </summary>
        [SerializeField]
        private UIWrapContent wrapContent;
        /// <summary>
        /// 标签管理的脚本（两两隔开）
        /// </summary>
        [SerializeField]
        private UI_TagManager tagManager = null;
        /// <summary>
        /// 系统开启后解除屏蔽
        /// </summary>
        [SerializeField]
        private GameObject tagFlyGo = null;
        /// <summary>
        /// 系统开启后解除屏蔽
        /// </summary>
        [SerializeField]
        private GameObject tagSpriteMountGo = null;
        /// <summary>
        /// 系统开启后解除屏蔽
        /// </summary>
        [SerializeField]
        private GameObject tagMountGo = null;
        [SerializeField]
        private GameObject tagLoversAnimGo = null;
        [SerializeField]
        private GameObject tagExclusiveMountGo = null;
        /// <summary>
        /// tag管理
        /// </summary>
        [SerializeField]
        private UIGrid gridTag = null;
        [SerializeField]
        private GameObject m_btnSearch;      //搜索按钮
        [SerializeField]
        private GameObject btnSearchClear;  //清楚搜索内容
        [SerializeField]
        private UIInput m_InputContent;    //搜索输入框
        [SerializeField]
        private UIScrollView m_VehicleScrollView;   //滚动
        /// <summary>
        /// Tab currently listed. It also decides whether search is visible and whether
        /// SortActionCard orders rows.
        /// </summary>
        private ClientData.eActionCardType currCardType;
        //座驾使用方式  1单人使用，2双人使用
        private ClientData.eSingleDouble currSingleDoubleType;
        private bool isClickSelf;//判断玩家查看的是本人还是别人,本人true
        /// <summary>
        /// When true, RefreshItemList lists HotSpring cards for every tab except ExclusiveMount.
        /// </summary>
        private bool isInHotSpring;//改成：玩家是否在温泉房
        //当前打开界面的玩家ID
        private uint currRoleId;
        /// <summary>
        /// Rows behind the wrap content; the wrap content's realIndex indexes straight into this
        /// list.
        /// </summary>
        private List<Item_t_animation_card> currActCardCfgList = null;
        //内容列表所在的面板
        private UIPanel panel;
        //当前穿戴情侣装对应的配置索引
        private uint loversClothsConfigIndex;
        /// <summary>
        /// Pairs a target role ID with a card config.
        /// </summary>
        public class QuickUseACardExtend
        {  public uint roleID;
            public Item_t_animation_card cardConfig;
        };
        /// <summary>
        /// Length passed to CommonFunc.GetStringByLength when a search is submitted.
        /// </summary>
        private int m_SearchMaxLength = 12; //字符长度最大值
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_actioncard;
          
        }

        /// <summary>
        /// Wires the close button, search button, input submit, clear button and tab handler once,
        /// on awake; OnChangeTag receives the chosen tab index.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeUIBtn).onClick = ClickCloseUIBtn;
            UIEventListener.Get(m_btnSearch).onClick = OnClickSearch; //点击搜索
            tagManager.onChooseHandle += OnChangeTag;

            EventDelegate.Set(m_InputContent.onSubmit, OnSearchSubmit);
            UIEventListener.Get(btnSearchClear).onClick = OnClickSearchClear;

        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Without ExData, currRoleId keeps the value from the previous showing, which is 0
            // before the first one.
            if (wndData != null && wndData.ExData != null)
            {
                // The unboxing cast needs ExData to be a boxed uint; any other type throws
                // InvalidCastException.
                currRoleId = (uint)wndData.ExData;
            }

            isClickSelf = currRoleId == ClientPlayer.Singleton.RoleInfo.RoleID;
            var isDanceBall = ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceBall;

            // For a hot-spring member in a dance-group room, the fly, sprite-mount, mount and
            // lovers tabs are hidden. The exclusive-mount tab is decided separately below.
            if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceGroupRoom
                && ClientRoom.Singleton.CurrRoomInfo.meInfo != null
                && ClientRoom.Singleton.CurrRoomInfo.meInfo.IsInHotSpring == true)
            {
                tagFlyGo.SetActive(false);
                tagSpriteMountGo.SetActive(false);
                tagMountGo.SetActive(false);
                tagLoversAnimGo.SetActive(false);
                isInHotSpring = true;

            }
            else
            {
                // Sprite-mount and lovers tabs appear only when viewing another player outside a
                // dance ball. Example: viewing yourself in a dance ball hides both, and also hides
                // fly and mount unless the room allows flight.
                tagSpriteMountGo.SetActive(!isClickSelf && !isDanceBall);
                tagLoversAnimGo.SetActive(!isClickSelf && !isDanceBall);
                if (ClientRoom.Singleton.IsCanFlightInRoom)
                {
                    tagFlyGo.SetActive(true);
                }
                else
                {
                    tagFlyGo.SetActive(isClickSelf && !isDanceBall);
                }
                tagMountGo.SetActive(!isDanceBall);
            }
            // A closed flight switch hides the fly tab whichever branch ran above.
            if (!CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Flight))
            {
                tagFlyGo.SetActive(false);
            }
            // The exclusive-mount tab shows only for the party owner in a birthday or wedding
            // room.
            if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.Birthday ||
                ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.WeddingDay)
            {
                if (ClientParty.Singleton.IsPartyOwner)
                {
                    tagExclusiveMountGo.SetActive(true);
                }
                else
                {
                    tagExclusiveMountGo.SetActive(false);
                }
            }
            else
            {
                tagExclusiveMountGo.SetActive(false);
            }
            // Repositions the tab grid after the visibility changes so that hidden tabs leave no
            // gaps.
            gridTag.Reposition();


            // Viewing yourself lists single-use cards; viewing another player lists double-use
            // cards. This value is passed to every config lookup.
            currSingleDoubleType = isClickSelf ? eSingleDouble.Single : eSingleDouble.Double;
            //打开上滑界面
            if (null != tweenPos)
            {
                tweenPos.Show();
            }

            //打开默认刷新动作道具
            currCardType = eActionCardType.Action;
            // The tab index and the enum value are the same number here and in OnChangeTag, so tab
            // order must follow eActionCardType.
            tagManager.SetSelectedIndex((int)currCardType);

            //wrapContent重置 防止多次打开界面时候出现内容丢失或者偏移废弃的问题
            var grid = wrapContent.GetComponent<UIGrid>();
            if (grid != null)
            {
                grid.Reposition();
            }
            // Action is not Mount, so search is hidden each time the window opens.
            isShowSearch(currCardType == eActionCardType.Mount);  //判断是否显示搜索
            m_InputContent.defaultText = Localization.Get("点击搜索");
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            // The list is first built here, not in OnShowWnd.
            RefreshItemList();
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Clears row icons so a later showing does not start with old images.
            ClearItemIcon();
        }

        /// <summary>
        /// 点击关闭按钮
        /// </summary>
        private void ClickCloseUIBtn(GameObject go)
        {
            HidePanel();
        }
        /// <summary>
        /// 收到主动隐藏的接口
        /// </summary>
        public void HidePanel()
        {
            if (null != tweenPos)
            {
                tweenPos.Hide();
            }
            // The window is hidden 0.4 seconds after the tween starts. The call is string-based,
            // so renaming HideGameObj breaks it without a compile error.
            Invoke("HideGameObj", 0.4f);
        }
        /// <summary>
        /// 隐藏gameobj
        /// </summary>
        private void HideGameObj()
        {
            UIManager.HideUIWnd(UIID);
        }
        /// <summary>
        /// 改变标签事件
        /// </summary>
        private void OnChangeTag(int index)
        {

            // The Baby tab index is redirected to ExclusiveMount, so a Baby list is never built.
            currCardType = (eActionCardType)index;

            if (currCardType == eActionCardType.Baby)
            {
                currCardType = eActionCardType.ExclusiveMount;//排查婴儿标签
            }

            RefreshItemList();
            // Search is offered only on the Mount tab. isShowSearch writes the placeholder text
            // into the input value.
            isShowSearch(currCardType == eActionCardType.Mount);  //判断是否显示搜索

        }
        private void RefreshItemList(string searchWord = "")
        {
            if (null == currActCardCfgList)
            {
                currActCardCfgList = new List<Item_t_animation_card>();
            }

            // The panel is looked up on every refresh, and the scroll view is snapped back to its
            // start before the list changes.
            panel = wrapContent.gameObject.GetComponentInParent<UIPanel>();
            ResetScView(panel);

            currActCardCfgList.Clear();
            // The exclusive-mount list is taken whole from ActionCardData, keyed on whether the
            // room is a birthday room. The search word, show flag and owned count are not applied,
            // and this assignment replaces the list that was just cleared.
            if (currCardType == eActionCardType.ExclusiveMount)
            {
                currActCardCfgList = ActionCardData.GetActionCardListByExclusiveMount(ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.Birthday, currSingleDoubleType);
            }
            else
            {
                var cardType = currCardType;

                // Hot-spring state overrides the tab, and the Couple tab is served from LoversAnim
                // configs.
                if (isInHotSpring == true)
                {
                    cardType = eActionCardType.HotSpring;
                }
                else if (currCardType == eActionCardType.Couple)
                {
                    cardType = eActionCardType.LoversAnim;
                }


                var actCardCfgList = ActionCardData.GetActionCardListByType(cardType, currSingleDoubleType);

                // Finds the first equipped cloth with a nonzero lovers index, then keeps only the
                // shown card whose f_id equals that config's f_CardID. With no lovers cloth
                // equipped the index stays 0, and rows are added only if a config exists for index
                // 0. The search word is not applied in this branch.
                if (cardType == eActionCardType.LoversAnim)
                {
                    var currentEquipedClothIDs = ClientClothGroups.Singleton.GetCurrentEquipedClothByID();

                    loversClothsConfigIndex = 0;
                    for (int i = 0; i < currentEquipedClothIDs.Count; i++)
                    {
                        loversClothsConfigIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(currentEquipedClothIDs[i]);
                        if (loversClothsConfigIndex != 0)
                        {
                            break;
                        }
                    }

                    var intimacyConfig = Config_t_lovers_intimacy.Singleton.GetConfig(loversClothsConfigIndex);

                    if (intimacyConfig != null)
                    {
                        for (int i = 0; i < actCardCfgList.Count; i++)
                        {
                            if (actCardCfgList[i].f_Show != 0 && intimacyConfig.f_CardID == actCardCfgList[i].f_id)
                            {
                                currActCardCfgList.Add(actCardCfgList[i]);
                            }
                        }
                    }

                }
                else
                {
                    for (int i = 0; i < actCardCfgList.Count; i++)
                    {
                        // string.Contains is an ordinal, case-sensitive match; an empty word keeps
                        // every card.
                        if (string.IsNullOrEmpty(searchWord) || actCardCfgList[i].f_name.Contains(searchWord))
                        {
                            // A card is kept if its show flag is set or the player owns at least
                            // one of its item. Example: f_Show 0 with 2 owned is kept, while
                            // f_Show 0 with none owned is dropped.
                            if (actCardCfgList[i].f_Show != 0 || ClientItem.Singleton.GetItemAllCount(actCardCfgList[i].f_item) != 0)
                            {
                                // Cards with f_anim_type 3 are left out in dance-ball rooms.
                                if (!(ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceBall && actCardCfgList[i].f_anim_type == 3))
                                {
                                    currActCardCfgList.Add(actCardCfgList[i]);
                                }
                            }
                        }
                    }
                }
            }

            // Hides all rows and clears icons before re-initialising, so rows beyond the new count
            // do not keep old data.
            NGUITools.SetActiveChildren(wrapContent.gameObject, false);
            ClearItemIcon();
            if (null != currActCardCfgList)
            {
                currActCardCfgList.Sort(SortActionCard);

                wrapContent.minIndex = 0;
                // An empty list gives maxIndex -1.
                wrapContent.maxIndex = currActCardCfgList.Count - 1;
                // The row handler is assigned only once and then reused on later refreshes.
                if (wrapContent.onInitializeItem == null)
                {
                    wrapContent.onInitializeItem = UpdateContentItems;
                }
                wrapContent.UpdateAllItem();
            }
            var grid = wrapContent.GetComponent<UIGrid>();
            if (grid != null)
            {
                grid.Reposition();
            }

        }

        //按照装备类型排序 多套摩托艇优先使用的
        private int isEquipVehicle(Item_t_animation_card a, Item_t_animation_card b)
        {
            // Returns -1 if any bag copy of a's item is equipped, otherwise 1 if any copy of b's
            // is equipped, otherwise 0. When both are equipped, a comes first.
            var item1 = ClientItemData.CreateItem(a.f_item);
            List<ClientItemData> list1 = new List<ClientItemData>();
            CSingleton<ClientItem>.Singleton.GetSameItemIDInBag(item1.ItemID, ref list1);

            var item2 = ClientItemData.CreateItem(b.f_item);
            List<ClientItemData> list2 = new List<ClientItemData>();
            CSingleton<ClientItem>.Singleton.GetSameItemIDInBag(item2.ItemID, ref list2);
            var count = list1.Count;
            var count1 = list2.Count;
            if (count > 0 || count1 > 0)
            {
                for (int i = 0, max = list1.Count; i < max; i++)
                {
                    if (list1[i].IsEquiped)
                    {
                        return -1;
                    }
                }
                for (int i = 0, max = list2.Count; i < max; i++)
                {
                    if (list2[i].IsEquiped)
                    {
                        return 1;
                    }
                }

            }
            return 0;
        }
        //搜索
        private void OnSearchSubmit()
        {
            // Trims the input to m_SearchMaxLength, shows the clear button only if text remains,
            // then runs the same search as the button.
            m_InputContent.value = CommonFunc.GetStringByLength(m_InputContent.value, m_SearchMaxLength);
            btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputContent.value));
            OnClickSearch(null);
        }

        //搜索
        private void OnClickSearch(GameObject go)
        {
            // Filters the current tab by the input text, which may still be the placeholder that
            // isShowSearch wrote.
            RefreshItemList(m_InputContent.value);
            btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputContent.value));
        }
        //显示搜索框
        private void isShowSearch(bool isShow)
        {
            // The clear button's visibility is not changed here.
            if (isShow)
            {
                m_InputContent.value = Localization.Get("点击搜索");
            }
            m_btnSearch.SetActive(isShow);
            m_InputContent.gameObject.SetActive(isShow);
        }

        //清除搜索
        private void OnClickSearchClear(GameObject go)
        {
            // Empties the input and rebuilds the full list for the current tab.
            m_InputContent.value = "";
            btnSearchClear.SetActive(false);
            RefreshItemList();
        }

        /// <summary>
        /// On other tabs, equipped items come first, then items with a higher owned count, then
        /// items by ascending IsNotForSale. An item missing from the mall returns 1 whenever a
        /// lacks goods data. Example: a owns 2 and b owns 0, so 0.CompareTo(2) is -1 and a sorts
        /// first. On the SpriteMount and ExclusiveMount tabs every pair compares equal.
        /// </summary>
        private int SortActionCard(Item_t_animation_card a, Item_t_animation_card b)
        {
            if (currCardType != eActionCardType.SpriteMount && currCardType != eActionCardType.ExclusiveMount)//摩托和灵骑不需要排序，按配表顺序
            {
                var c = isEquipVehicle(a, b);
                if (c != 0)
                    return c;

                var r = CSingleton<ClientItem>.Singleton.GetItemAllCount(b.f_item)
                  .CompareTo(CSingleton<ClientItem>.Singleton.GetItemAllCount(a.f_item));
                if (r == 0)
                {
                    ClientGoodsData goodsItem1 = CSingleton<ClientMall>.Singleton.GetGoodsByID(a.f_item);
                    ClientGoodsData goodsItem2 = CSingleton<ClientMall>.Singleton.GetGoodsByID(b.f_item);
                    if (goodsItem1 == null) return 1;
                    if (goodsItem2 == null) return -1;
                    r = goodsItem1.IsNotForSale.CompareTo(goodsItem2.IsNotForSale);//出售状态
                }
                return r;
            }
            return 0;
        }

        //加载界面
        private void UpdateContentItems(GameObject go, int index, int realIndex)
        {
            // The bounds check skips any realIndex outside currActCardCfgList, including negative
            // ones.
            var itemCtrl = go.GetComponent<ActionCardItemCtrl>();

            if (null != itemCtrl && null != currActCardCfgList && currActCardCfgList.Count - 1 >= realIndex && realIndex >= 0)
            {

                itemCtrl.InitUI(currActCardCfgList[realIndex], currRoleId, isClickSelf, this);
            }
        }

        //清楚图标
        private void ClearItemIcon()
        {
            // Calls Clear on the ActionCardItemCtrl components that GetComponentsInChildren
            // returns under the wrap content. This local array hides the serialized field with the
            // same name.
            var actionCardCtrlArray = wrapContent.GetComponentsInChildren<ActionCardItemCtrl>();
            if (actionCardCtrlArray != null)
            {
                for (int i = 0; i < actionCardCtrlArray.Length; i++)
                {
                    actionCardCtrlArray[i].Clear();
                }
            }
        }

        private void ResetScView(UIPanel panel)
        {
            // NGUI scrolling moves the panel and shifts its clip offset together, so both are
            // zeroed to return the list to its start position.
            panel.transform.localPosition = Vector3.zero;
            panel.clipOffset = Vector2.zero;
        }

        //判断是否使用动作
        public static void JudgeUseCard(uint roleID, Item_t_animation_card actionCardConfig)
        {
            // Checks run in a fixed order, and the first failure shows a message and stops.
            // Sitting by either side is checked first, then lovers-outfit and swimming checks for
            // another player, and then the item and state checks. f_type 4 skips the item path and
            // goes to the spirit-mount branch.
            bool isSelfOperate = roleID == ClientPlayer.Singleton.RoleInfo.RoleID;

            // meInfo is dereferenced without a null check here.
            if (ClientRoom.Singleton.CurrRoomInfo.meInfo.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前的状态无法执行此操作，请先切换至站立状态再试。"));
                return;
            }
            var roomPlayerData = ClientRoom.Singleton.CurrRoomInfo.GetPlayerById(roleID);
            if (roomPlayerData != null && roomPlayerData.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您邀请动作的对象正处于动作状态中，无法执行动作。"));
                return;
            }

            //情侣装合法性检测
            if (!isSelfOperate && roomPlayerData != null)
            {
                // For f_type 9, each side's first nonzero lovers-cloth index must exist and match.
                // Example: 3 and 3 passes, while 3 and 0 or 3 and 5 is refused.
                if (actionCardConfig.f_type == 9) //如果是情侣装检查对象有没激活情侣装
                {
                    uint roleClothIndex = 0;//对方的
                    for (int i = 0; i < roomPlayerData.equipIdList.Count; i++)
                    {
                        roleClothIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(roomPlayerData.equipIdList[i]);
                        if (roleClothIndex != 0)
                        {
                            break;
                        }
                    }
                    var currentEquipedClothID = ClientClothGroups.Singleton.GetCurrentEquipedClothByID();
                    uint selfClothIndex = 0;
                    for (int i = 0; i < currentEquipedClothID.Count; i++)
                    {
                        selfClothIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(currentEquipedClothID[i]);
                        if (selfClothIndex != 0)
                        {
                            break;
                        }
                    }
                    if (roleClothIndex == 0 || selfClothIndex == 0 || selfClothIndex != roleClothIndex)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("对方未激活该情侣装动作。"));
                        return;
                    }
                }

                // The swimming checks apply only when targeting another player who is in the room
                // data.
                Room.RoomPlayer roomPlayerOther = AppInterface.RoomModule.GetRoom().GetRoomPlayer(roomPlayerData.roleId);
                if (roomPlayerOther != null && roomPlayerOther.IsSwimming == true)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("游泳中无法使用交互动作!"));
                    return;
                }
                var currPlayer = AppInterface.RoomModule.RoomPlayer;
                if (currPlayer.IsSwimming == true)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("游泳中无法使用交互动作!"));
                    return;
                }
            }

            // Every branch below needs an item for the card. If CreateItem returns null, nothing
            // is sent and no message is shown.
            if (actionCardConfig.f_type != 4)
            {
                var clientCardItemData = ClientItemData.CreateItem(actionCardConfig.f_item);
                if (clientCardItemData != null)
                {
                    var currPlayer = AppInterface.RoomModule.RoomPlayer;
                    if (currPlayer.player.IsPlayingAnimCard)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"), null);
                        return;
                    }
                    // The local player cannot use a card while carrying a passenger or riding as
                    // one.
                    if (currPlayer.player.HasPassenger || currPlayer.player.IsPassenger)
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnVehicle"), null);
                        return;
                    }
                    if (ClientSpirit.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.Avatar))
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您现在处于化身状态，请先解除化身状态！"), null);
                        return;
                    }
                    // The target's card, passenger, avatar and spirit-mount states, and the local
                    // player's spirit-mount state, are checked only when another player is
                    // targeted.
                    if (!isSelfOperate)
                    {
                        var currRoom = AppInterface.RoomModule.GetRoom();
                        if (currRoom != null)
                        {
                            var currRoomPlayer = currRoom.GetRoomPlayer(roleID);
                            if (currRoomPlayer != null && (currRoomPlayer.player.IsPlayingAnimCard ||
                                currRoomPlayer.player.IsPassenger || currRoomPlayer.player.HasPassenger))
                            {
                                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ActionPlayerActioning"), null);
                                return;
                            }

                            if (currRoomPlayer != null && currRoomPlayer.roomPlayer.IsUseSpriteSkill(eSpiritSkillType.Avatar))
                            {
                                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("玩家当前处于化身状态，无法执行动作。"), null);
                                return;
                            }
                            if (currRoomPlayer != null && currRoomPlayer.roomPlayer.IsUseSpriteSkill(eSpiritSkillType.SpiritMount))
                            {
                                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("玩家当前处于灵骑状态，无法执行动作。"), null);
                                return;
                            }
                            if (ClientSpirit.Singleton.SpriteIsUseSkillByType(eSpiritSkillType.SpiritMount))
                            {
                                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您现在处于灵骑状态，使用坐骑请先解除灵骑状态!"), null);
                                return;
                            }
                        }
                    }
                    // Room-type cards of f_type 2 are handled apart from equipment and plain
                    // cards.
                    if (actionCardConfig.f_type == 2 &&
                        actionCardConfig.f_room_type != 0)
                    {
                        //玩家下的标签选择，包括"妙"之刻的"启轮奇思"动作
                        if (isSelfOperate)
                        {
                            //选择自己按原方式发动作
                            ClientRoom.Singleton.ReqPlayerUseAniCard(actionCardConfig.f_id);
                            return;
                        }
                        else
                        {
                            // Targeting another player: if the local player is in a card whose
                            // config has a nonzero room type, a targeted request is sent. With any
                            // other current card nothing is sent, and with no current card an
                            // untargeted request is sent.
                            var roomAniCardInfo = ClientRoom.Singleton.CurrRoomInfo.GetAnimCardInfo(ClientPlayer.Singleton.RoleInfo.RoleID);
                            if (roomAniCardInfo != null)
                            {
                                var itemActionCardConfig = Config_t_animation_card.Singleton.GetConfig(roomAniCardInfo.CardID);
                                if (itemActionCardConfig != null && itemActionCardConfig.f_room_type != 0)
                                {
                                    //玩家正在使用“妙”动作发起动作
                                    ClientRoom.Singleton.ReqPlayerUseAniCard(actionCardConfig.f_id, roleID);
                                }
                            }
                            else
                            {
                                ClientRoom.Singleton.ReqPlayerUseAniCard(actionCardConfig.f_id);
                            }

                        }
                    }
                    else if (clientCardItemData.IsEquip())
                    {
                        // An equip card already worn in the current cloth group is handled
                        // differently for self and other.
                        if (ClientClothGroups.Singleton.IsInCurrentClothGroup(clientCardItemData.ItemID))
                        {
                            if (isSelfOperate)
                            {
                                // Viewing yourself, the group is rebuilt with ID 0 in this item's
                                // cloth slot; viewing someone else, a targeted card request is
                                // sent instead.
                                ClientClothGroups.Singleton.UpdateClothGroup(
                                    ClientClothGroups.Singleton
                                        .GetChangedClothGroupData(0,
                                            (ItemCloth_3rdType)clientCardItemData.GetClothPos()), 0xFF);
                            }
                            else
                            {
                                ClientRoom.Singleton.ReqPlayerUseAniCard(actionCardConfig.f_id, roleID);
                            }
                        }
                        else
                        {
                            // Picks a bag copy. The first copy with a negative MatureTimestamp
                            // wins at once; otherwise the copy with the largest timestamp is used.
                            // Example: 100 and 300 gives the 300 copy, and 100 then -1 gives the
                            // -1 copy. With no copies, the template item's SingleID is used.
                            var sameItemList = new List<ClientItemData>();
                            CSingleton<ClientItem>.Singleton.GetSameItemIDInBag(clientCardItemData.ItemID, ref sameItemList);

                            if (sameItemList.Count > 0)
                            {
                                ClientItemData info = null;
                                for (int i = 0, max = sameItemList.Count; i < max; i++)
                                {
                                    if (sameItemList[i].MatureTimestamp < 0)
                                    {
                                        info = sameItemList[i];
                                        break;
                                    }
                                    if (null == info || sameItemList[i].MatureTimestamp > info.MatureTimestamp)
                                    {
                                        info = sameItemList[i];
                                    }
                                }
                                clientCardItemData = info;
                            }
                            ClientClothGroups.Singleton.UpdateClothGroup(
                                ClientClothGroups.Singleton.GetChangedClothGroupData(
                                    clientCardItemData.SingleID,
                                    (ItemCloth_3rdType)clientCardItemData.GetClothPos()),
                                0xFF);
                        }
                    }
                    else
                    {
                        // Plain cards are sent untargeted for yourself and with roleID for another
                        // player.
                        if (isSelfOperate)
                        {
                            //选择自己按原方式发动作
                            ClientRoom.Singleton.ReqPlayerUseAniCard(actionCardConfig.f_id);
                        }
                        else
                        {
                            ClientRoom.Singleton.ReqPlayerUseAniCard(actionCardConfig.f_id, roleID);
                        }
                    }
                }
            }
            else
            {
                // Casts the registered room-common window to UI_RoomCommonWnd. If the leading
                // spirit is already using a skill, a targeted request is sent; otherwise that
                // window is asked to start the SpiritMount skill.
                UI_RoomCommonWnd roomCommonWnd = (UI_RoomCommonWnd)UIManager.GetUIWnd(UIFlag.ui_room_common);
                if (ClientSpirit.Singleton.LeadingSpirit.isUseSkill)
                {
                    ClientRoom.Singleton.ReqPlayerUseAniCard(actionCardConfig.f_id, roleID);
                    return;
                }
                roomCommonWnd.JudgeUseSkill(eSpiritSkillType.SpiritMount);
            }
        }
    }
}
