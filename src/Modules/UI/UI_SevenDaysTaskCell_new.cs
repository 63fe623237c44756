/*
 * One day's cell in the seven-day battle window; the window drives its look and two click flags. A
 * background click sends the claim for the config's day when isClickable is set and opens the
 * reward preview when isShowPerview is set. A click on the grey overlay opens the preview whatever
 * the flags are. The preview uses the quest's male or female reward list, picked by the player's
 * sex.
 */
using ClientData;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SevenDaysTaskCell_new : MonoBehaviour
    {
        public bool isClickable { get; set; }

        public bool isShowPerview { get; set; }


        [SerializeField]
        private UILabel m_LblDay;

        [SerializeField]
        private UILabel task_Description;

        [SerializeField]
        private GameObject task_RewardReceived;

        [SerializeField]
        private GameObject task_RewardUnreceived;

        [SerializeField]
        private GameObject sprite_grey;

        [SerializeField]
        private GameObject redPoint;

        [SerializeField]
        private GameObject bg;

        private Item_t_activity_7day_fight m_Config;

        private void Awake()
        {
            UIEventListener.Get(bg).onClick = OnClickTaskCell;
            UIEventListener.Get(sprite_grey).onClick = OnClickPreview;
            // Both flags start false, so clicks on the background do nothing until the window sets
            // them.
            this.isClickable = false;
            this.isShowPerview = false;
        }

        /// <summary>
        /// 设置任务描述
        /// </summary>
        public void SetInfo(Item_t_activity_7day_fight config)
        {
            m_Config = config;
            // The description comes from the quest config named by f_QuestID, and the day label
            // comes from a localized format filled with f_Days.
            task_Description.text = Config_t_quest.Singleton.GetConfig(config.f_QuestID).f_Describe;
            m_LblDay.text = string.Format(Localization.Get("第 [b]{0}[/b] 天"), config.f_Days);
        }

        public void Show(bool show)
        {
            // Show(false) turns on the grey overlay, which handles its own clicks by opening the
            // preview.
            sprite_grey.SetActive(!show);
        }

        public void ShowReward(bool show)
        {
            task_RewardReceived.SetActive(show);
            task_RewardUnreceived.SetActive(!show);
        }

        public void ShowRedPoint(bool show)
        {
            redPoint.SetActive(show);
        }

        private void OnClickTaskCell(GameObject go)
        {
            if (isClickable)
            {
                //发送领取奖励
                CSingleton<ClientSevenDays>.Singleton.SendActivitySevenFightReward((byte)m_Config.f_Days);
            }
            // The flags are checked separately, so a cell with both set sends the claim and also
            // opens the preview.
            if (isShowPerview)
            {
                OnClickPreview(go);
            }
        }

        private void OnClickPreview(GameObject go)
        {
            List<RewardItemElem> rewardItemList = new List<RewardItemElem>();

            Sex_Type type = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;

            // A sex other than Boy or Girl leaves the list empty, and the preview then opens with
            // no items.
            switch (type)
            {
                case Sex_Type.Boy:
                    rewardItemList = Config_t_quest.Singleton.GetConfig(m_Config.f_QuestID).MaleReward;
                    break;
                case Sex_Type.Girl:
                    rewardItemList = Config_t_quest.Singleton.GetConfig(m_Config.f_QuestID).FemaleReward;
                    break;
            }


            List<ClientItemData> items = new List<ClientItemData>();
            for (int i = 0, max = rewardItemList.Count; i < max; i++)
            {
                items.Add(ClientItemData.CreateItem(rewardItemList[i].m_nItemID,
                                                    rewardItemList[i].m_nCount,
                                                    rewardItemList[i].m_nMatune));
            }
            UI_ItemRewardPreviewWnd.Create(items.ToArray());
        }
    }
}
