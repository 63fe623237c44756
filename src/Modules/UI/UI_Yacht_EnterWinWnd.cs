/*
 * Warns the player that a party has not started yet. OnShowWnd takes the party ID from ExData,
 * fills the localized texts and shows the change-room button only when that ID matches the
 * player's own party. That button opens the create-room window and then closes this one, while the
 * close button only closes it.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Yacht_EnterWinWnd : UIWndBase
    {
        [SerializeField] private GameObject m_ChangeBtn = null;
        [SerializeField] private GameObject m_CloseBtn = null;
        [SerializeField] private UILabel Content = null;
        [SerializeField] private UILabel BtnLabel = null;
        [SerializeField] private UILabel TipsLabel = null;//提示标签 "提示"
        [SerializeField] private UITextureEx TxBg = null;
        
        private uint partyID;
        private JallaRa.PartyInfo myParty;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_yacht_enterpartywarn;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The background texture is set on every show, before ExData is read, so it appears
            // even when no party ID is passed.
            TxBg.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
            if (wndData != null && wndData.ExData != null)
            {
                // ExData must hold a boxed uint; unboxing any other type throws
                // InvalidCastException.
                partyID = (uint) wndData.ExData;
                Content.text = Localization.Get("该派对暂未开启\n请关注开启时间");
                BtnLabel.text = Localization.Get("修改房间");
                TipsLabel.text = Localization.Get("提示");
                myParty = ClientData.ClientParty.Singleton.myPartyInfo;
                // Only the player's own party can be changed from here, so any other party ID
                // hides the button.
                if (myParty.m_nPartyID == partyID)
                {
                    m_ChangeBtn.SetActive(true);
                }
                else
                {
                    m_ChangeBtn.SetActive(false);
                }
                
            }
          
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_ChangeBtn).onClick = OnClickChange;
            UIEventListener.Get(m_CloseBtn).onClick = OnClickClose;
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }

        private void OnClickChange(GameObject go)
        {
            // The create-room window is opened before this window closes.
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_createroom, UIFlag.none, false, false);
            Close();
        }
    }
}
