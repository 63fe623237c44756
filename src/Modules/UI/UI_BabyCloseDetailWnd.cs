/*
 * Opens a panel under the baby house window with no data of its own; it plays a show animation on
 * display and closes through the animation's hide callback.
 */
using UnityEngine;

namespace Modules.UI {
    public class UI_BabyCloseDetailWnd : UI_AutoSortDepthWnd {
        protected override UIFlag UIFlag => UIFlag.ui_baby_close_detail;

        [SerializeField] Transform m_root;
        [SerializeField] GameObject m_btnClose;
        [SerializeField] BackAndForthWindow m_anim;

        public static void Create() {
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_close_detail);
        }

        public override void InitWndOnAwake() {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnClose).onClick = (go) => Hide();
        }

        public override void OnShowWnd(UIWndData wndData) {
            base.OnShowWnd(wndData);
            // The root starts at a tenth of its size before the show animation plays.
            m_root.localScale = new Vector3(0.1f, 0.1f);
            m_anim.Show();
        }

        public void Hide() {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }
    }
}
