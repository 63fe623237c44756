/*
 * Fills the drop tab once in Awake from config: the activity time and detail text, the
 * special-drop item shown with today's drop count from the idol road daily info, and the daily cap
 * from the constant table. UpdateDropCount writes the "today" label from the same daily count and
 * cap, and can be called again whenever that count changes.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolActivity_TabDrop : MonoBehaviour
    {
        [SerializeField] uint ActivityID;
        [SerializeField] UILabel ActivityTime;
        [SerializeField] UILabel ActivityDetail;
        [SerializeField] UILabel TodayDrop;
        [SerializeField] UI_Idol_GoodItemBase GoodItem;

        uint maxDropCount;
        Item_t_activity activity;
        void Awake()
        {
            activity = Config_t_activity.Singleton.GetConfig(ActivityID);
            if (activity != null) {
                ActivityTime.text = activity.f_StartTime;
                ActivityDetail.text = activity.f_Detail;
                // Only the first idol road event row is used: its special drop ID selects a drop
                // config, whose item field is parsed for the displayed item.
                if(Config_t_idolroad_event.Singleton.Array.Length > 0)
                {
                    var dropID = Config_t_idolroad_event.Singleton.Array[0].f_SpecialDrop;
                    var config = Config_t_drop.Singleton.GetConfig(dropID);
                    var drop = GameHelper.ParseReward(config.f_ItemId);
                    
                    // The count shown is today's drop number, not an amount from the drop config.
                    GoodItem.ShowItem(drop.ItemID, (int)CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_daily.m_nDropNum, drop.HoldTime, true, false, false, true);
                }

                // If the constant table is empty or the activity is missing, maxDropCount stays
                // zero and the label reads "n/0".
                if(Config_t_activity_idolroad_constant.Singleton.Array.Length > 0)
                {
                    var drop = GameHelper.ParseRewardItem(Config_t_activity_idolroad_constant.Singleton.Array[0].f_Activity_Drop_Limit);
                    maxDropCount = drop.m_nCount;
                }
            }
            // Runs even when the activity config is missing, so the label is always written.
            UpdateDropCount();
        }

        public void UpdateDropCount()
        {
            TodayDrop.text = string.Format(Localization.Get("[000000]今日掉落数量：[-][ff0000]{0}/{1}[-]"), CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_daily.m_nDropNum, maxDropCount);
        }
    }
}
