/*
 * Shows the first entry of ClientTask.FishQuestList. Each show fills the target cell, rebuilds
 * reward icons for the player's sex and picks the claim or received button by quest state.
 * Claiming sends a submit request. The SubmitQuestRes reply, filtered by quest ID, swaps the
 * buttons and opens the reward popup. Clicking a target cell opens the fish info window.
 */
using Common;
using ClientData;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using Utility = JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FishingQuestWnd : UIWndBase, UI_Cell_FishingQuestTarget.IHandler
    {
        private List<Item_t_quest> m_FishingQuestList = new List<Item_t_quest>();
        private List<ClientQuestData> QuestDataList = new List<ClientQuestData>();

        [SerializeField]    UITexture m_Tex_BG = null;
        [SerializeField]    UISprite m_BtnClose = null;
        [SerializeField]    UI_Cell_FishingQuestTarget m_questTarget = null;
        [SerializeField]    UIGrid m_RewardGrid = null;
        [SerializeField]    UIGrid m_TaskGrid = null;
        [SerializeField]    GameObject m_Btn_GetReward = null;
        [SerializeField]    GameObject m_Btn_HaveReceived = null;
        private Item_t_quest m_FishingQuest;
        /// <summary>
        /// Read once on awake; chooses between the male and female reward strings.
        /// </summary>
        private Sex_Type roleSex;
        private ClientQuestData curQuest;
        private MainImageAssetItem bgAsset;

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_fishing, UIFlag.ui_fishing_quest);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_fishing_quest;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            roleSex =Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;

            UIEventListener.Get(m_BtnClose.cachedGameObject).onClick = OnCloseClick;
            UIEventListener.Get(m_Btn_GetReward).onClick = OnRewardClick;

            // 加载背景
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("UI_BG/", "idol_road_popwnd");
                // 延迟加载
                bgAsset.Load(() =>
                {
                    m_Tex_BG.mainTexture = bgAsset.TexObject;
                });
            }
        }

        /// <summary>
        /// Only the first quest is shown. An empty list logs an error and leaves the earlier
        /// curQuest and grid unchanged.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            QuestDataList = Utility.CSingleton<ClientTask>.Singleton.FishQuestList;

            if (QuestDataList.Count>0)
            {
                curQuest = QuestDataList[0];

                m_questTarget.Init(this, curQuest);


                ShowReward();

                OnBtnStateChoose();
            }
            else
            {
                Debug.LogError("QuestDataCountError");
            }
        }

        /// <summary>
        /// Reward icons are added to the grid each time the window is shown, after clearing
        /// earlier children.
        /// </summary>
        void ShowReward()
        {
            // Uses the first list entry, the same quest as curQuest, and OnRewardClick and
            // OnGetRewardRes read this config.
            m_FishingQuest = Config_t_quest.Singleton.GetConfig (QuestDataList[0].QuestID);

            // Destroys old icons from the last child index down before adding new ones.
            for (int c = m_RewardGrid.transform.childCount - 1; c >= 0; --c)
                NGUITools.Destroy(m_RewardGrid.transform.GetChild(c).gameObject);

            List<GameHelper.RewardItem> rewardItemList = GameHelper.ParseRewards(roleSex == Sex_Type.Boy ? m_FishingQuest.f_MaleReward : m_FishingQuest.f_FemaleReward);

            for (int i = 0, imax = rewardItemList.Count; i < imax; ++i)
            {
                ClientItemData itemData = ClientItemData.CreateItem(rewardItemList[i].ItemID, (uint)rewardItemList[i].ItemCount);
                // Rewards for which CreateItem returns null are skipped, so the grid can have
                // fewer icons than parsed rewards.
                if (itemData != null)
                {
                    var item = NGUITools.AddChild(m_RewardGrid.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
                    item.Show(itemData);
                }
            }
            
        }

        /// <summary>
        /// Submits only when progress has reached the config target and the state is Completed.
        /// Progress 4 of 5, for example, returns silently.
        /// </summary>
        void OnRewardClick(GameObject go)
        {
            if (curQuest == null)
            {
                UIMessageMgr.ShowMessageTips("curFishQuest Error");
                return;
            }

            if (curQuest.Progress < m_FishingQuest.f_Value)
                return;

            if (curQuest.EState != eQuestState.eQuestState_Completed)
                return;

            UIMessageMgr.ShowMsgWait(true, "");

            Utility.CSingleton<ClientTask>.Singleton.SendMsgSubmitQuest(curQuest.QuestID);



        }

        /// <summary>
        /// HasReward shows only the received marker. Accepted greys the claim button and Completed
        /// makes it white. Any other state keeps the button's current colour.
        /// </summary>
        void OnBtnStateChoose()
        {
            if(curQuest.EState ==  eQuestState.eQuestState_HasReward)
            {
                m_Btn_GetReward.SetActive(false);
                m_Btn_HaveReceived.SetActive(true);
                return;
            }
            m_Btn_GetReward.SetActive(true);
            m_Btn_HaveReceived.SetActive(false);

            if (curQuest.EState == eQuestState.eQuestState_Accepted)
            {
                m_Btn_GetReward.GetComponent<UISprite>().color = Color.black;
            }

            if (curQuest.EState == eQuestState.eQuestState_Completed)
            {
                m_Btn_GetReward.GetComponent<UISprite>().color = Color.white;
            }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Common.Messenger.Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", OnGetRewardRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", OnGetRewardRes);
        }

        void OnGetRewardRes(GameMsg_S2C_SubmitQuestRes msg)
        {
            // Cleared before the ID check, so any submit reply removes the overlay.
            UIMessageMgr.ShowMsgWait(false, "");

            // Another window's quest: its reply is not this window's.
            if (m_FishingQuest.f_TaskId != msg.m_nQuestID)
            {
                return;
            }

            //检测是否成功
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
                return;
            }
    
            //弹出奖励预览
            List<RewardItemElem> rewardItemList = GameHelper.ParseRewardItems(roleSex == Sex_Type.Boy ? m_FishingQuest.f_MaleReward : m_FishingQuest.f_FemaleReward);

            // Swaps the buttons on success without waiting for a quest state refresh.
            m_Btn_GetReward.SetActive(false);
            m_Btn_HaveReceived.SetActive(true);

            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, rewardItemList);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
                this.m_Tex_BG.mainTexture = null;
            }
        }

        public void OnCloseClick(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// A cell without item data does nothing.
        /// </summary>
        public void OnClickCell(UI_Cell_FishingQuestTarget w)
        {
            if (w != null && w.ItemData != null)
            {
                UI_FishInfoWnd.Create(w.ItemData);
            }
        }
    }

}
