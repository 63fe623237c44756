/*
 * Lists reward preview groups passed in a GodRewardPreviewExtend, creating one
 * PrayRewardPreviewItem per group under a grid inside a scroll view. OnShowWnd takes the extend,
 * sets the title and builds the items, and OnHideWnd hides them and forgets them. The grid's cell
 * height comes from the reward count of the first group.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class GodRewardPreviewExtend
    {
        public List<GodPrayRewardPreviewItemExtend> itemList = new List<GodPrayRewardPreviewItemExtend>();

        public string title = "";
    }

    public class UI_GodRewardPreviewWnd : UIWndBase
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private UILabel titleLbl;

        [SerializeField]
        private UIGrid grid;

        [SerializeField]
        private GameObject prefab;

        [SerializeField]
        private UIScrollView view;

        private GodRewardPreviewExtend CurrExtend;

        /// <summary>
        /// Refers to the extend's own list after a show. Until an extend arrives it is empty, so
        /// ShowGoods builds nothing.
        /// </summary>
        private List<GodPrayRewardPreviewItemExtend> itemList = new List<GodPrayRewardPreviewItemExtend>();

        private List<PrayRewardPreviewItem> rewardList = new List<PrayRewardPreviewItem>();

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_god_preview_reward;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = delegate
            {
                Close();
            };
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                CurrExtend = (wndData.ExData as GodRewardPreviewExtend);
            }
            if (CurrExtend != null)
            {
                itemList = CurrExtend.itemList;
                titleLbl.text = CurrExtend.title;
            }
            ShowGoods();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            int i = 0;
            for (int count = rewardList.Count; i < count; i++)
            {
                rewardList[i].Hide();
            }
            // Clearing after hiding lets the next ShowGoods start with a fresh list of items.
            rewardList.Clear();
        }

        private void ShowGoods()
        {
            int i = 0;
            for (int count = itemList.Count; i < count; i++)
            {
                // Only clones that carry a PrayRewardPreviewItem are shown and tracked. Each one
                // receives the scroll view.
                PrayRewardPreviewItem component = NGUITools.AddChild(grid.gameObject, prefab).GetComponent<PrayRewardPreviewItem>();
                if (null != component)
                {
                    component.Show(itemList[i], view);
                    rewardList.Add(component);
                }
            }
            if (itemList.Count > 0)
            {
                // Rows hold up to four rewards at 160 units each. For example, 5 rewards give
                // (5-1)/4+1 = 2 rows, or 320, and 0 rewards give -1/4 = 0, plus 1, or 160. Every
                // cell uses the first group's count.
                grid.cellHeight = ((itemList[0].rewardList.Count - 1) / 4 + 1) * 160;
            }
            grid.Reposition();
        }

        private void ClearGoods()
        {
            int i = 0;
            for (int count = rewardList.Count; i < count; i++)
            {
                rewardList[i].Hide();
            }
        }
    }
}
