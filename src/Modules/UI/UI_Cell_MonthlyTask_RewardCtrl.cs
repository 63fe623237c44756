/*
 * Drives one node of the monthly activity track: up to three reward slots (common, golden, double
 * card), the node marker and its level, the progress bar segment around the node, and an extra
 * reward counter on the last node. Show resets the layout and reads the node's stage and the
 * player's activeLevel from ClientTask. From those and the claimed-reward lists it sets each
 * slot's grey, lock and tick state. OnClickItem reuses those visible states to choose between
 * sending a claim for this stage and opening item info. ShowProgressBar sizes the bar from the
 * stages of the neighbouring nodes.
 */
using System;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using JallaRa;
using Modules.UI;
using System.Linq;

namespace Modules.UI
{
    public class UI_Cell_MonthlyTask_RewardCtrl : MonoBehaviour
    {
        [SerializeField]
        UI_Cell_MonthlyTask_RewardItem m_CommonReward;
        [SerializeField]
        UI_Cell_MonthlyTask_RewardItem m_GoldenReward;
        [SerializeField]
        UI_Cell_MonthlyTask_RewardItem m_DoubleCardReward;
        [SerializeField]
        UISprite m_Level_Node;
        [SerializeField]
        UILabel m_Label_Level_Node;
        [SerializeField]
        UISprite m_Progressbar_Value;
        [SerializeField]
        UISprite m_Progressbar_Bg;
        [SerializeField]
        UI_Task_Monthly_AddtionalReward m_AdditionalReward;
        /// <summary>
        /// Parsed rewards for the three slots. They are kept so that a click on a slot that cannot
        /// be claimed can open the item info window.
        /// </summary>
        RewardItemElem commonReward;
        RewardItemElem goldenReward;
        RewardItemElem doubleCardReward;
        /// <summary>
        /// The node's activity stage. It is both the claim key sent with SendMsgGetMonthQuestReward
        /// and the value looked up in each claimed-reward list.
        /// </summary>
        uint stage;
        /// <summary>
        /// Node sprite names: the default look while activeLevel is below the stage, the reached
        /// look otherwise.
        /// </summary>
        string str_Node_Default = "progressBar3";
        string str_Node_Reached = "progressBar2";

        /// <summary>
        /// Restores the default layout: all slots and the extra reward hidden, a full 134-wide
        /// background and a hidden value bar. Show calls it first so the stage-0 layout or a slot
        /// from an earlier Show does not carry over.
        /// </summary>
        void Initialized()
        {
            m_CommonReward.gameObject.SetActive(false);
            m_GoldenReward.gameObject.SetActive(false);
            m_DoubleCardReward.gameObject.SetActive(false);
            m_Level_Node.spriteName = str_Node_Default;
            m_Progressbar_Bg.width = 134;
            m_Progressbar_Bg.transform.localPosition = new Vector3(0, 64, 0);
            m_Progressbar_Value.gameObject.SetActive(false);
            m_Progressbar_Value.width = 2;
            m_Progressbar_Value.transform.localPosition = new Vector3(-66.5f, 64.11f, 0);
            m_AdditionalReward.gameObject.SetActive(false);
            m_AdditionalReward.m_Desc_Obj.SetActive(false);
        }

        private void Awake()
        {
            UIEventListener.Get(m_CommonReward.gameObject).onClick = OnClickItem;
            UIEventListener.Get(m_GoldenReward.gameObject).onClick = OnClickItem;
            UIEventListener.Get(m_DoubleCardReward.gameObject).onClick = OnClickItem;
        }

        /// <summary>
        /// A slot sends a claim only when its stage is not yet in the matching claimed list, its
        /// lock is hidden and its grey mask is hidden (activeLevel has reached the stage). Any
        /// other click only previews the reward item.
        /// </summary>
        private void OnClickItem(GameObject go)
        {
            if (go == m_CommonReward.gameObject)
            {
                if (!CSingleton<ClientTask>.Singleton.questMonthInfo.m_listCommon.Contains(stage) &&
                    !m_CommonReward.m_Lock.gameObject.activeSelf &&
                    !m_CommonReward.m_Sprite_Grey.gameObject.activeSelf)
                {
                    CSingleton<ClientTask>.Singleton.SendMsgGetMonthQuestReward(MonthQuestRewardType.RewardType_Comm, stage);
                }
                else
                {
                    UI_ItemInfoWnd.Create(commonReward.m_nItemID, commonReward.m_nCount, commonReward.m_nMatune);
                }
            }
            else if (go == m_GoldenReward.gameObject)
            {
                if (!CSingleton<ClientTask>.Singleton.questMonthInfo.m_listGold.Contains(stage) &&
                !m_GoldenReward.m_Lock.gameObject.activeSelf &&
                !m_GoldenReward.m_Sprite_Grey.gameObject.activeSelf)
                {
                    CSingleton<ClientTask>.Singleton.SendMsgGetMonthQuestReward(MonthQuestRewardType.RewardType_Gold, stage);
                }
                else
                {
                    UI_ItemInfoWnd.Create(goldenReward.m_nItemID, goldenReward.m_nCount, goldenReward.m_nMatune);
                }
            }
            else if (go == m_DoubleCardReward.gameObject)
            {
                if (!CSingleton<ClientTask>.Singleton.questMonthInfo.m_listDoubleCard.Contains(stage) &&
                !m_DoubleCardReward.m_Lock.gameObject.activeSelf &&
                !m_DoubleCardReward.m_Sprite_Grey.gameObject.activeSelf)
                {
                    CSingleton<ClientTask>.Singleton.SendMsgGetMonthQuestReward(MonthQuestRewardType.RewardType_Double, stage);
                }
                else
                {
                    UI_ItemInfoWnd.Create(doubleCardReward.m_nItemID, doubleCardReward.m_nCount, doubleCardReward.m_nMatune);
                }
            }
        }

