/*
 * Shows a compact world-map list of up to three accepted or completed quests that can be folded
 * and unfolded. RefreshList rebuilds listShow from the main, branch and client quest lists in
 * priority order, and RefeshTaskInfo copies it into the cells and the gift tip. The fold state is
 * toggled by the button, kept in PlayerPrefs and played out by three tweens. SendMsg submits a
 * quest, and the matching server result shows the rewards or an error and triggers a refresh.
 */
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_World_Simp_TaskWnd : UIWndBase
    {
        /// <summary>
        /// PlayerPrefs key that holds the fold state as 1 or 0.
        /// </summary>
        private const string StrSimpTaskChange = "SimpTaskChange";
        #region UI_VARS

        [SerializeField]
        private UIGrid grid;
        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private TweenPosition tweenPosRoot;
        [SerializeField]
        private TweenPosition tweenPosBtn;
        [SerializeField]
        private TweenRotation tweenRotRoot;

        [SerializeField]
        private GameObject btnChange;
        [SerializeField]
        private GameObject giftTips;
        #endregion
        private bool isClickChange;
        private List<UI_Cell_World_Simp_Task> listTask = new List<UI_Cell_World_Simp_Task>();
        private List<ClientQuestData> listShow = new List<ClientQuestData>();
        /// <summary>
        /// ID of the quest awaiting a submit result. 0 means none, and results for any other ID
        /// show no rewards.
        /// </summary>
        private uint sendQuestId = 0;

        #region WND DEFAULT METHOD
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_world_simp_task;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnChange).onClick = OnClickChange;
            base.transform.Find("Panel/Left").AddComponent(ESafeArea.Left);
        }
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("RefreshTaskInfo", RefreshList);
            Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", OnGetRewardRes);
            CSingleton<ClientSetting>.Singleton.ActHideWorldTaskTips += ActHideWorldTaskTips;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("RefreshTaskInfo", RefreshList);
            Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", OnGetRewardRes);
            CSingleton<ClientSetting>.Singleton.ActHideWorldTaskTips -= ActHideWorldTaskTips;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Three cells match the at most three quests RefreshList can put in listShow.
            for (int i = 0; i < 3; i++)
            {
                GameObject cell = NGUITools.AddChild(grid.gameObject, cellPrefab);
                listTask.Add(cell.GetComponent<UI_Cell_World_Simp_Task>());
            }
            grid.Reposition();
            RefreshList();
            // The saved fold state is read after RefreshList, so the RefeshTaskInfo call inside
            // TweenPlay redoes the gift tip with the saved state.
            isClickChange = PlayerPrefs.GetInt(StrSimpTaskChange, 0) == 1;
            TweenPlay();
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
        #endregion
        #region MONO DEFAULT METHOD
        void OnClickChange(GameObject go)
        {
            isClickChange = !isClickChange;
            TweenPlay();
            PlayerPrefs.SetInt(StrSimpTaskChange, isClickChange ? 1 : 0);
        }
        void TweenPlay()
        {
            if (isClickChange)
            {
                tweenPosRoot.PlayForward();
                tweenPosBtn.PlayForward();
                tweenRotRoot.PlayForward();
            }
            else
            {
                tweenPosRoot.PlayReverse();
                tweenPosBtn.PlayReverse();
                tweenRotRoot.PlayReverse();
            }
            // Refreshing after the tweens updates the gift tip, which depends on isClickChange.
            RefeshTaskInfo();
        }
        #endregion
        #region VIEW FACILITIES
        /// <summary>
        /// 排序后取最前面3条
        /// </summary>
        void RefreshList()
        {
            listShow.Clear();
            // The call order sets priority, because each AddListShow call caps the shared listShow
            // total. Main quests fill it up to 1, branch quests up to 2, and the client lists up
            // to 3.
            AddListShow(Config_t_quest.Singleton.MainList, true);
            AddListShow(Config_t_quest.Singleton.BranchList, false);
            AddListShow(CSingleton<ClientTask>.Singleton.ActiveQuestList);
            AddListShow(CSingleton<ClientTask>.Singleton.RandQuestList);
            AddListShow(CSingleton<ClientTask>.Singleton.FamilyQuestList);
            AddListShow(CSingleton<ClientTask>.Singleton.FishQuestList);
            AddListShow(CSingleton<ClientTask>.Singleton.CourtyardLevelQuestList);
            AddListShow(CSingleton<ClientTask>.Singleton.CourtyardDailyQuestList);
            RefeshTaskInfo();
            ActHideWorldTaskTips();
        }
        void RefeshTaskInfo()
        {
            giftTips.SetActive(false);
            for (int i = 0; i < listTask.Count; i++)
                listTask[i].gameObject.SetActive(i < listShow.Count);
            for (int i = 0; i < listShow.Count; i++)
            {
                listTask[i].TaskInfo(listShow[i], this);
                // The gift tip shows only while expanded and a completed quest is listed.
                if (!isClickChange && listShow[i].EState == eQuestState.eQuestState_Completed)
                {
                    giftTips.SetActive(true);
                }
            }
        }
        /// <summary>
        /// 加入显示列表
        /// </summary>
        void AddListShow(List<Item_t_quest> questDatas, bool isMain)
        {
            // The cap counts everything already in listShow, not just this list. With one main
            // quest listed, branch quests add at most one more.
            int maxCount = isMain ? 1 : 2;
            foreach (var item in questDatas)
            {
                // Only quests the client knows and that are accepted or completed are taken, and
                // the loop stops once the cap is reached.
                ClientQuestData questData = CSingleton<ClientTask>.Singleton.GetQuestInfoById(item.f_TaskId);
                if (questData != null)
                {
                    if (questData.EState == eQuestState.eQuestState_Accepted ||
                        questData.EState == eQuestState.eQuestState_Completed)
                    {
                        if (listShow.Count >= maxCount)
                            break;
                        listShow.Add(questData);
                    }
                }
            }
        }
        /// <summary>
        /// 加入显示列表，排序后面 3 个
        /// </summary>
        void AddListShow(List<ClientQuestData> questDatas)
        {
            // Sorts the passed list in place, so the ClientTask list itself is reordered:
            // completed quests come first, then ascending task ID. A completed quest with ID 500
            // keys to 500 and an accepted one with ID 200 keys to 10000200, so the completed one
            // leads.
            questDatas.Sort((x, y) =>
            {
                long id1 = (x.EState == eQuestState.eQuestState_Completed ? 0 : 10000000) + x.ConfigData.f_TaskId;
                long id2 = (y.EState == eQuestState.eQuestState_Completed ? 0 : 10000000) + y.ConfigData.f_TaskId;
                return id1.CompareTo(id2);
            });
            foreach (var item in questDatas)
            {
                // Stops once listShow holds three quests.
                if (listShow.Count > 2)
                    return;
                if (item.EState == eQuestState.eQuestState_Accepted ||
                    item.EState == eQuestState.eQuestState_Completed)
                    listShow.Add(item);
            }
        }

        public void SendMsg(uint questId)
        {
            // Remembered so OnGetRewardRes can tell this submit's result from others.
            sendQuestId = questId;
            CSingleton<ClientTask>.Singleton.SendMsgSubmitQuest(questId);
            UIMessageMgr.ShowMsgWait(true);
        }
        private void OnGetRewardRes(GameMsg_S2C_SubmitQuestRes msg)
        {
            // The wait indicator is cleared for any submit result, whether it matches or not.
            UIMessageMgr.ShowMsgWait(false);
            if (sendQuestId == msg.m_nQuestID)
            {
                sendQuestId = 0;
                // Code 0 is success and shows the quest's male or female reward list. Any other
                // code is shown as a localized message keyed by the code.
                if (msg.m_nMsgCode == 0)
                {
                    var config = Config_t_quest.Singleton.GetConfig(msg.m_nQuestID);
                    List<RewardItemElem> list = GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy
    ? config.f_MaleReward : config.f_FemaleReward);
                    UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, list, UIFlag.none);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
                }
            }
            // The list is rebuilt after every submit result, since quest states may have changed.
            RefreshList();
        }

        void ActHideWorldTaskTips()
        {
            // The panel and its button are hidden when the setting hides world task tips or when
            // no quest is listed. This runs on the setting's event and after each refresh.
            var isOutline = CSingleton<ClientSetting>.Singleton.IsHideWorldTaskTips || listShow.Count == 0;
            tweenPosRoot.gameObject.SetActive(!isOutline);
            btnChange.SetActive(!isOutline);
        }
        #endregion
    }
}
