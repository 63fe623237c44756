/*
 * Shows a scrollable grid of the items a baby game can reward, read as a '|'-separated ID list
 * from the first row of the baby constant config. Each ID becomes a one-count item shown by a
 * GoodsItemCtrl in the grid. A zero-delay Invoke then repositions the grid and resets the scroll
 * once the items are added.
 */
using System;
using UnityEngine;
using Common.Messenger;
using ClientData;
using JallaRa;

namespace Modules.UI
{
    /// <summary>
    /// 预览宝宝游戏奖励
    /// </summary>
    public class UI_BabyRewardsPreviewWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private GameObject m_btnClose;
        [SerializeField] private BackAndForthWindow m_anim;
        [SerializeField] private Transform m_transRoot;
        [SerializeField] private UIScrollView m_scroll;
        [SerializeField] private UIGrid m_grid;

        private BabyInfo m_baby;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_baby_rewards_preview; }
        }

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_baby_house, Modules.UI.UIFlag.ui_baby_rewards_preview);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnClose).onClick = go => this.Hide();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            // A missing value, or one that is not a BabyInfo, leaves m_baby null.
            m_baby = wndData.ExData as BabyInfo;
            base.OnShowWnd(wndData);
            m_transRoot.localScale = new Vector3(0.01f, 0.01f, 1);
            m_anim.Show();
            var itemArr = Config_t_baby_constant.Singleton.Array[0].f_Preview_Game;
            // For example, "1001|1002" gives two items. Each part must parse as a uint, so an
            // empty part, such as the one after a trailing '|', throws.
            var itemList = itemArr.Split('|');
            foreach (var item in itemList)
            {
                var itemID = uint.Parse(item);
                var instance = ClientItemData.CreateItem(itemID, 1, 0);
                var goodsCtrl = GoodsItemCtrl.Create(m_grid.gameObject);
                goodsCtrl.Show(instance);
                goodsCtrl.AddScrollView(m_scroll);
            }
            // Deferred through Invoke so the grid is laid out after this method has added every
            // item.
            Invoke("ResetScroll", 0f);
        }

        private void ResetScroll()
        {
            m_grid.Reposition();
            m_scroll.ResetPosition();
        }

        public void Hide()
        {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Hide();
        }
    }
}