        public void Show(Item_t_quest_monthly info)
        {
            Initialized();
            stage = info.f_ActivityStage;
            // Reward strings are chosen by the player's sex. An empty string leaves the slot
            // hidden as Initialized left it.
            string reward = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? info.f_RewardM : info.f_RewardWM;

            if (reward != "")
            {
                commonReward = new RewardItemElem(reward);
                m_CommonReward.gameObject.SetActive(true);
                m_CommonReward.m_Lock.SetActive(false);
                m_CommonReward.m_ItemIcon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(commonReward.m_nItemID).f_IconName, true);
                m_CommonReward.m_Amount.text = commonReward.m_nCount.ToString();
                // Grey marks a stage that activeLevel has not reached. The tick marks a stage
                // already in the claimed list.
                m_CommonReward.m_Sprite_Grey.SetActive(CSingleton<ClientTask>.Singleton.activeLevel < stage);
                m_CommonReward.m_Tick.SetActive(CSingleton<ClientTask>.Singleton.questMonthInfo.m_listCommon.Contains(stage));
            }

            string goldenReward = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? info.f_GoldRewardM : info.f_GoldRewardWM;
            if (goldenReward != "")
            {
                this.goldenReward = new RewardItemElem(goldenReward);
                m_GoldenReward.gameObject.SetActive(true);
                m_GoldenReward.m_Lock.SetActive(false);
                m_GoldenReward.m_ItemIcon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(this.goldenReward.m_nItemID).f_IconName, true);
                m_GoldenReward.m_Amount.text = this.goldenReward.m_nCount.ToString();
                m_GoldenReward.m_Sprite_Grey.SetActive(CSingleton<ClientTask>.Singleton.activeLevel < stage);
                // The golden and double-card slots also show a lock while their tier is inactive,
                // and OnClickItem treats a locked slot as not claimable.
                m_GoldenReward.m_Lock.SetActive(!CSingleton<ClientTask>.Singleton.isGoldenRewardActive());
                m_GoldenReward.m_Tick.SetActive(CSingleton<ClientTask>.Singleton.questMonthInfo.m_listGold.Contains(stage));
            }

