/*
 * Shows the fishing entry button. It keeps the previous window ID and fishing parameters it was
 * opened with and passes them to the bait window on click. It hides itself while an IsShowFishUI
 * broadcast reports true.
 */
using Common;
using ClientData;
using Common.Messenger;
using Room;
using UnityEngine;

namespace Modules.UI
{
    public class UI_FishingEnterWnd : UIWndBase
    {
        [SerializeField]    UISprite m_BtnEnter = null;

        private FishingParameter m_FishingPar;

        private UIFlag m_preUIID;
        /// <summary>
        /// Opens only if not already showing, so a repeated call neither reopens it nor replaces
        /// its data.
        /// </summary>
        public static void Create( UIFlag preID,object exData )
        {
            if (!UIManager.IsUIShowing(UIFlag.ui_fishing_enter))
                UIManager.ShowUISync(UIFlag.ui_fishing, UIFlag.ui_fishing_enter, preID, false, exData);
        }

        public static void Hide()
        {
            if (UIManager.IsUIShowing(UIFlag.ui_fishing_enter))
                UIManager.HideUIWnd(UIFlag.ui_fishing_enter);
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_fishing_enter;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnEnter.cachedGameObject).onClick = OnClickEnter;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<bool>.AddListener("IsShowFishUI", RefresnFishStatus);
        }

        
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<bool>.RemoveListener("IsShowFishUI", RefresnFishStatus);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Without extra data, both fields keep their earlier values. Before the first such
            // show, m_preUIID holds the enum's zero value.
            if (wndData!=null && wndData.ExData!=null)
            {
                m_preUIID = wndData.PreUIID;
                m_FishingPar = wndData.ExData as FishingParameter;
            }
        }

        public void OnClickEnter(GameObject go)
        {
            UI_FishingBaitWnd.Create(m_preUIID,m_FishingPar);
        }

        /// <summary>
        /// True hides this window and false shows it again.
        /// </summary>
        private void RefresnFishStatus(bool isShowFishUI)
        {
            NGUITools.SetActive(this.gameObject, !isShowFishUI);
        }
    }

}
