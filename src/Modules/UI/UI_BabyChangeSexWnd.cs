/*
 * Shows items that shift a baby's boy/girl birth rate and spends one on click. Create stores a
 * hide callback in a static field and opens the window with the baby ID as extra data. OnShowWnd
 * fills the grid from item assignment list 4, and each item reports clicks back through
 * IHandler.OnClick. That handler checks the rate limit, then either sends the change request or
 * opens quick-buy.
 */
using System;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI {
    public class UI_BabyChangeSexWnd : UI_AutoSortDepthWnd, UI_BabyChangeSexItem.IHandler {
        protected override UIFlag UIFlag => UIFlag.ui_baby_change_sex;

        public static uint ChangeBoyBornRateItemID = 127;
        public static uint ChangeGirlBornRateItemID = 128;
        /// <summary>
        /// Static, so only the latest Create's callback is kept; Hide runs it once and then clears
        /// it.
        /// </summary>
        static Action s_onHide = null;

        [SerializeField] GameObject m_btnClose;
        [SerializeField] BackAndForthWindow m_anim;
        [SerializeField] UI_BabyChangeSexItem m_objItem;
        [SerializeField] UIScrollView m_scroll;
        [SerializeField] UIGrid m_grid;

        public static void Create(uint babyID, Action onHide) {
            s_onHide = onHide;
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_change_sex, UIFlag.none, exData: babyID);
        }

        public override void InitWndOnAwake() {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnClose).onClick = (go) => Hide();
        }

        uint m_babyID;
        public override void OnShowWnd(UIWndData wndData) {
            m_babyID = (uint)wndData.ExData;
            base.OnShowWnd(wndData);
            m_anim.Show();

            var assignment = Config_t_item.Singleton.GetAssignmentList(4);
            for (int i = 0; i < assignment.Count; i++) {
                var eleGo = m_objItem.Instantiate<UI_BabyChangeSexItem>(m_grid.transform);
                eleGo.ShowAndReset(assignment[i].f_ItemID, this);
            }
            // The zero-delay Invoke defers the grid layout until after the new items above are
            // instantiated.
            Invoke("ResetScroll", 0f);
        }

        void ResetScroll() {
            m_grid.Reposition();
            m_scroll.ResetPosition();
        }

        public void Hide() {
            m_anim.Hide();
            // Close is handed to the animation's OnHide rather than called directly.
            m_anim.OnHide = Close;
            if (s_onHide != null) {
                s_onHide();
                s_onHide = null;
            }
        }

        public override void OnHideWnd() {
            base.OnHideWnd();
            Hide();
        }

        void UI_BabyChangeSexItem.IHandler.OnClick(UI_BabyChangeSexItem self) {
            var baby = CSingleton<ClientData.ClientBaby>.Singleton.GetBabyByID(m_babyID);
            if (self.ItemId == ChangeBoyBornRateItemID) {
                // m_nSex is read as the boy rate in percent: at 100 or more the boy item is
                // refused, and at 0 or less the girl item is refused; any other item ID skips
                // these checks.
                if (baby.m_nSex >= 100) {
                    UIMessageMgr.ShowMessageTips(Localization.Get("男孩出生概率已达最大"));
                    return;
                }
            } else if (self.ItemId == ChangeGirlBornRateItemID) {
                if (baby.m_nSex <= 0) {
                    UIMessageMgr.ShowMessageTips(Localization.Get("女孩出生概率已达最大"));
                    return;
                }
            }

            if (CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(self.ItemId) > 0) {
                // Spends one item. On msgcode 0 the embryo window's rate bar, if that window is
                // open, and this row are refreshed; any other code is shown as a localized error.
                CSingleton<ClientData.ClientBaby>.Singleton.BabySex(m_babyID, self.ItemId, 1, (uint msgcode) => {
                    if (msgcode == 0) {
                        var embryoWnd = UIManager.GetUIWnd(UIFlag.ui_baby_embryo) as UI_BabyEmbryoWnd;
                        if (embryoWnd != null) {
                            embryoWnd.ResetRateBar();
                        }
                        self.ResetSelf();
                    } else {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgcode.ToString()), null, null);
                    }
                });
            } else {
                UI_QuickBuyWnd.CreateWnd(self.ItemId, 1, self.ResetSelf);
            }
        }
    }
}
