/*
 * A list row that offers one dance group title for one role. ShowUI stores the role id, title data
 * and owning UI_AssignTitleWnd, then shows the title name. Clicking the row's button builds a
 * GameMsg_C2S_DanceGroup_AssignTitle from that stored state and hands it to the window to send.
 */
using Common;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class TransferItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private UILabel titleLbl;
        [SerializeField]
        private GameObject btn;

        private GameObject mObj;

        public GameObject CachedGameObject
        {
            get
            {
                if (null == this.mObj)
                {
                    this.mObj = this.gameObject;
                }
                return this.mObj;
            }
        }

        private uint CurrRoleId;
        private DanceGroupTitle CurrTitleData;
        private UI_AssignTitleWnd CurrWnd;

        void Start()
        {
            UIEventListener.Get(this.btn).onClick = this.ClickBtn;
        }

        private void ClickBtn(GameObject go)
        {
            // Nothing is sent until ShowUI has supplied both a window and title data, so a click
            // on an unfilled row does nothing.
            if(null != this.CurrWnd && null != this.CurrTitleData)
            {
                GameMsg_C2S_DanceGroup_AssignTitle info = new GameMsg_C2S_DanceGroup_AssignTitle();
                info.m_nRoleId = this.CurrRoleId;
                info.m_nTitleId = this.CurrTitleData.m_nID;
                this.CurrWnd.SendMsgAssignTitle(info);
            }
        }

        public void ShowUI(uint roleId, DanceGroupTitle data, UI_AssignTitleWnd wnd)
        {
            // A null title leaves the row's earlier state and visibility untouched.
            if (null != data)
            {
                this.CurrRoleId = roleId;
                this.CurrWnd = wnd;
                this.CurrTitleData = data;
                this.titleLbl.text = data.m_strName;
                this.CachedGameObject.SetActive(true);
            }
        }
    }
}
