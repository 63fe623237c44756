/*
 * Shows a five-second countdown over two loaded background textures and closes itself when the
 * count reaches zero. OnShowWnd sets the first digit sprite, starts a repeating once-per-second
 * ColdDown call and loads each texture only when it is not already held. OnHideWnd destroys both
 * assets and clears the textures, so the next show loads them again.
 */
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Yacht_PartyReadyTimeWnd : UIWndBase
    {
        [SerializeField] UISprite m_TimerSprite;
        [SerializeField] UITexture m_TxtureBG;
        [SerializeField] UITexture m_TxtureHelper;

        /// <summary>
        /// Seconds remaining. The digit sprite's name is a fixed prefix followed by this number.
        /// </summary>
        int cdTime = 5;
        MainImageAssetItem bgAsset;
        MainImageAssetItem helperAsset;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_yacht_partyreadytime;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            ChangeColdDownUI();
            // ColdDown first runs one second after showing and then every second. It is invoked by
            // method name, so renaming ColdDown stops the countdown.
            InvokeRepeating("ColdDown", 1, 1);
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("PartyRoom", "BG_YachtRoom_LoverMore", true, false);
                bgAsset.Load(() =>
                {
                    m_TxtureBG.mainTexture = bgAsset.TexObject;
                });
            }
            if (helperAsset == null)
            {
                helperAsset = new MainImageAssetItem("PartyRoom", "BG_YachtRoom_Helper", true, true);
                helperAsset.Load(() =>
                {
                    m_TxtureHelper.mainTexture = helperAsset.TexObject;
                });
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
                m_TxtureBG.mainTexture = null;
            }
            if (helperAsset != null)
            {
                helperAsset.Destroy();
                helperAsset = null;
                m_TxtureHelper.mainTexture = null;
            }
        }

        void ChangeColdDownUI()
        {
            m_TimerSprite.spriteName = "y_num_countdown_" + cdTime;
        }

        void ColdDown()
        {
            // With the starting value of 5, the "5" sprite shows on open and the ticks show 4, 3,
            // 2 and 1. The fifth tick reaches 0 and closes the window without drawing a digit.
            cdTime--;
            if (cdTime > 0)
                ChangeColdDownUI();
            else
            {
                Close();
            }
        }
    }
}
