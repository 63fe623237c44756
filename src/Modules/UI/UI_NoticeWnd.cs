/*
 * Shows the older notice window while the login screen is up. It has three title lines, a content
 * label, one notice image and two background textures. Text and image come from ClientNotice when
 * the window shows. An OnNoticeImageOK message reapplies the image and the label position once the
 * picture is ready. The backgrounds load on the first show after a hide and are destroyed on hide.
 */
using UnityEngine;
using Common;
using Common.Messenger;
using ClientData;
using UIAnimation.Actions;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_NoticeWnd : UIWndBase
    {
        [SerializeField] private UILabel m_LabelTitleUp;
        [SerializeField] private UILabel m_LabelTitleMiddle;
        [SerializeField] private UILabel m_LabelTitleDown;
        [SerializeField] private UILabel m_LabelConten;
        [SerializeField] private UITexture m_TextureNotice;
        [SerializeField] private UIButton m_ButtonClose;
        [SerializeField] private ActionRunner m_ActionRunner;
        [SerializeField] private UITexture noticeBgTex;
        [SerializeField] private UITexture noticeTitleBgTex;

        private MainImageAssetItem bgAssetItem;
        private MainImageAssetItem titleBgAssetItem;

        /// <summary>
        /// Does nothing unless the login window is showing.
        /// </summary>
        public static void Create()
        {
            if (!UIManager.IsUIShowing(UIFlag.ui_login))
            {
                return;
            }

            UIManager.ShowUISync(UIFlag.ui_login, UIFlag.ui_notice, UIFlag.none, false);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_notice;
        }

        protected override void Awake()
        {
            base.Awake();
            EventDelegate.Add(m_ButtonClose.onClick, CloseClick);
        }

        public override void RegisterMessage()
        {
            Messenger.AddListener("OnNoticeImageOK", OnNoticeImageOK);
        }

        public override void RemoveMessage()
        {
            Messenger.RemoveListener("OnNoticeImageOK", OnNoticeImageOK);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_LabelTitleUp.text = CSingleton<ClientNotice>.Singleton.titleUp;
            m_LabelTitleMiddle.text = CSingleton<ClientNotice>.Singleton.titleMiddle;
            m_LabelTitleDown.text = CSingleton<ClientNotice>.Singleton.titleDown;
            m_LabelConten.text = CSingleton<ClientNotice>.Singleton.content;
            // Reads index 0, so textureNotice must hold at least one entry.
            m_TextureNotice.mainTexture = CSingleton<ClientNotice>.Singleton.textureNotice[0];
            // Places the content under the image: its y is the image's y minus the image height
            // minus 20, so a taller image pushes the text down.
            m_LabelConten.transform.localPosition = new Vector3
                (
                    m_LabelConten.transform.localPosition.x,
                    m_TextureNotice.transform.localPosition.y - m_TextureNotice.height - 20,
                    m_LabelConten.transform.localPosition.z
                );

            ShowBG();
        }

        /// <summary>
        /// Loads each background only when its asset item is null, so repeated shows reuse the
        /// loaded textures until OnHideWnd clears them.
        /// </summary>
        private void ShowBG()
        {
            if (bgAssetItem == null)
            {
                bgAssetItem = new MainImageAssetItem("UI_BG/", "notice_bg2", true, false);

                bgAssetItem.Load(() =>
                {
                    noticeBgTex.mainTexture = bgAssetItem.TexObject;
                });
            }

            if (titleBgAssetItem == null)
            {
                titleBgAssetItem = new MainImageAssetItem("UI_BG/", "notice_bg_title", true, false);

                titleBgAssetItem.Load(() =>
                {
                    noticeTitleBgTex.mainTexture = titleBgAssetItem.TexObject;
                });
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Destroys the asset and clears both the field and the texture, so the next ShowBG
            // loads it again.
            if (bgAssetItem != null)
            {
                bgAssetItem.Destroy();
                 bgAssetItem = null;
                noticeBgTex.mainTexture = null;
            }

            if (titleBgAssetItem != null)
            {
                titleBgAssetItem.Destroy();
                titleBgAssetItem = null;
                noticeTitleBgTex.mainTexture = null;
            }
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            // Starts the window's action sequence once the window is ready to show.
            m_ActionRunner.Run();
        }

        /// <summary>
        /// Same layout as in OnShowWnd, run again when the image arrives after the window is
        /// already open.
        /// </summary>
        private void OnNoticeImageOK()
        {
            m_TextureNotice.mainTexture = CSingleton<ClientNotice>.Singleton.textureNotice[0];
            m_LabelConten.transform.localPosition = new Vector3
                (
                    m_LabelConten.transform.localPosition.x,
                    m_TextureNotice.transform.localPosition.y - m_TextureNotice.height - 20,
                    m_LabelConten.transform.localPosition.z
                );
        }

        private void CloseClick()
        {
            UIManager.HideUIWnd(UIID);
        }
    }
}
