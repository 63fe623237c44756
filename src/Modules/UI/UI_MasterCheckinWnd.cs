/*
 * Lists the check-in rewards passed to Create as item cells in a scrolling grid. A header above
 * them gives the days since joining and the consecutive check-in count from ClientMaster.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using System.Collections.Generic;
using System;

namespace Modules.UI
{
    /// <summary>
    /// 师门签到
    /// </summary>
    public class UI_MasterCheckinWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        UILabel labelCheckinCount;
        [SerializeField]
        UIScrollView scrollView;
        [SerializeField]
        UIGrid grid;

        public static void Create(List<RewardItemElem> listRewards)
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_checkin, UIFlag.none, false, listRewards);
        }
        protected override UIFlag UIFlag => UIFlag.ui_master_checkin;

        protected override void OnShowWndEx(UIWndData wndData)
        {
            var rewards = (List<RewardItemElem>)wndData.ExData;
            var masterInfo = CSingleton<ClientMaster>.Singleton.MasterInfo.Player;
            // Seconds since joining, from the saved server time minus m_nJoinTime. For example,
            // 90000 seconds is 1 day and 1 hour, so Days is 1.
            var timespan = new TimeSpan(0, 0, CSingleton<ClientPlayer>.Singleton.SavedServerTime - (int)masterInfo.m_nJoinTime);
            int days = timespan.Days;
            // Less than a full day reads as day 1; for example, 3600 seconds gives Days 0, shown
            // as 1.
            if (days == 0)
                days++;
            var checkinCount = masterInfo.m_nCheckInCount;
            labelCheckinCount.text = string.Format(Localization.Get("已加入师门{0}天,连续签到{1}天"), days.ToString(), checkinCount.ToString());
            var items = new List<ClientItemData>();
            for (int i = 0, count = rewards.Count; i < count; i++)
            {
                var itemData = ClientItemData.CreateItem(rewards[i].m_nItemID, rewards[i].m_nCount, rewards[i].m_nMatune);
                items.Add(itemData);
            }
            for (int i = 0, count = items.Count; i < count; i++)
            {
                var item = NGUITools.AddChild(grid.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
                item.Show(items[i], false,true,true);
                // 添加滚动控制
                item.AddScrollView(scrollView);
                item.SetScale(0.8f);
            }
            // Reposition runs once, after all cells are added, so the grid lays them out together.
            grid.Reposition();
        }
    }
}
