/*
 * Plays a one-shot lovers announcement. Create opens the window, and OnShowWnd loads the
 * illustration into m_TxIcon and starts m_anim. The animation's OnShow callback closes the window,
 * and OnHideWnd releases the loaded image.
 */
using UnityEngine;
using UIAnimation;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa;

namespace Modules.UI {
    public class UI_BecomeLoversWnd : UI_AutoSortDepthWnd {
        [SerializeField]
        BackAndForthWindow m_anim;
        [SerializeField]
        UITexture m_TxIcon;
        MainImageAssetItem m_iconAsset;

        protected override UIFlag UIFlag {
            get { return UIFlag.ui_become_lovers; }
        }

        public static void Create () {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_become_lovers, UIFlag.none, false, null);
        }

        public override void OnShowWnd (UIWndData wndData) {
            base.OnShowWnd(wndData);

            // The asset is loaded at most once per show cycle; OnHideWnd nulls it, so the next
            // show loads it again.
            if (m_iconAsset == null) {
                m_iconAsset = new MainImageAssetItem("Personal/", "become_lovers", true, true);
                m_iconAsset.Load(delegate {
                    m_TxIcon.mainTexture = m_iconAsset.TexObject;
                });
            }

            //动画播放完成后，关闭界面
            m_anim.OnShow = () => {
                Close();
            };
            m_anim.Show();
        }

        public override void OnHideWnd () {
            base.OnHideWnd();

            if (m_iconAsset != null) {
                m_iconAsset.Destroy();
                m_iconAsset = null;
                // Clearing the texture keeps the UITexture from pointing at the destroyed asset's
                // texture.
                m_TxIcon.mainTexture = null;
            }
        }
    }
}
