/*
 * Renders one quest row in the world simple task list and handles its button. TaskInfo fills the
 * type label and its colour from f_Story, the name, the description, a clamped progress count, and
 * a button whose label, sprite and tint depend on quest state. It also stores the quest and the
 * owning window. The click handler reads that stored state, so TaskInfo has to run before any
 * click. Completed quests are claimed through the window's SendMsg, and others jump to a panel
 * only when f_JumpPanel is 1.
 */
using System;
using ClientData;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_World_Simp_Task : MonoBehaviour
    {
        [SerializeField]
        UISprite spriteBg;
        [SerializeField]
        UILabel lableType;
        [SerializeField]
        UILabel labelName;
        [SerializeField]
        UILabel labelTimes;
        [SerializeField]
        UILabel labelDes;
        [SerializeField]
        UILabel labelBtn;
        [SerializeField]
        UISprite btnSprite;

        ClientQuestData questData = null;

        UI_World_Simp_TaskWnd baseTaskWnd = null;

        private void Awake()
        {
            UIEventListener.Get(btnSprite.gameObject).onClick = OnClickBtn;
        }

        public void TaskInfo(ClientQuestData questData,UI_World_Simp_TaskWnd baseWnd)
        {
            this.baseTaskWnd = baseWnd;
            this.questData = questData;
            lableType.text = GetStory((eQuestType)questData.ConfigData.f_Story);
            lableType.color = GetStoryTextColor((eQuestType)questData.ConfigData.f_Story);
            labelName.text = questData.ConfigData.f_TaskName;
            labelDes.text = questData.ConfigData.f_Describe;

            uint needProgress = questData.ConfigData.f_Value;
            uint nowProgress = questData.Progress;
            // Event type 6 divides both values by 60 with integer division before display.
            if(questData.ConfigData.f_Event == 6)
            {
                needProgress = needProgress / 60;
                nowProgress = nowProgress / 60;
            }

            // Example: 300 needed and 420 done under event 6 become 5/7, then clamp to 5/5.
            if(nowProgress > needProgress)
            {
                nowProgress = needProgress;
            }

            labelTimes.text = string.Format("{0}/{1}", nowProgress, needProgress);

            if (questData.EState == eQuestState.eQuestState_Completed)
            {
                labelBtn.text = Localization.Get("领取");
                btnSprite.spriteName = "new/btn_left_task_get";
                btnSprite.color = Color.white;
            }
            else
            {
                // Unfinished quests without a jump panel get the claim label but a black tint, and
                // clicking them does nothing.
                labelBtn.text = questData.ConfigData.f_JumpPanel == 1 ? Localization.Get("前往") : Localization.Get("领取");
                btnSprite.spriteName = "new/btn_left_task_go";
                btnSprite.color = questData.ConfigData.f_JumpPanel == 1 ? Color.white : Color.black;
            }

            this.gameObject.SetActive(true);
        }

        void OnClickBtn(GameObject go)
        {
            if (questData.EState == eQuestState.eQuestState_Completed)
            {
                this.baseTaskWnd.SendMsg(questData.QuestID);
            }
            else
            {
                if (questData.ConfigData.f_JumpPanel == 1)
                {
                    // f_Event doubles as the completion type that selects the jump target.
                    EQuest_Complete_Type completType = (EQuest_Complete_Type)questData.ConfigData.f_Event;
                    CommonFunJump.Singleton.QuestJump(completType);
                }
            }
        }

        /// <summary>
        /// Maps the quest type to a localized label. Main and branch quests share one key, and
        /// unlisted types fall back to a generic key.
        /// </summary>
        string GetStory(eQuestType eQuestType)
        {
            string retStr = "";
            switch (eQuestType)
            {
                case eQuestType.MainQuest:
                case eQuestType.BranchQuest:
                    retStr = Localization.Get("成长");
                    break;
                case eQuestType.RandQuest:
                    retStr = Localization.Get("随机");
                    break;

                    case eQuestType.ActiveQuest:
                    retStr = Localization.Get("活跃");
                    break;

                case eQuestType.CoupleQuest:
                    retStr = Localization.Get("情侣");
                    break;
                case eQuestType.ActivityQuest:
                    retStr = Localization.Get("活动");
                    break;
                case eQuestType.FamilyQuest:
                    retStr = Localization.Get("家属");
                    break;
                default:
                    retStr = Localization.Get("其他");
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// Main and branch quests share one colour, active quests get another, and every other type
        /// gets the default. The Color result converts implicitly to Color32.
        /// </summary>
        Color32 GetStoryTextColor(eQuestType eQuestType)
        {
            Color retColor;
            switch (eQuestType)
            {
                case eQuestType.MainQuest:
                case eQuestType.BranchQuest:
                    retColor = new Color(196 / 255.0f, 255 / 255.0f, 160 / 255.0f);  //绿色
                    break;

                case eQuestType.ActiveQuest:
                    retColor = new Color(255 / 255.0f, 187 / 255.0f, 103 / 255.0f);  //橙色
                    break;

                default:
                    retColor = new Color(143 / 255.0f, 163 / 255.0f, 255 / 255.0f);  //蓝色
                    break;
            }

            return retColor;
        }
    }
}
