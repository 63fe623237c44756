/*
 * Builds the exchange tab in Awake: it sets the start time, creates one exchange row for each
 * config of this activity type and passes every row the shared exchange record, then lays out the
 * grid. OnDestroy asks each row to release its item displays.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolActivity_TabExchange : MonoBehaviour
    {
        [SerializeField] uint ActivityID;
        [SerializeField] UILabel ActivityTime;
        [SerializeField] UI_IdolActivity_ExchargeItem ItemPrefab;
        [SerializeField] UIScrollView ScrollView;
        [SerializeField] UIGrid Grid;

        List<UI_IdolActivity_ExchargeItem> itemList = new List<UI_IdolActivity_ExchargeItem>();

        Item_t_activity activity;
        void Awake()
        {
            activity = Config_t_activity.Singleton.GetConfig(ActivityID);
            ActivityTime.text = activity.f_StartTime;
            var dataList = Config_t_activity_exchange.Singleton.GetItemsByActivityType(ActivityID);
            // The same exchange record object is passed to every row, and each row looks up its
            // own entry by config ID.
            var activityData = CSingleton<ClientData.ClientActivity>.Singleton.GetActivityExchangeByType(ClientData.ActivityType.IdolExchangeActivity);
            if (dataList.Count > 0)
            {
                for (int i = 0, imax = dataList.Count; i < imax; i++)
                {
                    var item = NGUITools.AddChild(Grid.gameObject, ItemPrefab.gameObject).GetComponent<UI_IdolActivity_ExchargeItem>();
                    itemList.Add(item);
                    // Each row is filled before it is activated; activation runs the row's
                    // OnEnable, which subscribes to exchange-success messages whose handler reads
                    // the config set by ShowItem.
                    item.ShowItem(dataList[i], activityData, activity.f_StartTime);
                    item.gameObject.SetActive(true);
                }
                Grid.Reposition();
            }
        }

        void OnDestroy()
        {
            if(itemList.Count > 0)
            {
                for(int i = 0; i < itemList.Count; i++)
                {
                    itemList[i].HideItem();
                }
            }
        }
    }
}
