/*
 * Displays one quest row and handles claiming its reward. ShowUI must run first: it stores the
 * quest, takes the reward list matching the player's sex from the quest config, and fills the
 * icon, count, description and progress. It then shows one widget per state: claim button,
 * received marker or invite button. The claim button sends a submit request for the stored quest.
 * Every cell subscribes to the same server response in Awake, and OnGetRewardRes updates only the
 * cell whose quest id matches.
 */
using System;
using System.Collections.Generic;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_DreamIsLandTaskCell : UI_BaseWidget
    {
        [SerializeField] private GameObject m_IconBg;
        [SerializeField] private UITextureEx m_ItemBg;
        [SerializeField] private UILabel m_ItemCount;
        [SerializeField] private UILabel m_LblTaskName;
        [SerializeField] private UILabel m_LblTaskTimes;
        [SerializeField] private UISprite m_BtnInvite;
        [SerializeField] private UILabel m_LblInvite;
        [SerializeField] private GameObject m_BtnReward;
        [SerializeField] private GameObject m_ObjReceived;

        private List<RewardItemElem> rewardList = new List<RewardItemElem>();
        private ClientItemData itemInfo;
        private ClientQuestData questData;

        private void Awake()
        {
            UIEventListener.Get(m_IconBg).onClick = OnClickItem;
            UIEventListener.Get(m_BtnReward).onClick = OnClickBtnReward;

            // Every live cell gets each SubmitQuestRes, so the quest id check in OnGetRewardRes
            // decides which cell reacts; OnDestroy removes the listener again.
            Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", OnGetRewardRes);
        }

        private void OnDestroy()
        {
            Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", OnGetRewardRes);
        }

        private void OnClickItem(GameObject go)
        {
            // The item info window opens only when itemInfo has been set; otherwise the click does
            // nothing.
            if (itemInfo != null)
                UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, itemInfo);
        }

        private void OnClickBtnReward(GameObject go)
        {
            // questData is assigned only in ShowUI, so this click assumes ShowUI has already
            // filled the cell.
            CSingleton<ClientTask>.Singleton.SendMsgSubmitQuest(questData.QuestID);
        }

        public void ShowUI(ClientQuestData taskInfo)
        {
            questData = taskInfo;
            rewardList = new List<RewardItemElem>();
            // The lines below read rewardList[0], so the chosen list needs at least one entry; a
            // sex other than Boy or Girl keeps the fresh empty list.
            switch (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex)
            {
                case Sex_Type.Boy:
                    rewardList = Config_t_quest.Singleton.GetConfig(questData.QuestID).MaleReward;
                    break;
                case Sex_Type.Girl:
                    rewardList = Config_t_quest.Singleton.GetConfig(questData.QuestID).FemaleReward;
                    break;
            }
            gameObject.SetActive(true);

            m_ItemBg.SetIconTexture(rewardList[0].m_nItemID);
            m_ItemCount.text = string.Format("x{0}", rewardList[0].m_nCount);
            m_LblTaskName.text = questData.ConfigData.f_Describe;
            m_LblTaskTimes.text = string.Format("{0}/{1}", questData.Progress, questData.ConfigData.f_Value);
            // These three flags are exclusive per state: Completed shows the claim button,
            // HasReward the received marker, Accepted the invite button; any other state hides all
            // three.
            m_BtnReward.SetActive(questData.EState == eQuestState.eQuestState_Completed);
            m_ObjReceived.SetActive(questData.EState == eQuestState.eQuestState_HasReward);
            m_BtnInvite.gameObject.SetActive(questData.EState == eQuestState.eQuestState_Accepted);

            if (questData.EState == eQuestState.eQuestState_Accepted)
            {
                m_BtnInvite.color = Color.black;
                m_LblInvite.text = Localization.Get("完成");
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnGetRewardRes(GameMsg_S2C_SubmitQuestRes msg)
        {
            // The wait indicator is hidden for every response, even one meant for another cell's
            // quest.
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode == 0)
            {
                if (questData.ConfigData.f_TaskId == msg.m_nQuestID)
                {
                    m_BtnReward.SetActive(false);
                    m_ObjReceived.SetActive(true);
                    UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, rewardList);
                }
            }
            else
            {
                // The error code is turned into a string and used as the localization key for the
                // message box.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }
    }
}
