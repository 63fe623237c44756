using ClientData;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// The prayer activity window (ui_activity_pray). Its reward chests (UI_PrayBoxCtrl) claim
    /// their reward through GetRewardBox; the back button closes the window.
    /// </summary>
    public class UI_ActivityPray : UIWndBase
    {
        [SerializeField]
        private GameObject btn_Back;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_activity_pray;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (btn_Back != null)
            {
                UIEventListener.Get(btn_Back).onClick = go => UIManager.HideUIWnd(m_UIID);
            }
        }

        /// <summary>
        /// Asks the server for the reward of the chest at that index.
        /// </summary>
        public void GetRewardBox(uint index)
        {
            CSingleton<ClientActivity>.Singleton.SendMsgGetQuestReward(index);
        }
    }
}
