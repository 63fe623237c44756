/*
 * A closable tip window that shows a title and two content lines. OnShowWnd takes a
 * CommonTipPanelExtend from the window data's ExData and copies its three strings into the labels.
 * The close button is wired once in InitWndOnAwake and closes the window.
 */
using UnityEngine;
using Common;

namespace Modules.UI
{
    public class CommonTipPanelExtend{
        public string title = "";
        public string content_01 = "";
        public string content_02 = "";
    }
    public class UI_CommonTipPanelWnd:UIWndBase {

        #region UI Members
//CGL::UIMembersBegin

        [SerializeField] private GameObject         closeBtn;
        [SerializeField] private UILabel    titleLbl;
        [SerializeField] private UILabel    contentLbl_01;
        [SerializeField] private UILabel    contentLbl_02;

//CGL::UIMembersEnd
        #endregion

        CommonTipPanelExtend currExtend = null;
        protected override void SetWndFlag() {
            m_UIID = UIFlag.ui_common_tip_panel;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(closeBtn).onClick = (GameObject obj) =>{
                this.Close();
            };
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if(wndData != null && wndData.ExData != null){
                // The `as` cast yields null when ExData is some other type, and that clears the
                // previous extend.
                this.currExtend = wndData.ExData as CommonTipPanelExtend;
            }

            // With no extend, the labels keep whatever text they already had.
            if(this.currExtend != null){
                this.titleLbl.text = currExtend.title;
                this.contentLbl_01.text = currExtend.content_01;
                this.contentLbl_02.text = currExtend.content_02;
            }
        }

    }
}
