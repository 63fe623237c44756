/*
 * Runs one tab button in a list of quest suit groups. InitUI stores a handler and a config row and
 * shows the level lock, name and red point. Clicks are passed back through IHandler together with
 * that same row. The red point is recomputed every 0.4 seconds in Update from quest states. The
 * received mark changes only when the GetAllHasRewardQuestId message delivers the rewarded suit
 * IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network;

namespace Modules.UI
{
    public class UI_Cell_ButtonGroup : UI_BaseWidget
    {
        /// <summary>
        /// 等级锁定文本
        /// </summary>
        [SerializeField]
		private UILabel m_LevelLimitLbl;

        /// <summary>
        /// 活动名称。
        /// </summary>
		[SerializeField]
        private UILabel m_NameLbl;

        /// <summary>
        /// 背景。
        /// </summary>
        [SerializeField]
        private UISprite m_ButtonBg;

        /// <summary>
        /// 已领取。
        /// </summary>
        [SerializeField]
        private GameObject m_Received;

        /// <summary>
        /// 解锁状态。
        /// </summary>
        [SerializeField]
        private GameObject m_UnLock;

        /// <summary>
        /// 红点。
        /// </summary>
        [SerializeField]
        private GameObject m_RedPoint;

        private IHandler m_handler;
        private Item_t_gain_quest_obtain _config;
        private GameMsg_S2C_GetQuestSuitInfoRes res;
        private float timer = 0f;

        /// <summary>
        /// Lets the owner learn which button and which config row were clicked without the button
        /// knowing the owner's type.
        /// </summary>
        public interface IHandler
        {
            void OnClickButton(UI_Cell_ButtonGroup w, Item_t_gain_quest_obtain c);
        }

        private void Awake()
        {
            UIEventListener.Get(m_ButtonBg.cachedGameObject).onClick = OnClickButton;
            Messenger<GameMsg_S2C_GetQuestSuitInfoRes>.AddListener("GetAllHasRewardQuestId", ReSetButtonState);
        }

        private void OnDestroy()
        {
            Messenger<GameMsg_S2C_GetQuestSuitInfoRes>.RemoveListener("GetAllHasRewardQuestId", ReSetButtonState);
        }

        /// <summary>
        /// 重置按钮状态
        /// </summary>
        private void ReSetButtonState(GameMsg_S2C_GetQuestSuitInfoRes arg1)
        {
            // Before InitUI sets _config, or for a null message, nothing changes.
            if (_config == null || arg1 == null)
            {
                return;
            }

            List<uint> list = new List<uint>();

            // Collects the IDs of every suit row in this button's group, then counts how many
            // appear as keys of listRewardID; the mark shows only when all of them do. With 3
            // suits and 3 matching keys it shows, and with 2 it hides. A group with no suit rows
            // gives 0 == 0 and also shows it.
            List<Item_t_gain_quest_obtain_suit> listQuest = Config_t_gain_quest_obtain_suit.Singleton.Array.Where(c => c.f_SuitGroup == _config.f_SuitGroup).ToList();
            for (int i = 0; i < listQuest.Count; i++)
            {
                list.Add(listQuest[i].f_Id);
            }

            uint num = 0;
            for (int i = 0, count = list.Count; i < count; i++)
            {
                if (arg1.listRewardID.ContainsKey(list[i]))
                {
                    num++;
                }
            }

            m_Received.SetActive(num == list.Count);
        }

        private void OnClickButton(GameObject go)
        {
            if (m_handler != null)
            {
                m_handler.OnClickButton(this, _config);
            }
        }

        public void InitUI(IHandler handler, Item_t_gain_quest_obtain config)
        {
            gameObject.SetActive(true);
            this.m_handler = handler;
            this._config = config;

            m_LevelLimitLbl.text = string.Format("Lv{0}", config.f_SuitLevelLock.ToString());
            // The lock overlay stays active while the role level is below f_SuitLevelLock; a level
            // equal to the lock counts as unlocked.
            m_UnLock.SetActive(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Level < config.f_SuitLevelLock);
            m_NameLbl.text = config.f_SuitName;

            m_RedPoint.SetActive(CheckRedPointState(_config));

            ReSetButtonState(res);
        }

        private void Update()
        {
            timer += Time.deltaTime;
            // Polls so the red point follows quest changes after InitUI. The timer resets to 0
            // after each check, so the check runs about every 0.4 seconds.
            if (timer >= 0.4 && _config != null)
            {
                m_RedPoint.SetActive(CheckRedPointState(_config));
                timer = 0f;
            }
        }

        public void Reset(bool selected, bool showtip = false)
        {
            // Only the background sprite changes with selection.
            this.m_ButtonBg.spriteName = (selected ? "tag_selected" : "tag_unselected");
        }

        /// <summary>
        /// 检查是否显示红点
        /// </summary>
		public static bool CheckRedPointState(Item_t_gain_quest_obtain _config)
        {
            // Walks each suit's quest list in the group. A quest that is not Completed sets the
            // result to false and ends that list. A quest with no info ends the list but keeps the
            // result from earlier quests. The first suit left true returns at once: [Completed,
            // Completed] or [Completed, missing] give true, while [missing, ...] or an empty list
            // give false.
            bool result = false;
            foreach (List<uint> current in (from x in Config_t_gain_quest_obtain_suit.Singleton.Array
                                            where x.f_SuitGroup == _config.f_SuitGroup
                                            select x).Select(x => x.ListQuests))
            {
                foreach (uint current2 in current)
                {
                    if (JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.GetQuestInfoById(current2) == null)
                    {
                        break;
                    }
                    if (JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.GetQuestInfoById(current2).EState != eQuestState.eQuestState_Completed)
                    {
                        result = false;
                        break;
                    }
                    result = true;
                }
                if (result)
                {
                    return result;
                }
            }
            return result;
        }

        public UI_Cell_ButtonGroup Instantiate(Transform parent)
        {
            // Creates a copy of this widget under parent through the generic Instantiate call.
            return this.Instantiate<UI_Cell_ButtonGroup>(parent);
        }
    }
}
