/*
 * Drives the task window: it holds one controller per task category, shows the panel of the
 * selected tab and passes server responses back to those controllers. RegisterMessage and
 * RemoveMessage manage the master and batch-submit subscriptions. OnShowWnd and OnHideWnd add and
 * remove the Messenger listeners, the tag handler and the task-change event in matching pairs.
 * CurrTagIndex is the shared state: OnChooseTagTaskHandle sets it, and the response handlers that
 * refresh content rebuild the controller for that index. Each request method turns the wait
 * indicator on, and its matching response handler turns it off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Messenger;
using JallaRa;
using ClientData;
using UYooAsset;
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Linq;

namespace Modules.UI
{
    /// <summary>
    /// Implements ILittleRedPointable so that GetLittleRedPoint can attach red-point markers to the
    /// tag cells.
    /// </summary>
    public class UI_TaskWndNew : UI_AutoSortDepthWnd, ILittleRedPointable
    {
        protected override UIFlag UIFlag => UIFlag.ui_task;

        [SerializeField]
        private GameObject gobackBtn;
        [SerializeField]
        private UI_TagManager tagManager;
        /// <summary>
        /// Tag object for the master tab (index 7). It is shown only when the player belongs to a
        /// master group they do not lead, and it is hidden when the player leaves that group while
        /// the tab is open.
        /// </summary>
        [SerializeField]
        private GameObject tagMaster;
        [SerializeField]
        private MainTaskCtrl mainTaskCtrl;
        [SerializeField]
        private ActiveTaskCtrl activeTaskCtrl;

        [SerializeField]
        private RandomTaskCtrl randomTaskCtrl;
        [SerializeField]
        private CoupleQuestCtrl coupleTaskCtrl;
        [SerializeField]
        private FamilyQuestCtrl familyTaskCtrl;
        [SerializeField]
        private MonthlyTaskCtrl monthlyTaskCtrl;
        [SerializeField]
        private MasterTaskCtrl masterTaskCtrl;

        [SerializeField]
        private GameObject BtnHelp;

        [SerializeField]
        private UITextureEx main_bg;
        
        /// <summary>
        /// These three subscriptions are undone in RemoveMessage with the same handlers. Keep the
        /// two lists in step, or the singletons keep a reference to this window's handler.
        /// </summary>
        public override void RegisterMessage()
        {
            CSingleton<ClientMaster>.Singleton.NotifyDismiss += DismissRes;
            CSingleton<ClientMaster>.Singleton.NotifyMemberOut += NotifyMemberOut;
            CSingleton<ClientTask>.Singleton.BatchSubmitQuestRes += BatchSubmitQuestRes;

        }

        public override void RemoveMessage()
        {
            CSingleton<ClientMaster>.Singleton.NotifyDismiss -= DismissRes;
            CSingleton<ClientMaster>.Singleton.NotifyMemberOut -= NotifyMemberOut;
            CSingleton<ClientTask>.Singleton.BatchSubmitQuestRes -= BatchSubmitQuestRes;

        }

        /// <summary>
        /// A dissolved master group is handled the same way as the player leaving it. The tip is
        /// shown first, then the tab logic runs.
        /// </summary>
        private void DismissRes()
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("师门已解散"));
            NotifyMemberOut(true);
        }

        /// <summary>
        /// Acts only when the player left the group themselves and the master tab (7) is the
        /// current tab. The tag is hidden, the UIGrid is asked to reposition so the remaining tags
        /// close the gap, and selection falls back to the main tab (1). If another tab is open,
        /// tagMaster stays visible.
        /// </summary>
        private void NotifyMemberOut(bool isSelf)
        {
            if (isSelf)
            {
                if (7 == CurrTagIndex)//7 师门
                {
                    tagMaster.SetActive(false);
                    tagManager.GetComponent<UIGrid>().repositionNow = true;
                    SelectTag(1);//到主线界面
                }
            }
        }

        /// <summary>
        /// Runs when the window is created. It wires the buttons, sets up the master tag and the
        /// safe areas, and sends the monthly quest info request before OnShowWnd checks
        /// GetMonthlyTaskActivityID for tab 3.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            main_bg.SetMainTexture("Task", "task_bg", true, false, false);

            UIEventListener.Get(gobackBtn).onClick = ClockCoBackBtn;
            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;
            CSingleton<ClientTask>.Singleton.SendMsgGetMonthlyQuestInfo();
            var master = CSingleton<ClientMaster>.Singleton.MasterInfo;
            // Example: an m_nID of 0, or SelfIsLeader being true, hides the tag. A non-zero ID
            // with SelfIsLeader false shows it. A null MasterInfo also hides it.
            tagMaster.SetActive((master != null) && master.m_nID != 0 && (!master.SelfIsLeader));


            // Transform.Find returns null when a path does not exist, so these path strings must
            // match the prefab hierarchy. Left-hand anchors and containers get ESafeArea.Left, and
            // the right-hand ones get ESafeArea.Right.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency_New/Panel_33/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency_New/Panel_33/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_33/AnchorCenter/ContainerLeft"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_33/AnchorCenter/ContainerMainNode"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_33/AnchorCenter/ContainerActive"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_33/AnchorCenter/ContainerLover"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_33/AnchorCenter/ContainerFamily"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_33/AnchorCenter/ContainerGain"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_33/AnchorCenter/ContainerMonthly"), ESafeArea.Right);


        }

        /// <summary>
        /// Every listener or event added here is removed in OnHideWnd with the same key and
        /// handler, so each pair must change together. The tab state is set up before the first
        /// SelectTag, so the initial panel is built with the correct tags visible.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Messenger<KeyCtrl, bool>.AddListener("RefreshMainTaskShow", RefreshMainInfo);
            Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", SubmitQuestRes);
            Messenger<GameMsg_S2C_GetQuestRewardRes>.AddListener("GetActiveBoxRewardRes", GetRewardBoxRes);
            Messenger<RandomItemCtrl, bool>.AddListener("RefreshRandomStatus", RefreshRandomItemStatus);
            Messenger<GameMsg_S2C_DeleteRandQuestRes>.AddListener("DeleteRandomTaskRes", DeleteRandomTaskRes);
            Messenger<GameMsg_S2C_RandQuestRes>.AddListener("RandQuestRes", RefreshRandTaskRes);
            Messenger<GameMsg_S2C_RandCoupleQuestRes>.AddListener("RandomCoupleQuestRes", RandomCoupleQuestRes);
            Messenger.AddListener("RefreshTaskInfo", RefreshTaskInfo);
            Messenger.AddListener("RefreshTasnkWndTagStatus", RefreshWndStatusAfterBreakMarriage);
            Messenger<GameMsg_S2C_RefreshCoupleQuestRes>.AddListener("RefreshCoupleQuestRes", RefreshCoupleQuestRes);
            CSingleton<ClientMaster>.Singleton.NotifyMasterConsume += NotifyMasterConsume;
            CSingleton<ClientMaster>.Singleton.GetAccumuActiveRewardRes += GetAccumuActiveRewardRes;

            // Tag clicks are routed into OnChooseTagTaskHandle, which is the same path SelectTag
            // uses.
            this.tagManager.onChooseHandle += this.OnChooseTagTaskHandle;

            // The couple tab (4) is shown only when the player is married and the couple-quest
            // switch is open. The family tab (5) follows the family switch alone.
            RefreshLoveTagStatus(CSingleton<ClientCouple>.Singleton.IsMarried);
            //家族开关
            bool isShowFamilyTask = CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_Family);
            tagManager.SetTagStatus(5, isShowFamilyTask);

            // ExData is expected to be a TaskExtendData. Its tagIndex becomes both the static
            // ClientTask.CurrSelectQuestIndex and CurrTagIndex.
            if (wndData != null && wndData.ExData != null)
            {
                currExtendData = wndData.ExData as TaskExtendData;
                ClientTask.CurrSelectQuestIndex = currExtendData.tagIndex;
                CurrTagIndex = ClientTask.CurrSelectQuestIndex;
            }
            else
            {
                // Without extra data, the window opens on tab 2 when IsGainTaskAllDone returns
                // true, and on tab 6 otherwise.
                CurrTagIndex = CSingleton<ClientTask>.Singleton.IsGainTaskAllDone() ? 2 : 6;
            }
            // SelectTag both highlights the tag and runs the handler, so the panel is built even
            // though no click happened.
            SelectTag(CurrTagIndex);
            // The monthly tab (3) is shown only when a monthly activity ID exists.
            tagManager.SetTagStatus(3, CSingleton<ClientTask>.Singleton.GetMonthlyTaskActivityID() != null);

            // Subscribed after the initial tab is built. From then on, every task change
            // recomputes the red points.
            CSingleton<ClientTask>.Singleton.TaskChangeEvent += OnTaskEvent;
        }

        /// <summary>
        /// The incoming argument is overwritten, and each red point is recomputed from ClientTask.
        /// Points are keyed by the tag cell's hash code as a string, the same key that
        /// GetLittleRedPoint registers and RemoveFromRedPoint drops. The checks pair tab n with
        /// TagArray[n - 1]. For example, the family tab 5 uses TagArray[4], and the gain check uses
        /// TagArray[5].
        /// </summary>
        private void OnTaskEvent(bool add)
        {
            add = CSingleton<ClientTask>.Singleton.HasRewardsToReceive_MainTask();
            LittleRedPointManager.Singleton.Show(tagManager.TagArray[0].m_Cell.GetHashCode().ToString(), add);

            add = CSingleton<ClientTask>.Singleton.IsGainTaskRedPointShow();
            LittleRedPointManager.Singleton.Show(tagManager.TagArray[5].m_Cell.GetHashCode().ToString(), add);

            add = CSingleton<ClientTask>.Singleton.HasRewardsToReceive_ActiveTask();
            LittleRedPointManager.Singleton.Show(tagManager.TagArray[1].m_Cell.GetHashCode().ToString(), add);

            add = CSingleton<ClientTask>.Singleton.HasRewardsToReceive_FamilyTask();
            LittleRedPointManager.Singleton.Show(tagManager.TagArray[4].m_Cell.GetHashCode().ToString(), add);

            add = CSingleton<ClientTask>.Singleton.IsMonthlyTaskRedPointShow();
            LittleRedPointManager.Singleton.Show(tagManager.TagArray[2].m_Cell.GetHashCode().ToString(), add);

            add = CSingleton<ClientTask>.Singleton.HasRewardsToReceive_CoupleTask();
            LittleRedPointManager.Singleton.Show(tagManager.TagArray[3].m_Cell.GetHashCode().ToString(), add);
        }

        /// <summary>
        /// Undoes the OnShowWnd subscriptions and resets the static KeyCtrl.count to 0. It then
        /// clears the main and random controllers and drops the red-point drives.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Messenger<KeyCtrl, bool>.RemoveListener("RefreshMainTaskShow", RefreshMainInfo);
            Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", SubmitQuestRes);
            Messenger<GameMsg_S2C_GetQuestRewardRes>.RemoveListener("GetActiveBoxRewardRes", GetRewardBoxRes);
            Messenger<RandomItemCtrl, bool>.RemoveListener("RefreshRandomStatus", RefreshRandomItemStatus);
            Messenger<GameMsg_S2C_DeleteRandQuestRes>.RemoveListener("DeleteRandomTaskRes", DeleteRandomTaskRes);
            Messenger<GameMsg_S2C_RandQuestRes>.RemoveListener("RandQuestRes", RefreshRandTaskRes);
            Messenger<GameMsg_S2C_RandCoupleQuestRes>.RemoveListener("RandomCoupleQuestRes", RandomCoupleQuestRes);
            Messenger.RemoveListener("RefreshTaskInfo", RefreshTaskInfo);
            Messenger.RemoveListener("RefreshTasnkWndTagStatus", RefreshWndStatusAfterBreakMarriage);
            Messenger<GameMsg_S2C_RefreshCoupleQuestRes>.RemoveListener("RefreshCoupleQuestRes", RefreshCoupleQuestRes);
            CSingleton<ClientMaster>.Singleton.NotifyMasterConsume -= NotifyMasterConsume;
            CSingleton<ClientMaster>.Singleton.GetAccumuActiveRewardRes -= GetAccumuActiveRewardRes;

            this.tagManager.onChooseHandle -= this.OnChooseTagTaskHandle;
            KeyCtrl.count = 0;
            if (null != mainTaskCtrl)
            {
                mainTaskCtrl.Clear();
            }
            if (null != randomTaskCtrl)
            {
                randomTaskCtrl.Clear();
            }
            // TaskChangeEvent is unsubscribed before the drives are removed, so no later task
            // change can re-show a point whose drive is already gone.
            CSingleton<ClientTask>.Singleton.TaskChangeEvent -= OnTaskEvent;
            RemoveFromRedPoint();
        }

        /// <summary>
        /// Covers every cell in TagArray, including TagArray[6], whose key GetLittleRedPoint
        /// registers in a different way.
        /// </summary>
        private void RemoveFromRedPoint()
        {
            foreach (var item in tagManager.TagArray)
            {
                LittleRedPointManager.Singleton.RemoveEventDrive(item.m_Cell.GetHashCode().ToString());
            }
        }
        
        /// <summary>
        /// Sets the tag's selected look and builds the panel. A tag click reaches only the handler,
        /// because tagManager has already marked the tag itself.
        /// </summary>
        private void SelectTag(int index)
        {
            tagManager.SetSelectedIndex(index);
            OnChooseTagTaskHandle(index);

        }
        /// <summary>
        /// If the couple tab (4) is open, selection first moves to the main tab, so the hidden tab
        /// does not stay selected. The couple tag is then hidden in every case.
        /// </summary>
        private void RefreshWndStatusAfterBreakMarriage()
        {
            if (4 == CurrTagIndex)//情缘界面
            {
                SelectTag(1);//到主线界面
            }
            RefreshLoveTagStatus(false);//隐藏情缘Tab
        }
        
        /// <summary>
        /// Combines the caller's flag with the couple-quest switch. Example: married (true) with
        /// the switch closed (false) hides tab 4.
        /// </summary>
        private void RefreshLoveTagStatus(bool active)
        {
            active &= CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_CoupleQuest);
            tagManager.SetTagStatus(4, active);//情缘开关开始显示情缘任务
        }

        /// <summary>
        /// Hides all six panels first so only the chosen one is visible. It then records the index
        /// in both the static ClientTask.CurrSelectQuestIndex and CurrTagIndex. Index 6, and any
        /// value not listed, matches no branch and leaves all six panels hidden. Response handlers
        /// call this method to rebuild the current tab after a change.
        /// </summary>
        private void OnChooseTagTaskHandle(int index)
        {
            this.mainTaskCtrl.HidePanel();
            this.activeTaskCtrl.HidePanel();
            this.monthlyTaskCtrl.HidePanel();
            this.masterTaskCtrl.HidePanel();
            this.coupleTaskCtrl.HidePanel();
            this.familyTaskCtrl.HidePanel();
            ClientTask.CurrSelectQuestIndex = index;
            CurrTagIndex = index;
            if (1 == index)
            {
                this.mainTaskCtrl.ChooseHandle(this);
            }
            else if (2 == index)
            {
                this.activeTaskCtrl.ChooseHandle(this);
            }
            else if (3 == index)
            {
                this.monthlyTaskCtrl.ChooseHandle(this);
            }
            else if (4 == index)
            {
                this.coupleTaskCtrl.ChooseHandle(this);
            }
            else if (5 == index)
            {
                this.familyTaskCtrl.ChooseHandle(this);
            }
            else if (7 == index)
            {
                this.masterTaskCtrl.ChooseHandle(this);
            }
        }


        #region reload click
        /// <summary>
        /// Closes the window, resets the static selection to tab 1 with key level 0, and reopens
        /// the previous UI given by PreUIID. It then unloads the Aot package assets and any unused
        /// resources.
        /// </summary>
        private void ClockCoBackBtn(GameObject go)
        {
            Close();
            ClientTask.CurrSelectQuestIndex = 1;
            ClientTask.CurrSelectKeyLevel = 0;
            UIManager.ShowUISync(PreUIID, UIID, true, null, this.UIID);
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.AotPackage);
            Resources.UnloadUnusedAssets();
        }
        private void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.Task, UIFlag.none);
        }
        #endregion

        /// <summary>
        /// isRefreshSlider is not used. When the KeyCtrl has no Config, nothing is refreshed.
        /// </summary>
        private void RefreshMainInfo(KeyCtrl ctr, bool isRefreshSlider)
        {
            var config = ctr.Config;
            if (config != null)
            {
                mainTaskCtrl.RefreshKeyStatus(ctr);
                mainTaskCtrl.RefreshInfo(config);
            }
        }

        private void RefreshRandomItemStatus(RandomItemCtrl ctrl, bool isMoveForward)
        {
            Debug.Log("RefreshRandomItemStatus");
        }

        /// <summary>
        /// Current tab number: 1 main, 2 active, 3 monthly, 4 couple, 5 family, 7 master, as mapped
        /// in OnChooseTagTaskHandle. It stays 0 until OnShowWnd selects a tab.
        /// </summary>
        private int CurrTagIndex = 0;
        private TaskExtendData currExtendData = new TaskExtendData();

        #region Send Message
        /// <summary>
        /// Called by the controllers. The wait indicator stays up until SubmitQuestRes turns it
        /// off.
        /// </summary>
        public void SendMsgSubmitQuest(uint questId)
        {
            CSingleton<ClientTask>.Singleton.SendMsgSubmitQuest(questId);
            UIMessageMgr.ShowMsgWait(true);
        }
        /// <summary>
        /// The active tab has its own entry point because OneKeySubmitQuest() has no case for tab
        /// 2.
        /// </summary>
        public void OneKeySubmitActiveQuest()
        {
            OneKeySubmitQuest(CSingleton<ClientTask>.Singleton.ActiveQuestList);
        }
        /// <summary>
        /// Only tabs 4, 5 and 7 have a batch list here. On any other tab, the call does nothing.
        /// </summary>
        public void OneKeySubmitQuest()
        {
            switch (CurrTagIndex)
            {
                case 4://情缘                    
                    OneKeySubmitQuest(CSingleton<ClientTask>.Singleton.CoupleQuestList);
                    break;
                case 5:
                    OneKeySubmitQuest(CSingleton<ClientTask>.Singleton.FamilyQuestList);
                    break;
                case 7:
                    OneKeySubmitQuest(CSingleton<ClientTask>.Singleton.MasterQuest);
                    break;
            }
        }
        /// <summary>
        /// Collects the IDs of quests in the Completed state. Example: quests in states Completed,
        /// some other state, and Completed send a batch of two IDs. A null list, or one with no
        /// completed quests, sends nothing and shows no wait indicator.
        /// </summary>
        private void OneKeySubmitQuest(List<ClientQuestData> ativeQuestList)
        {
            List<uint> qids = new List<uint>();
            if (ativeQuestList != null)
            {
                foreach (var item in ativeQuestList)
                {
                    if (item.EState == eQuestState.eQuestState_Completed)
                    {
                        qids.Add(item.QuestID);
                    }
                }
            }
            if (qids.Count > 0)
            {
                SendMsgBatchSubmitQuest(qids);
            }
        }
        private void SendMsgBatchSubmitQuest(List<uint> questIds)
        {
            CSingleton<ClientTask>.Singleton.SendMsgBatchSubmitQuest(questIds);
            UIMessageMgr.ShowMsgWait(true);
        }
        /// <summary>
        /// On code 0, the rewards are read locally by quest ID, shown in the reward window, and the
        /// current tab is rebuilt. Any other code is shown as a tip looked up by ID. The wait
        /// indicator is turned off even when msg is null.
        /// </summary>
        private void SubmitQuestRes(GameMsg_S2C_SubmitQuestRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0)
                {
                    var items = CSingleton<ClientTask>.Singleton.GetQuestRewardById(msg.m_nQuestID);
                    var rewardItems = new List<RewardItemElem>();
                    for (int i = 0, length = items.Count; i < length; i++)
                    {
                        RewardItemElem reward = new RewardItemElem();
                        reward.m_nItemID = items[i].ItemID;
                        reward.m_nCount = items[i].Count;
                        reward.m_nMatune = items[i].MatureTimestamp;
                        rewardItems.Add(reward);
                    }
                    UIManager.ShowUISync(UIFlag.ui_item_reward, rewardItems);
                    OnChooseTagTaskHandle(CurrTagIndex);
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        public void GetRewardBox(uint val)
        {
            CSingleton<ClientTask>.Singleton.SendMsgGetQuestReward(val);
            UIMessageMgr.ShowMsgWait(true);
        }
        /// <summary>
        /// m_nActivenessScore both marks which box is claimed and is the key into Config_t_active.
        /// The reward string is chosen by the role's sex. A non-zero code is shown through
        /// ShowMessageTips as plain text, not looked up by ID.
        /// </summary>
        public void GetRewardBoxRes(GameMsg_S2C_GetQuestRewardRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0)
                {
                    activeTaskCtrl.RefreshBoxStatusByVal(msg.m_nActivenessScore);
                    var itemActiveConfig = Config_t_active.Singleton.GetConfig(msg.m_nActivenessScore);
                    if (itemActiveConfig != null)
                    {
                        var str = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? itemActiveConfig.f_RewardMale : itemActiveConfig.f_RewardFemale;
                        var items = GameHelper.ParseRewardItems(str);
                        UIManager.ShowUISync(UIFlag.ui_item_reward, items);
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(msg.m_nMsgCode.ToString());
                }
            }
            UIMessageMgr.ShowMsgWait(false);
        }
        #endregion

        #region 随机任务
        public void DeleteRandomTask(uint id)
        {
            CSingleton<ClientTask>.Singleton.SendMsgDeleteRandQuest(id);
            UIMessageMgr.ShowMsgWait(true);
        }
        /// <summary>
        /// Success rebuilds the current tab, and failure shows the code as a tip ID. In both cases
        /// the wait indicator is turned off.
        /// </summary>
        private void DeleteRandomTaskRes(GameMsg_S2C_DeleteRandQuestRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0)
                {
                    // This refreshes the currently selected tab.
                    OnChooseTagTaskHandle(CurrTagIndex);
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }
            UIMessageMgr.ShowMsgWait(false);
        }
        public void RefreshRandTask()
        {
            CSingleton<ClientTask>.Singleton.SendMsgRandQuest();
            UIMessageMgr.ShowMsgWait(true);
        }
        /// <summary>
        /// Success does nothing beyond turning off the wait indicator. Only error codes are shown.
        /// </summary>
        private void RefreshRandTaskRes(GameMsg_S2C_RandQuestRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode != 0)
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }
            UIMessageMgr.ShowMsgWait(false);
        }
        #endregion

        #region 情缘
        public void RandomCoupleQuest()
        {
            CSingleton<ClientTask>.Singleton.SendMsgRandomCoupleQuest();
            UIMessageMgr.ShowMsgWait(true);
        }
        private void RandomCoupleQuestRes(GameMsg_S2C_RandCoupleQuestRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode != 0)
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }
            UIMessageMgr.ShowMsgWait(false);
        }
        /// <summary>
        /// The quest ID and the max-quality flag are packed into the request. The wait indicator is
        /// turned off in RefreshCoupleQuestRes.
        /// </summary>
        public void RefreshCoupleQuest(uint questId, bool isMaxQua)
        {
            GameMsg_C2S_RefreshCoupleQuest msg = new GameMsg_C2S_RefreshCoupleQuest();
            msg.m_nQuestID = questId;
            msg.m_bMaxQuality = isMaxQua;
            CSingleton<ClientTask>.Singleton.SendMsgRefreshCoupleQuest(msg);
            UIMessageMgr.ShowMsgWait(true);
        }
        /// <summary>
        /// On success, the couple quest tips window is closed. A non-zero code is shown as plain
        /// text.
        /// </summary>
        private void RefreshCoupleQuestRes(GameMsg_S2C_RefreshCoupleQuestRes res)
        {
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageTips(res.m_nMsgCode.ToString());
            }
            else
            {
                UIManager.HideUIWnd(UIFlag.ui_couple_quest_tips);
            }

            UIMessageMgr.ShowMsgWait(false);
        }
        #endregion

        private void RefreshTaskInfo()
        {
            OnChooseTagTaskHandle(CurrTagIndex);
        }

        /// <summary>
        /// The consumed item type is not used. Any consume notice refreshes the master box.
        /// </summary>
        private void NotifyMasterConsume(Config_t_consume.eConsumeItemType consumeItemType)
        {
            masterTaskCtrl.RefreshBox();
        }

        /// <summary>
        /// activeId is matched against f_ActiveValue in the master active config. The reward string
        /// is then chosen by the role's sex and shown before the master box is refreshed.
        /// </summary>
        private void GetAccumuActiveRewardRes(ushort activeId)
        {
            Item_t_master_active cur = Config_t_master_active.Singleton.Array.FirstOrDefault(s=>s.f_ActiveValue == activeId);
            UI_ItemRewardWnd.Create(
                GameHelper.ParseRewardItems(
                    CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)Sex_Type.Boy ? cur.f_RewardMale : cur.f_RewardFemale));
            masterTaskCtrl.RefreshBox();
        }

        /// <summary>
        /// Subscribed in RegisterMessage rather than OnShowWnd. Rewards from all the quest IDs are
        /// concatenated without merging, so two quests that each give item X ×1 produce two
        /// entries. The current tab's controller is then rerun directly through ChooseHandle,
        /// without first hiding the other panels.
        /// </summary>
        private void BatchSubmitQuestRes(List<uint> questIds)
        {
            var items = new List<ClientItemData>();
            for (int i = 0, length = questIds.Count; i < length; i++)
            {
                items.AddRange(CSingleton<ClientTask>.Singleton.GetQuestRewardById(questIds[i]));
            }
            var rewardItems = new List<RewardItemElem>();
            for (int i = 0, length = items.Count; i < length; i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.m_nItemID = items[i].ItemID;
                reward.m_nCount = items[i].Count;
                reward.m_nMatune = items[i].MatureTimestamp;
                rewardItems.Add(reward);
            }
            UIManager.ShowUISync(UIFlag.ui_item_reward, rewardItems);
            switch (CurrTagIndex)
            {
                case 1:
                    this.mainTaskCtrl.ChooseHandle(this);
                    break;
                case 2:
                    this.activeTaskCtrl.ChooseHandle(this);
                    break;
                case 3:
                    this.monthlyTaskCtrl.ChooseHandle(this);
                    break;
                case 4:
                    this.coupleTaskCtrl.ChooseHandle(this);
                    break;
                case 5:
                    this.familyTaskCtrl.ChooseHandle(this);
                    break;
                case 7:
                    this.masterTaskCtrl.ChooseHandle(this);
                    break;
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Yields one red point per tag cell 0 to 6, each at offset (63, 0). The first six are
        /// keyed by the cell's hash code, which matches the keys OnTaskEvent shows. The seventh
        /// passes IsMasterTaskRedPointShow instead. Because this is an iterator, the closing
        /// OnTaskEvent call runs only when the caller enumerates past the last yield, and that call
        /// sets the initial states.
        /// </summary>
        public IEnumerable<LittleRedPoint> GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.Task, tagManager.TagArray[0].m_Cell.transform, 100, new Vector3(63f, 0f), tagManager.TagArray[0].m_Cell.GetHashCode().ToString());
            yield return new LittleRedPoint(eFuncOpenKey.Task, tagManager.TagArray[1].m_Cell.transform, 100, new Vector3(63f, 0f), tagManager.TagArray[1].m_Cell.GetHashCode().ToString());
            yield return new LittleRedPoint(eFuncOpenKey.Task, tagManager.TagArray[2].m_Cell.transform, 100, new Vector3(63f, 0f), tagManager.TagArray[2].m_Cell.GetHashCode().ToString());
            yield return new LittleRedPoint(eFuncOpenKey.Task, tagManager.TagArray[3].m_Cell.transform, 100, new Vector3(63f, 0f), tagManager.TagArray[3].m_Cell.GetHashCode().ToString());
            yield return new LittleRedPoint(eFuncOpenKey.Task, tagManager.TagArray[4].m_Cell.transform, 100, new Vector3(63f, 0f), tagManager.TagArray[4].m_Cell.GetHashCode().ToString());
            yield return new LittleRedPoint(eFuncOpenKey.Task, tagManager.TagArray[5].m_Cell.transform, 100, new Vector3(63f, 0f), tagManager.TagArray[5].m_Cell.GetHashCode().ToString());
            yield return new LittleRedPoint(eFuncOpenKey.Task, tagManager.TagArray[6].m_Cell.transform, 100, new Vector3(63f, 0f), CSingleton<ClientTask>.Singleton.IsMasterTaskRedPointShow);
            OnTaskEvent(true);
        }

    }
}
