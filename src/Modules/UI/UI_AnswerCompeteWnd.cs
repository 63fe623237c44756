/*
 * Opens the answer-compete window under the entertainment war group, and its back button closes
 * it.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    public class UI_AnswerCompeteWnd : UIWndBase
    {
        [SerializeField]
        private GameObject m_backBtn;
        [SerializeField]
        private UITexture m_bg;
        [SerializeField]
        private UITexture m_hintImage;
        [SerializeField]
        private UILabel m_hintLabel;
        [SerializeField]
        private UILabel m_remainLabel;
        [SerializeField]
        private GameObject m_matchingBtn;
        [SerializeField]
        private GameObject m_rewardBtn;


        private Common.MainImageAssetItem m_bgAssetImage;
        private Common.MainImageAssetItem m_HintAssetImage;

        public static void Create()
        {
            // The second flag must match the ID set in SetWndFlag.
            UIManager.ShowUISync(UIFlag.ui_entertainment_war, UIFlag.ui_answer_compete);
        }

        protected override void SetWndFlag()
        {
            // Must match the flag passed in Create.
            m_UIID = UIFlag.ui_answer_compete;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Assigning the handler on each show replaces any earlier one rather than adding
            // another.
            UIEventListener.Get(m_backBtn).onClick = (go) =>{
                Close();
            };
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

    }
}
