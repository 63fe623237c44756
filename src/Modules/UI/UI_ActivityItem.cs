/*
 * Shows one activity entry of the illustrated handbook as a list cell with three reward states:
 * already claimed, claimable, or still in progress. The state is chosen by first looking the
 * entry's id up in the shared activity reward dictionary, then counting fully collected compose
 * entries for the player's sex against the entry's condition. Init stores the click handler and
 * config and draws the cell. RefreshUI redraws from the stored config, so it needs Init to have
 * run first. Clicks on the cell's own object are passed to the handler.
 */
using System;
using ClientData;
using UnityEngine;
using Object=UnityEngine.Object;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ActivityItem : UI_BaseWidget
    {
        public interface IHandler
        {
            void OnClickCell(UI_ActivityItem w);
        }

        [SerializeField]
        private UISprite m_SpriteIcon;
        [SerializeField]
        private UILabel m_LabPlan;
        [SerializeField]
        private UISprite m_SpriteCanGet;
        [SerializeField]
        private UISprite m_SpriteHave;
        private IHandler m_handler;

        private GameObject m_Obj;

        private Item_t_Illustratedhandbook_activity m_Config;

        private IllRewardState rewardState;

        /// <summary>
        /// Indexed with the config id minus one, so only ids 1 to 4 have a sprite here; the claimed
        /// state appends "_un" to the same name.
        /// </summary>
        string[] activitySprite = {
            "btn_get1",
            "btn_get2",
            "btn_get3",
            "btn_get4"
        };

        public Item_t_Illustratedhandbook_activity Config
        {
            get
                {
                    return m_Config;
                }
        }

        public IllRewardState RewardState
        {
            get
                {
                    return rewardState;
                }
        }

        /// <summary>
        /// Caches gameObject on first read and returns the cached object after that.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
                {
                    if( null == m_Obj )
                    {
                        m_Obj = gameObject;
                    }
                    return m_Obj;
                }
        }

        void Awake()
        {
            // Assigning onClick replaces any click callback already set on this object's listener.
            UIEventListener.Get(cachedGameObject).onClick=OnSelfClick;
        }

        public UI_ActivityItem Instantiate(Transform parent)
        {
            return this.Instantiate<UI_ActivityItem>(parent);
        }

        void OnSelfClick(GameObject go)
        {
            if(m_handler!=null)
            {
                m_handler.OnClickCell(this);
            }
        }

        /// <summary>
        /// The handler may be null; OnSelfClick then ignores clicks.
        /// </summary>
        public void Init(IHandler handler,Item_t_Illustratedhandbook_activity config)
        {
            var sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            m_handler=handler;
            m_Config=config;

            var dic = CSingleton<ClientItem>.Singleton.ActivityIdRewardTimeDict;

            // Convert.ToByte throws if f_ID does not fit in a byte, so ids must stay in 0 to 255
            // (and 1 to 4 for the sprite table).
            byte id = Convert.ToByte(config.f_ID);
            uint maxNum = config.f_Conditions;
           
            // Only the key's presence marks the reward as claimed; the stored value is not read.
            // This check comes first, so a claimed entry never reaches the progress count below.
            if(dic.ContainsKey(id))
            {
                m_SpriteHave.cachedGameObject.SetActive(true);
                m_SpriteCanGet.cachedGameObject.SetActive(false);

                string finish = Localization.Get("已集齐");
                // The [RRGGBBAA]…[-] tags colour the count; the claimed state always shows
                // max/max.
                m_LabPlan.text =string.Format("{0}[F94545FF]{1}/{2}[-]",finish, maxNum, maxNum);
                m_SpriteIcon.spriteName = activitySprite[id - 1] + "_un";
                rewardState = IllRewardState.HasGet;
                return;
             }

            int num = 0;

            foreach (var tempConfig in config.ComposeList)
            {
                // An entry counts as complete when the sex-specific compose id list has as many
                // items as that sex's collect count, e.g. 3 ids and 3 collected counts, 3 ids and
                // 2 collected does not.
                int composeIdCount = sex==Sex_Type.Boy?tempConfig.MaleComposeIDList.Count:tempConfig.FeMaleComposeIDList.Count;
                int collectCount = sex==Sex_Type.Boy?tempConfig.MaleCollectCount:tempConfig.FeMaleCollectCount;
                if(composeIdCount==collectCount)
                {
                     num++;
                }
            }

            // Example: condition 2 with 3 complete entries gives CanGet and the label "2/2",
            // capped at the condition; with condition 5 it gives UnCanGet and "3/5".
            if(num>=maxNum)
            {
                m_SpriteHave.cachedGameObject.SetActive(false);
                m_SpriteCanGet.cachedGameObject.SetActive(true);

                string exclusive = Localization.Get("新品收集");
                m_LabPlan.text =string.Format("{0}[49FFC5FF]{1}/{2}[-]",exclusive, maxNum, maxNum);
                m_SpriteIcon.spriteName = activitySprite[id - 1];
                rewardState = IllRewardState.CanGet;
            }
            else
            {
                m_SpriteHave.cachedGameObject.SetActive(false);
                m_SpriteCanGet.cachedGameObject.SetActive(false);

                string exclusive = Localization.Get("新品收集");
                m_LabPlan.text =string.Format("{0}[49FFC5FF]{1}/{2}[-]",exclusive, num, maxNum);
                m_SpriteIcon.spriteName = activitySprite[id - 1];
                rewardState = IllRewardState.UnCanGet;
            }
        }

        /// <summary>
        /// Repeats Init's state logic without changing the handler or config, rereading the
        /// player's sex and the reward dictionary so a claim made since Init is picked up.
        /// </summary>
        public void RefreshUI()
        {
            var sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
         
            var dic = CSingleton<ClientItem>.Singleton.ActivityIdRewardTimeDict;

            byte id = Convert.ToByte(m_Config.f_ID);
            uint maxNum = m_Config.f_Conditions;
           
            if(dic.ContainsKey(id))
            {
                m_SpriteHave.cachedGameObject.SetActive(true);
                m_SpriteCanGet.cachedGameObject.SetActive(false);

                string finish = Localization.Get("已集齐");
                m_LabPlan.text =string.Format("{0}[F94545FF]{1}/{2}[-]",finish, maxNum, maxNum);
                m_SpriteIcon.spriteName = activitySprite[id - 1] + "_un";
                rewardState = IllRewardState.HasGet;
                return;
             }

            int num = 0;

            foreach (var tempConfig in m_Config.ComposeList)
            {
                int composeIdCount = sex==Sex_Type.Boy?tempConfig.MaleComposeIDList.Count:tempConfig.FeMaleComposeIDList.Count;
                int collectCount = sex==Sex_Type.Boy?tempConfig.MaleCollectCount:tempConfig.FeMaleCollectCount;
                if(composeIdCount==collectCount)
                {
                     num++;
                }
            }

            if(num>=maxNum)
            {
                m_SpriteHave.cachedGameObject.SetActive(false);
                m_SpriteCanGet.cachedGameObject.SetActive(true);

                string exclusive = Localization.Get("新品收集");
                m_LabPlan.text =string.Format("{0}[49FFC5FF]{1}/{2}[-]",exclusive, maxNum, maxNum);
                m_SpriteIcon.spriteName = activitySprite[id - 1];
                rewardState = IllRewardState.CanGet;
            }
            else
            {
                m_SpriteHave.cachedGameObject.SetActive(false);
                m_SpriteCanGet.cachedGameObject.SetActive(false);

                string exclusive = Localization.Get("新品收集");
                m_LabPlan.text =string.Format("{0}[49FFC5FF]{1}/{2}[-]",exclusive, num, maxNum);
                m_SpriteIcon.spriteName = activitySprite[id - 1];
                rewardState = IllRewardState.UnCanGet;
            }
        }
    }
}
