/*
 * Shows two scrollable reward grids and a buy button. Each time the window is shown, items with an
 * ID below 4 are added to one data list and items with an ID above 100 and below 115 to the other,
 * each with a count of 10. LoadItem then builds nine cells per grid and binds a callback that maps
 * a recycled cell's wrapIndex to a cell and its realIndex to a data entry. Clicking buy only
 * writes a log line.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Task_BuyGoldenRewardWnd : UI_PopupWnd
    {
        [SerializeField]
        private UI_Cell_Task_RewardItem m_TaskRewardItem;
        //Can Get
        [SerializeField] private UIGrid m_GridCanGet;
        [SerializeField] private UIWrapContent m_WrapContentHelpCanGet;

         //can't Get
        [SerializeField] private UIGrid m_GridRelease;
        [SerializeField] private UIWrapContent m_WrapContentHelpRelease;
        
        [SerializeField] private UITextureEx m_Bg;
        
        [SerializeField] private UITextureEx m_Pattern_Left;
        [SerializeField] private UITextureEx m_Pattern_Right;

        [SerializeField] private GameObject btn_Buy;


        /// <summary>
        /// Cells created by LoadItem, looked up by wrapIndex in the init callbacks.
        /// </summary>
        List<UI_Cell_Task_RewardItem> taskRewardItemListCanGet = new List<UI_Cell_Task_RewardItem>();
        List<UI_Cell_Task_RewardItem> taskRewardItemListRelease = new List<UI_Cell_Task_RewardItem>();

        /// <summary>
        /// Data looked up by realIndex; appended to in OnShowWnd.
        /// </summary>
        private List<RewardItemElem> itemDataListCanGet = new List<RewardItemElem>();
        private List<RewardItemElem> itemDataListRelease = new List<RewardItemElem>();


        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_task_buygoldenrewardwnd;
        }


        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            
            UIEventListener.Get(btn_Buy).onClick = OnClickBuy;
        }

        private void OnClickBuy(GameObject go)
        {
            Debug.Log("点击购买");
        }


        public override void OnShowWnd(UIWndData wndData)
        {
            m_Bg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
            
            m_Pattern_Left.SetMainTexture("CommonTex/", "pattern_left", true, false, false);
            m_Pattern_Right.SetMainTexture("CommonTex/", "pattern_right", true, false, false);
            
            base.OnShowWnd(wndData);

            // Every config item with an ID below 4 becomes an entry with count 10 and m_nMatune
            // −1.
            List<Item_t_item> list1 = Config_t_item.Singleton.Array.Where(s => s.f_ItemID < 4).ToList();

            foreach (var item in list1)
            {
                RewardItemElem rewardItem = new RewardItemElem();
                rewardItem.m_nItemID = item.f_ItemID;
                rewardItem.m_nCount = 10;
                rewardItem.m_nMatune = -1;

                itemDataListCanGet.Add(rewardItem);
            }

            //获取祝福卡卡片
            List<Item_t_item> list2 = Config_t_item.Singleton.Array.Where(s => s.f_ItemID > 100 && s.f_ItemID < 115)
                .ToList();

            // Items with an ID above 100 and below 115 go to the second list in the same way.
            foreach (var item in list2)
            {
                RewardItemElem rewardItem = new RewardItemElem();
                rewardItem.m_nItemID = item.f_ItemID;
                rewardItem.m_nCount = 10;
                rewardItem.m_nMatune = -1;

                itemDataListRelease.Add(rewardItem);
            }

            LoadItem(m_GridCanGet, m_WrapContentHelpCanGet, taskRewardItemListCanGet, itemDataListCanGet,
                OnInitializeItemCanGet);
            LoadItem(m_GridRelease, m_WrapContentHelpRelease, taskRewardItemListRelease, itemDataListRelease,
                OnInitializeItemRelease);
        }

        /// <summary>
        /// Adds nine copies of the reward cell under the wrap content as its recycled pool. It then
        /// sets the index range to cover every data entry, e.g. 14 entries give 0 to 13 and an
        /// empty list gives 0 to −1. Finally it installs the callback that fills a cell with its
        /// entry.
        /// </summary>
        private void LoadItem(UIGrid grid, UIWrapContent wp, List<UI_Cell_Task_RewardItem> uiList,
            List<RewardItemElem> rewardItemList, UIWrapContent.OnInitializeItem action)
        {
            grid.repositionNow = true;
            uiList.Clear();

            for (int i = 0; i < 9; i++)
            {
                UI_Cell_Task_RewardItem go = wp.gameObject.AddChild(m_TaskRewardItem.gameObject)
                    .GetComponent<UI_Cell_Task_RewardItem>();

                uiList.Add(go);
            }

            wp.minIndex = 0;
            wp.maxIndex = rewardItemList.Count - 1;

            wp.onInitializeItem = action;
        }

        void OnInitializeItemCanGet(GameObject go, int wrapIndex, int realIndex)
        {
            // realIndex stays within the minIndex..maxIndex range set in LoadItem, so it indexes
            // inside itemDataListCanGet.
            taskRewardItemListCanGet[wrapIndex].Show(itemDataListCanGet[realIndex]);
        }

        void OnInitializeItemRelease(GameObject go, int wrapIndex, int realIndex)
        {
            taskRewardItemListRelease[wrapIndex].Show(itemDataListRelease[realIndex]);
        }
    }
}