            string doubleCardReward = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? info.f_DoubleCardRewardM : info.f_DoubleCardRewardWM;
            if (doubleCardReward != "")
            {
                this.doubleCardReward = new RewardItemElem(doubleCardReward);
                m_DoubleCardReward.gameObject.SetActive(true);
                m_DoubleCardReward.m_Lock.SetActive(false);
                m_DoubleCardReward.m_ItemIcon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(this.doubleCardReward.m_nItemID).f_IconName, true);
                m_DoubleCardReward.m_Amount.text = this.doubleCardReward.m_nCount.ToString();
                m_DoubleCardReward.m_Sprite_Grey.SetActive(CSingleton<ClientTask>.Singleton.activeLevel < stage);
                m_DoubleCardReward.m_Lock.SetActive(!CSingleton<ClientTask>.Singleton.isDoubleCardRewardActive());
                m_DoubleCardReward.m_Tick.SetActive(CSingleton<ClientTask>.Singleton.questMonthInfo.m_listDoubleCard.Contains(stage));
            }

            m_Level_Node.spriteName = CSingleton<ClientTask>.Singleton.activeLevel < stage ? str_Node_Default : str_Node_Reached;
            m_Label_Level_Node.text = stage.ToString();

            Vector3 bgOldPos = m_Progressbar_Bg.transform.localPosition, valueOldPos = m_Progressbar_Value.transform.localPosition;
            // Stage 0 is the first node. It halves the background to 67, moves it right by 33.5
            // (half of 67) and moves the value bar's start to x 0, so only one half of the track
            // remains.
            if (info.f_ActivityStage == 0)
            {
                m_Progressbar_Bg.width = 67;
                m_Progressbar_Bg.transform.localPosition = new Vector3(33.5f, bgOldPos.y, bgOldPos.z);
                m_Progressbar_Value.transform.localPosition = new Vector3(0, bgOldPos.y, bgOldPos.z);
            }

            ShowProgressBar(info, CSingleton<ClientTask>.Singleton.activeLevel);


            // Only the node with the highest stage in the current month's list shows the extra
            // reward.
            if (info.f_ActivityStage == CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().Max(x => x.f_ActivityStage))
            {
                m_AdditionalReward.gameObject.SetActive(true);
                m_AdditionalReward.m_Icon.SetMainTexture("Task/", "gift", true);
                var extraMonthlyTaskConfig = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0];
                // Progress past f_Activitylimit, clamped to 0 because the values are unsigned.
                // Example: activeLevel 130 with a limit of 100 shows 30 over f_RandomActive.
                uint current_quest_num = CSingleton<ClientTask>.Singleton.activeLevel > extraMonthlyTaskConfig.f_Activitylimit
                                                 ? CSingleton<ClientTask>.Singleton.activeLevel - extraMonthlyTaskConfig.f_Activitylimit
                                                 : 0;
                uint max_quest_num = extraMonthlyTaskConfig.f_RandomActive;
                m_AdditionalReward.m_Progress.text = $"{current_quest_num}/{max_quest_num}";
            }
        }

        /// <summary>
        /// Fills the 134-wide track as two halves of 67. The left half covers activeLevel from the
        /// midpoint with the previous stage up to this stage, and the right half from this stage up
        /// to the midpoint with the next stage.
        /// </summary>
        private void ShowProgressBar(Item_t_quest_monthly item, uint activeLevel)
        {
            // previous and next are the last entry below and the first entry above this stage in
            // list order, so they are the adjacent nodes only when the list is ascending by stage.
            float prevStage = 0f, nextStage = 0f;
            // 获取当前节点的前一个和后一个节点信息
            Item_t_quest_monthly previous = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo()
                .LastOrDefault(x => x.f_ActivityStage < item.f_ActivityStage);
            Item_t_quest_monthly next = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo()
                .FirstOrDefault(x => x.f_ActivityStage > item.f_ActivityStage);

            // 计算下一阶段的ActivityStage
            if (next != null) {
                // Example: this stage 20 and next stage 40 give nextStage 30.
                nextStage = ( next.f_ActivityStage + item.f_ActivityStage ) * 0.5f;
            }
            else
            {
                // The last node has no next neighbour, so its right half reaches f_RandomActive
                // beyond its own stage.
                nextStage = item.f_ActivityStage + CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_RandomActive;
            }

            // 计算上一阶段的ActivityStage
            if (previous != null)
            {
                prevStage = ((previous.f_ActivityStage + item.f_ActivityStage)*0.5f);
            } else { 
                // With no previous node prevStage stays 0, which selects the first-node branch
                // below.
                prevStage = 0;
                }

            // Past the right midpoint the whole 134 is filled; at or below the left midpoint the
            // bar is hidden.
            if ( activeLevel > nextStage)
            {
                m_Progressbar_Value.gameObject.SetActive(true);
                m_Progressbar_Value.width = 134;
            }
            else
            {
                if ( activeLevel <= prevStage  )
                {
                    m_Progressbar_Value.gameObject.SetActive(false);
                }
                else
                {
                    m_Progressbar_Value.gameObject.SetActive(true);
                    if (prevStage == 0)
                    {
                        // 当activeLevel在当前节点范围内时，计算进度条宽度
                        float progress = activeLevel / ( nextStage );
                        // Example: nextStage 20 with activeLevel 10 gives progress 0.5 and width
                        // 33.
                        m_Progressbar_Value.width = (int)( 67 * progress );
                    }
                    else
                    {
                        float progress;
                        //前一节点
                        if (activeLevel < item.f_ActivityStage)
                        {
                            // Example with prevStage 15 and stage 20: activeLevel 17 gives
                            // (17-15)/(20-15) = 0.4, width 26.
                            progress = ( activeLevel - prevStage ) / ( item.f_ActivityStage - prevStage);
                            m_Progressbar_Value.width = (int)(67 *    progress);
                        }
                        else {//后一节点
                            progress = (activeLevel - item.f_ActivityStage) / ( nextStage - item.f_ActivityStage);
                            // Continuing with nextStage 30: activeLevel 25 gives (25-20)/(30-20) =
                            // 0.5, width 67 + 33 = 100.
                            m_Progressbar_Value.width = 67 + (int)( 67 * progress );

                        }
                    }
                }
            }
        }
    }
}
