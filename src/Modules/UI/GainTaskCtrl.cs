/*
 * Drives a reward panel in which four top tabs filter the quest-obtain config by tab and by the
 * player's sex. A wrap-content list on the left shows one button per filtered entry, a right-hand
 * grid shows the suits of the chosen suit group, and a task grid shows the quests of the chosen
 * suit. Choosing a tab, a left button or a suit each ends by setting rewardId and taskId and
 * recomputing the claim button from quest states. Server replies arrive through Messenger
 * listeners added in Awake and removed in OnDestroy, and the claimed-ID dictionary they fill can
 * switch the claim button to its claimed look. Update polls tab red points every 0.4 s and
 * refreshes time-limited task cells every 60 s.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;
using System.Linq;
using Common.Messenger;

namespace Modules.UI
{
    /// <summary>
    /// Implements both cell handler interfaces so the left buttons call back OnClickButton and the
    /// right reward cells call back OnClickSmallButton.
    /// </summary>
    public class GainTaskCtrl : MonoBehaviour, UI_Cell_ButtonGroup.IHandler, UI_SmallCell_Reward.IHandler
    {
        #region 左侧树状结构按钮（服装）
        /// <summary>
        /// InitInfo filters this cached config, while ChechTopStyleBtnRedPointState reads the same
        /// singleton directly.
        /// </summary>
        Config_t_gain_quest_obtain allConfig = Config_t_gain_quest_obtain.Singleton;

        [SerializeField] GameObject btn_GainCloth;
        [SerializeField] GameObject btn_GainRide;
        [SerializeField] GameObject btn_GainSpirit;
        [SerializeField] GameObject btn_GainFurniture;
        /// <summary>
        /// Indexed in parallel with the rows of Config_t_gain_quest_obtain_tab, so InitUpBtn needs
        /// at least as many tab rows as buttons.
        /// </summary>
        [SerializeField] UI_Button_TaskGain[] ItemButtons;
        [SerializeField] GameObject ItemCell;
        [SerializeField] UIGrid cellGrid;
        [SerializeField] UIWrapContentHelper contentHelper;
        /// <summary>
        /// Filled once from the wrap-content helper's prepared cells and reused by wrap index, so
        /// its length is the prepared cell count, not configList.Count.
        /// </summary>
        List<UI_Cell_ButtonGroup> m_CellButtonList = new List<UI_Cell_ButtonGroup>();
        UI_Cell_ButtonGroup m_CurrButton;
        #endregion

        #region 奖励右侧的Scroll View (服装，坐骑，灵器，家园)
        [SerializeField] UI_SmallCell_Reward ItemSmallCell;
        [SerializeField] UIGrid smallCellGrid;
        /// <summary>
        /// Rebuilt on every LoadRewards; each cell is named f_Id - 1 as a string, and selection
        /// code compares against that name.
        /// </summary>
        List<UI_SmallCell_Reward> m_SmallCellButtonList = new List<UI_SmallCell_Reward>();
        #endregion

        #region 任务阶段

        [SerializeField] UIGrid TaskGrid;
        [SerializeField] UI_GainTask_TaskCell ItemTaskCell;
        /// <summary>
        /// Rebuilt by LoadTaskCell; Update refreshes the cells whose IsLimitTime is set.
        /// </summary>
        List<UI_GainTask_TaskCell> m_taskCellList = new List<UI_GainTask_TaskCell>();



        #endregion

        #region 领取任务报酬
        [SerializeField] GameObject m_BtnPreview;
        [SerializeField] GameObject m_BtnGetReward;
        [SerializeField] UILabel m_BtnGetRewardLbl;
        /// <summary>
        /// One highlight object per top tab, addressed by zero-based tab index.
        /// </summary>
        [SerializeField] GameObject[] m_Chooseing;
        [SerializeField] GameObject btn_ActiveShop;
        [SerializeField] UIScrollView m_SmallCell_ScrollView;
        [SerializeField] GameObject m_RedPoint;
        #endregion


        #region 变量
        /// <summary>
        /// Rows of the current tab visible for the player's sex; InitInfo replaces the list on each
        /// call.
        /// </summary>
        List<Item_t_gain_quest_obtain> configList;
        /// <summary>
        /// Null until the first server reply; its keys are compared with taskId to show a suit as
        /// already claimed.
        /// </summary>
        Dictionary<uint, byte> hasRewardQuestID;
        /// <summary>
        /// One-based tab number (1 to 4); ReFreshPanel turns it into the zero-based ShowChoose
        /// index.
        /// </summary>
        uint CurGroupIndex = 1;//门派

        /// <summary>
        /// Item ID parsed from the selected suit's reward string for the player's sex; used only by
        /// the preview button.
        /// </summary>
        uint rewardId = 0;//领奖ID
        /// <summary>
        /// f_Id of the selected suit; sent with the claim request and matched against
        /// hasRewardQuestID.
        /// </summary>
        uint taskId = 0;//服装ID

        float timer = 0f;
        float taskTimer = 0f;
        /// <summary>
        /// Starts true so the first OnEnable asks for online quest info; RefreshTaskState sets it
        /// false on an empty reply, which stops both the request on later enables and the 60 s task
        /// refresh.
        /// </summary>
        private bool isGetOnlineQuestInfo = true;
        #endregion

        #region 重载
        #region Awake

        public void Awake()
        {
            #region 点击事件
            UIEventListener.Get(btn_GainCloth).onClick = OnClickGainClothBtn;
            UIEventListener.Get(btn_GainRide).onClick = OnClickGainRideBtn;
            UIEventListener.Get(btn_GainSpirit).onClick = OnClickGainSpiritBtn;
            UIEventListener.Get(btn_GainFurniture).onClick = OnClickGainFurnitureBtn;
            UIEventListener.Get(m_BtnPreview).onClick = OnClickPreviewBtn;
            UIEventListener.Get(m_BtnGetReward).onClick = OnClickRewardBtn;
            UIEventListener.Get(btn_ActiveShop).onClick = OnClickActiveShop;
            #endregion

            #region 消息监听
            // The listeners are added before InitInfo sends its claimed-ID request, so a reply can
            // reach ReSetRewardButtonState.
            Messenger<GameMsg_S2C_SubmitQuestSuitRes>.AddListener("SubmitSuitQuestRes", RefreshButton);
            Messenger<GameMsg_S2C_GetQuestSuitInfoRes>.AddListener("GetAllHasRewardQuestId", ReSetRewardButtonState);
            Messenger<GameMsg_S2C_GetOnlineQuestInfoRes>.AddListener("m_GetOnlineQuestInfoRes", RefreshTaskState);
            #endregion


            // Set before InitInfo starts the ResetPanel coroutine that sizes the wrap content and
            // initialises its items.
            contentHelper.onInitItem = OnInitializeItem;

            InitUpBtn();

            InitInfo(1);

            ShowChoose(0);

            // Child 3 of each tab button is its red point; the arguments 1 to 4 are the tab
            // numbers also used by CurGroupIndex.
            btn_GainCloth.transform.GetChild(3).gameObject.SetActive(ChechTopStyleBtnRedPointState(1));
            btn_GainRide.transform.GetChild(3).gameObject.SetActive(ChechTopStyleBtnRedPointState(2));
            btn_GainSpirit.transform.GetChild(3).gameObject.SetActive(ChechTopStyleBtnRedPointState(3));
            btn_GainFurniture.transform.GetChild(3).gameObject.SetActive(ChechTopStyleBtnRedPointState(4));


        }
        #endregion

        #region OnEnable
        /// <summary>
        /// On first activation this runs after Awake, so the panel is built once for tab 1 and
        /// again for CurGroupIndex.
        /// </summary>
        public void OnEnable()
        {
            ReFreshPanel(CurGroupIndex);
            if(isGetOnlineQuestInfo){
                ClientTask.Singleton.SendMsgGetOnlineQuestInfo();
            }
        }
        #endregion

        #region OnDestroy
        private void OnDestroy()
        {
            Messenger<GameMsg_S2C_SubmitQuestSuitRes>.RemoveListener("SubmitSuitQuestRes", RefreshButton);
            Messenger<GameMsg_S2C_GetQuestSuitInfoRes>.RemoveListener("GetAllHasRewardQuestId", ReSetRewardButtonState);
            Messenger<GameMsg_S2C_GetOnlineQuestInfoRes>.RemoveListener("m_GetOnlineQuestInfoRes", RefreshTaskState);
        }
        #endregion
        #endregion


        #region 功能
        //* 顶部选项
        private void ShowChoose(uint index)
        {
            // Hides every highlight and shows only the one at index; an index past the array
            // leaves all hidden, e.g. ShowChoose(2) lights only the third tab.
            for (int i = 0; i < m_Chooseing.Length; i++)
            {
                m_Chooseing[i].SetActive(false);
                if (index == i)
                {
                    m_Chooseing[i].SetActive(true);
                }
            }
        }

        //领取/已领取 状态刷新（服务器）
        void ReSetRewardButtonState(GameMsg_S2C_GetQuestSuitInfoRes arg1)
        {
            // The dictionary reference is replaced as a whole; IsCanClickRewardButton later reads
            // the same instance.
            hasRewardQuestID = arg1.listRewardID;

            // Only the claimed state is applied here; the completed and incomplete looks come from
            // IsCanClickRewardButton.
            foreach (var item in hasRewardQuestID)
            {
                if (taskId == item.Key)
                {

                    m_BtnGetRewardLbl.text = Localization.Get("已领取");
                    m_BtnGetReward.transform.GetComponent<BoxCollider>().enabled = false;
                    m_BtnGetReward.transform.GetComponent<UISprite>().color = new Color(0, 0, 0, 255);
                }
            }
        }
        /// 重置 大类 子类 任务类型
        void ReSetAllButton()
        {
            // Clears selection on the left buttons, reward cells and task cells without destroying
            // or rebuilding them.
            for (int i = 0; i < m_CellButtonList.Count; ++i)
            {
                m_CellButtonList[i].Reset(false, false);
            }
            for (int i = 0; i < m_SmallCellButtonList.Count; ++i)
            {
                m_SmallCellButtonList[i].Reset(false);
            }
            for (int i = 0; i < m_taskCellList.Count; i++)
            { m_taskCellList[i].Reset(); }
        }
        /// 刷新红点及奖励显示及颜色(服务器请求)(已领取刷新)
        void RefreshButton(GameMsg_S2C_SubmitQuestSuitRes arg1)
        {
            // The gift window opens for every reply, whatever state it reports.
            UI_ItemRewardWnd.Create(arg1.m_listGift, UIFlag.none);

            // Only a Done state disables the button here; ReFreshPanel then rebuilds the current
            // tab and recomputes the button through IsCanClickRewardButton.
            if (arg1.m_nState == (byte)eQuestState.eQuestState_Done)
            {
                m_BtnGetReward.transform.GetComponent<BoxCollider>().enabled = false;
                m_BtnGetReward.transform.GetComponent<UISprite>().color = new Color(0, 0, 0, 255);
                m_BtnGetReward.transform.GetChild(0).GetComponent<UILabel>().effectColor = new Color(156f / 255f, 156f / 255f, 156f / 255f);
                m_RedPoint.SetActive(false);
            }
            ReFreshPanel(CurGroupIndex);
        }



        /// 更新任务的整体状态
        public void RefreshTaskState(GameMsg_S2C_GetOnlineQuestInfoRes arg)
        {
            // An empty online-quest map turns off both the OnEnable request and the periodic
            // refresh of limited-time task cells.
            if(arg.m_mapOnlineQuest.Count == 0){
                isGetOnlineQuestInfo = false;
            }
            else{
                isGetOnlineQuestInfo = true;
            }

        }

        #region 点击拿奖励

        /// <summary>
        /// Claims the selected suit and then asks for the claimed-ID list, whose reply marks the
        /// button as claimed; the button's collider is on only when every quest of the suit is
        /// completed.
        /// </summary>
        void OnClickRewardBtn(GameObject go)
        {
            ClientTask.Singleton.SendMsgSuitQuest(taskId);

            ClientTask.Singleton.SendMsgGetRewardQuestID();
        }
        #endregion

        #region 点击预览
        void OnClickPreviewBtn(GameObject go)
        {
            // rewardId is 0 until a suit is selected; if no item is created, the preview does
            // nothing.
            var t_model = ClientData.ClientItemData.CreateItem(rewardId);
            if (t_model == null)
            {
                return;
            }
            t_model.SetIsShowCount(false);
            UI_ItemInfoWnd.Create(t_model, null);
           
        }
        #endregion

        #region 点击前往活跃商店
        void OnClickActiveShop(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_active_shop, UIFlag.none, false, null, UIFlag.none);
        }
        #endregion


        #region 左侧树状选项和总选项
        //1-2-3-4 各种切换
        void InitUpBtn()
        {
            var config = Config_t_gain_quest_obtain_tab.Singleton.Array;

            for (int i = 0; i < ItemButtons.Length; i++)
            {
                // Each button gets its zero-based index and the level lock of the tab row at the
                // same position.
                ItemButtons[i].InitButtonInfo(i, config[i].f_LevelLock);
            }
        }

        /// <summary>
        /// Boys keep rows with f_SexGroup 0 or 2 and other roles rows with 1 or 2, so 2 is shared;
        /// e.g. tab rows with sex groups 0, 1 and 2 give a boy the first and third.
        /// </summary>
        void InitInfo(uint index)
        {
            if (configList == null)
            {
                configList = new List<Item_t_gain_quest_obtain>();
            }

            if (ClientPlayer.Singleton.RoleInfo.RoleSex == Sex_Type.Boy)
            {
                configList = allConfig.Array.Where(c => c.f_Tab == index && (c.f_SexGroup == 0 || c.f_SexGroup == 2)).ToList();
            }
            else
            {
                configList = allConfig.Array.Where(c => c.f_Tab == index && (c.f_SexGroup == 1 || c.f_SexGroup == 2)).ToList();
            }

            // With no rows for the tab, the wrap content is not resized and no claimed-ID request
            // is sent.
            if (configList.Count > 0)
            {
                // The coroutine runs on the shared UICoroutine host rather than on this component.
                UICoroutine.uiCoroutine.StartCoroutine(ResetPanel(true));
                //发送红点协议请求
                ClientTask.Singleton.SendMsgGetRewardQuestID();
            }

        }

        //*重置wrapcontent
        IEnumerator ResetPanel(bool isResetPanel)
        {
            // The wait indicator stays up for at least one frame, because the coroutine yields
            // before hiding it.
            UIMessageMgr.ShowMsgWait(true, "");

            // Cells are prepared only on the first run, so later calls do not add duplicates to
            // m_CellButtonList.
            if (!contentHelper.WasInitPrefab)
            {
                List<GameObject> prepareList = contentHelper.PrepareCell(ItemCell);
                var prepareListCount = prepareList.Count;
                for (int i = 0; i < prepareListCount; i++)
                {
                    UI_Cell_ButtonGroup t_btn = prepareList[i].GetComponent<UI_Cell_ButtonGroup>();
                    m_CellButtonList.Add(t_btn);
                }
            }
            // Waits one frame after preparing cells before scrolling to the top and setting the
            // item range.
            yield return null;
            contentHelper.SetScrollBarValue(0f);
            // The item range equals the number of rows in the current tab.
            contentHelper.SetItemRange(configList.Count);
            if (isResetPanel)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.ResetChildPositions();
            }

            UIMessageMgr.ShowMsgWait(false, "");

        }

        //获取suitID/header
        public uint GetSuitID(uint suitId)
        {
            var config = Config_t_gain_quest_obtain_suit.Singleton.Array.Where(c => c.f_SuitGroup == suitId).ToList();

            return ClientTask.Singleton.GainQuestSuitID(config);

        }
        #endregion

        #region WrapContent初始化
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Cells are named after their wrap index, the slot they occupy in the reused list.
            if (configList.Count > minIndex)
            {
                m_CellButtonList[wrapIndex].name = wrapIndex.ToString();
                m_CellButtonList[wrapIndex].InitUI(this, configList[maxIndex]);

            }

            // Refresh runs after each item initialisation, so every call reselects a left button,
            // rebuilds the reward cells and sends another claimed-ID request.
            Refresh(configList);

        }

        #endregion

        #region 刷新 大类 子类 任务 层级
        void Refresh(List<Item_t_gain_quest_obtain> config)
        {
            // The index chosen by ClientTask is used both into config and into m_CellButtonList;
            // past the prepared cells no left button is highlighted.
            if (config.Count == 0)
            {
                return;
            }
            int index = ClientTask.Singleton.GainBigGroupIndex(config);//获取首个列表ID
            InitLeftButton(index < m_CellButtonList.Count ? m_CellButtonList[index] : null);
            // LoadRewards must run before InitSmallButton, because InitSmallButton selects among
            // the reward cells that LoadRewards creates by name.
            LoadRewards(config[index].f_SuitGroup);

            uint id = config[index].f_SuitGroup;
            uint groupId = GetSuitID(id);
            InitSmallButton(groupId);

        }

        //判断能否点击领取奖励按钮
        void IsCanClickRewardButton(Item_t_gain_quest_obtain_suit config)
        {
            // Counts the suit's quests whose state is Completed; the suit can be claimed only when
            // that count equals the quest count, e.g. 2 of 3 completed shows the incomplete state,
            // and an empty quest list counts as claimable.
            uint btnIndex = 0;//判断服装按钮状态

            for (int i = 0, max = config.ListQuests.Count; i < max; i++)
            {

                var quest = ClientTask.Singleton.GetQuestInfoById(config.ListQuests[i]);

                if (quest != null && quest.EState == eQuestState.eQuestState_Completed)
                {
                    btnIndex++;
                }
            }

            if (btnIndex == config.ListQuests.Count)
            {
                m_RedPoint.SetActive(true);
                m_BtnGetRewardLbl.text = Localization.Get("领 取");//领取
                m_BtnGetReward.transform.GetComponent<BoxCollider>().enabled = true;
                m_BtnGetReward.transform.GetComponent<UISprite>().color = new Color(255, 255, 255, 255);
                m_BtnGetReward.transform.GetChild(0).GetComponent<UILabel>().effectColor = new Color(213f / 255f, 161f / 255f, 89f / 255f);
            }
            else
            {
                m_RedPoint.SetActive(false);
                m_BtnGetRewardLbl.text = Localization.Get("未完成");//未完成
                m_BtnGetReward.transform.GetComponent<BoxCollider>().enabled = false;
                m_BtnGetReward.transform.GetComponent<UISprite>().color = new Color(0, 0, 0, 255);
                m_BtnGetReward.transform.GetChild(0).GetComponent<UILabel>().effectColor = new Color(156f / 255f, 156f / 255f, 156f / 255f);
            }

            // With no claimed-ID list received yet, the completed or incomplete look set above is
            // final.
            if (hasRewardQuestID == null)
            {
                return;
            }

            //服务器发起的显示领取/已领取状态
            foreach (var item in hasRewardQuestID)
            {
                // A claimed suit overrides the completed look: red point off, collider off, grey
                // outline.
                if (taskId == item.Key)
                {
                    m_RedPoint.SetActive(false);
                    m_BtnGetRewardLbl.text = Localization.Get("已领取");//已领取
                    m_BtnGetReward.transform.GetComponent<BoxCollider>().enabled = false;
                    m_BtnGetReward.transform.GetComponent<UISprite>().color = new Color(0, 0, 0, 255);
                    m_BtnGetReward.transform.GetChild(0).GetComponent<UILabel>().effectColor = new Color(156f / 255f, 156f / 255f, 156f / 255f);
                }
            }

        }

        //子级
        void InitSmallButton(uint id)
        {
            for (int i = 0; i < m_SmallCellButtonList.Count; i++)
            {
                // Matches the naming in LoadRewards, e.g. suit ID 12 selects the cell named "11".
                bool isSelect = ((id - 1).ToString() == m_SmallCellButtonList[i].name);
                m_SmallCellButtonList[i].Reset(isSelect);
            }

            //定位左侧-->更新具体到任务-->(领取ID\任务ID)
            Item_t_gain_quest_obtain_suit config = Config_t_gain_quest_obtain_suit.Singleton.Array.FirstOrDefault(c => c.f_Id == id);

            LoadTaskCell(config);


            if (ClientPlayer.Singleton.RoleInfo.RoleSex == Sex_Type.Boy)
            {
                // The reward row for the player's sex is parsed and only its item ID is kept for
                // the preview.
                rewardId = GameHelper.ParseReward(config.f_RewardMan).ItemID;
            }
            else
            {
                rewardId = GameHelper.ParseReward(config.f_RewardWman).ItemID;
            }
            taskId = config.f_Id;

            // Runs last, after taskId is set, because the claimed check compares hasRewardQuestID
            // keys with taskId.
            IsCanClickRewardButton(config);
        }

        //点击一级按钮后重置左侧按钮
        void InitLeftButton(UI_Cell_ButtonGroup btn)
        {
            // A null button, which Refresh passes when its index is past the prepared cells,
            // leaves all left buttons unchanged.
            if (btn != null)
            {
                for (int i = 0; i < m_CellButtonList.Count; i++)
                {
                    bool isSelect = (btn == m_CellButtonList[i]);
                    m_CellButtonList[i].Reset(isSelect, false);
                }
            }
        }
        //加载奖励图标
        void LoadRewards(uint loadId)
        {
            // This local configList holds the suit rows of the group and hides the field of the
            // same name inside this method.
            List<Item_t_gain_quest_obtain_suit> configList = Config_t_gain_quest_obtain_suit.Singleton.Array.Where(c => c.f_SuitGroup == loadId).ToList();

            #region 左侧树状
            // Old reward cells are destroyed before new ones are created, so the grid holds only
            // the current group's suits.
            if (m_SmallCellButtonList.Count > 0)
            {
                for (int i = 0; i < m_SmallCellButtonList.Count; i++)
                {
                    m_SmallCellButtonList[i].Destroy();
                }
                m_SmallCellButtonList.Clear();
            }

            #endregion
            //移除绑定按钮后重新连接
            for (int i = 0; i < configList.Count; i++)
            {
                UI_SmallCell_Reward button = ItemSmallCell.Instantiate(smallCellGrid.transform);
                // Named f_Id - 1 so the selection code can find a suit by its ID.
                button.name = (configList[i].f_Id - 1).ToString();
                button.InitUI(this, configList[i]);

                button.Show = true;
                m_SmallCellButtonList.Add(button);
            }

            // Asks the grid to lay out the new cells on its next update.
            smallCellGrid.repositionNow = true;


            //针对每次重新选择领取任务 发送任务包
            ClientTask.Singleton.SendMsgGetRewardQuestID();
        }


        //顶部按钮
        public void OnClickButton(UI_Cell_ButtonGroup w, Item_t_gain_quest_obtain config)
        {
            // The level lock is checked before anything on the panel changes, so a locked entry
            // only shows a tip.
            if (ClientPlayer.Singleton.RoleInfo.Level < config.f_SuitLevelLock)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("当前任务{0}级时才可解锁"), config.f_SuitLevelLock));
                return;
            }
            LoadRewards(config.f_SuitGroup);

            var groupConfig = Config_t_gain_quest_obtain_suit.Singleton.Array.Where(c => c.f_SuitGroup == config.f_SuitGroup).ToList();

            // Both the position within the group and the suit ID to highlight come from
            // ClientTask; the index must lie inside groupConfig.
            int index = ClientTask.Singleton.FromClothGroupFindIndex(groupConfig);
            uint questID = ClientTask.Singleton.GainQuestSuitID(groupConfig);

            // Selecting the suit also loads its tasks and sets rewardId and taskId.
            ClickBigGroupToShow(index, questID, groupConfig);//定位到对应服装

            #region 选择后更换按钮显示
            if (w != null)
            {
                for (int i = 0; i < m_CellButtonList.Count; i++)
                {
                    bool isSelect = (w == m_CellButtonList[i]);
                    m_CellButtonList[i].Reset(isSelect, true);
                }
            }
            #endregion

            // Puts the reward scroll view back at its origin so the new group starts at the first
            // cell.
            m_SmallCell_ScrollView.ResetPosition();
            m_SmallCell_ScrollView.transform.localPosition = Vector3.zero;
            m_SmallCell_ScrollView.panel.clipOffset = Vector2.zero;
        }

        //点击快捷跳转自动切换
        void ClickBigGroupToShow(int index, uint questID, List<Item_t_gain_quest_obtain_suit> c)
        {
            //定位到对应服装并指定一级按钮
            for (int i = 0; i < m_SmallCellButtonList.Count; i++)
            {
                // Uses the same f_Id - 1 naming as LoadRewards to highlight the chosen suit.
                bool isSelect = ((questID - 1).ToString() == m_SmallCellButtonList[i].name);
                m_SmallCellButtonList[i].Reset(isSelect);
            }
            LoadTaskCell(c[index]);

            if (ClientPlayer.Singleton.RoleInfo.RoleSex == Sex_Type.Boy)
            {
                rewardId = GameHelper.ParseReward(c[index].f_RewardMan).ItemID;
            }
            else
            {
                rewardId = GameHelper.ParseReward(c[index].f_RewardWman).ItemID;
            }

            taskId = c[index].f_Id;
            IsCanClickRewardButton(c[index]);
        }

        //右侧物品按钮
        public void OnClickSmallButton(UI_SmallCell_Reward w, Item_t_gain_quest_obtain_suit config)
        {
            //重置子类按钮逻辑
            if (w != null)
            {

                // The clicked cell is highlighted and every other reward cell cleared; a null cell
                // leaves all highlights as they were.
                for (int i = 0; i < m_SmallCellButtonList.Count; i++)
                {
                    bool isSelect = (w == m_SmallCellButtonList[i]);
                    m_SmallCellButtonList[i].Reset(isSelect);
                }
            }

            #region 任务逻辑
            // The task cells and both IDs are then set from the clicked suit's row.
            LoadTaskCell(config);

            if (ClientPlayer.Singleton.RoleInfo.RoleSex == Sex_Type.Boy)
            {
                rewardId = GameHelper.ParseReward(config.f_RewardMan).ItemID;
            }
            else
            {
                rewardId = GameHelper.ParseReward(config.f_RewardWman).ItemID;
            }

            taskId = config.f_Id;
            IsCanClickRewardButton(config);
            #endregion
        }
        #endregion



        #region 任务阶段
        void LoadTaskCell(Item_t_gain_quest_obtain_suit config)
        {

            // Old task cells are destroyed first, so a suit without a quest list leaves the grid
            // empty.
            if (m_taskCellList.Count > 0)
            {
                for (int i = 0; i < m_taskCellList.Count; i++)
                {
                    m_taskCellList[i].Destroy();

                }
                m_taskCellList.Clear();
            }

            List<uint> taskList = config.ListQuests;

            // Without a quest list the method logs and returns before building task cells.
            if (taskList == null)
            {
                Debug.Log("taskList is null");
                return;
            }

            for (int i = 0; i < taskList.Count; i++)
            {
                // One task cell per quest ID, in the order of ListQuests.
                UI_GainTask_TaskCell t_TaskCell = ItemTaskCell.Instantiate(TaskGrid.transform);
                t_TaskCell.InitUI(taskList[i]);

                t_TaskCell.Show = true;
                m_taskCellList.Add(t_TaskCell);
            }
            // Asks the task grid to lay out the new cells on its next update.
            TaskGrid.repositionNow = true;
        }

        #endregion


        #region  顶部类型选项
        private void OnClickGainClothBtn(GameObject go)
        {
            // Stored first so OnEnable and the claim reply rebuild this tab through ReFreshPanel.
            CurGroupIndex = 1;//刷新后发送消息

            InitInfo(1);

            ShowChoose(0);

            // This Refresh also runs when the tab has no entries. It then returns at once for an
            // empty configList.
            Refresh(configList);
            // Lays out the new reward cells at once and moves the scroll view back to its origin.
            smallCellGrid.Reposition();
            m_SmallCell_ScrollView.ResetPosition();
            m_SmallCell_ScrollView.transform.localPosition = Vector3.zero;
            m_SmallCell_ScrollView.panel.clipOffset = Vector2.zero;
        }

        /// <summary>
        /// Same sequence as the clothing tab, for tab 2 and highlight 1.
        /// </summary>
        private void OnClickGainRideBtn(GameObject go)
        {

            CurGroupIndex = 2;//刷新后发送消息

            InitInfo(2);

            ShowChoose(1);

            Refresh(configList);
            smallCellGrid.Reposition();
            m_SmallCell_ScrollView.ResetPosition();
            m_SmallCell_ScrollView.transform.localPosition = Vector3.zero;
            m_SmallCell_ScrollView.panel.clipOffset = Vector2.zero;
        }

        /// <summary>
        /// Same sequence as the clothing tab, for tab 3 and highlight 2.
        /// </summary>
        private void OnClickGainSpiritBtn(GameObject go)
        {
            CurGroupIndex = 3;//刷新后发送消息

            InitInfo(3);

            ShowChoose(2);

            Refresh(configList);

            smallCellGrid.Reposition();
            m_SmallCell_ScrollView.ResetPosition();
            m_SmallCell_ScrollView.transform.localPosition = Vector3.zero;
            m_SmallCell_ScrollView.panel.clipOffset = Vector2.zero;
        }

        /// <summary>
        /// Same sequence as the clothing tab, for tab 4 and highlight 3.
        /// </summary>
        private void OnClickGainFurnitureBtn(GameObject go)
        {
            CurGroupIndex = 4;//刷新后发送消息


            InitInfo(4);

            ShowChoose(3);

            Refresh(configList);

            smallCellGrid.Reposition();
            m_SmallCell_ScrollView.ResetPosition();
            m_SmallCell_ScrollView.transform.localPosition = Vector3.zero;
            m_SmallCell_ScrollView.panel.clipOffset = Vector2.zero;
        }


        /// <summary>
        /// Rebuilds a tab like the tab handlers but does not zero the scroll view's position or
        /// clip offset.
        /// </summary>
        void ReFreshPanel(uint id)
        {
            InitInfo(id);

            // Tab 1 lights highlight 0; because id is unsigned, an id of 0 would wrap to the
            // largest uint and light none.
            ShowChoose(id - 1);

            Refresh(configList);

            smallCellGrid.Reposition();
            m_SmallCell_ScrollView.ResetPosition();
        }
        #endregion



        #region Update
        /// <summary>
        /// The two timers run separately, so red points and task cells refresh on their own cycles.
        /// </summary>
        void Update()
        {
            timer += Time.deltaTime;
            taskTimer += Time.deltaTime;
            // Red points of all four tabs are recomputed every 0.4 s, as in Awake.
            if (timer >= 0.4f)
            {
                btn_GainCloth.transform.GetChild(3).gameObject.SetActive(ChechTopStyleBtnRedPointState(1));
                btn_GainRide.transform.GetChild(3).gameObject.SetActive(ChechTopStyleBtnRedPointState(2));
                btn_GainSpirit.transform.GetChild(3).gameObject.SetActive(ChechTopStyleBtnRedPointState(3));
                btn_GainFurniture.transform.GetChild(3).gameObject.SetActive(ChechTopStyleBtnRedPointState(4));
                timer = 0;
            }

            // Every 60 s, only task cells flagged IsLimitTime are refreshed, and only while online
            // quest info is being requested.
            if (taskTimer >= 60)
            {
                if(isGetOnlineQuestInfo){
                    List<UI_GainTask_TaskCell> cutdown = m_taskCellList.FindAll(s => s.IsLimitTime == true);
                    for (int i = 0; i < cutdown.Count; i++)
                    {
                        cutdown[i].Refresh();
                    }
                }
                taskTimer = 0;
            }
        }

        #endregion


        /// <summary>
        /// A row counts if its sex group is 2 or equals the player's sex as a byte and it belongs
        /// to the tab; the first such row with a red point returns true, and no such rows returns
        /// false.
        /// </summary>
        bool ChechTopStyleBtnRedPointState(uint index)
        {
            bool state = false;

            var gender = ClientPlayer.Singleton.RoleInfo.RoleSex;

            var config = Config_t_gain_quest_obtain.Singleton.Array.Where(s => (s.f_SexGroup == 2 || s.f_SexGroup == ((byte)gender)) && s.f_Tab == index);

            foreach (var item in config)
            {
                if (UI_Cell_ButtonGroup.CheckRedPointState(item))
                { return state = true; }
            }
            return state;
        }
        #endregion

    }
}
