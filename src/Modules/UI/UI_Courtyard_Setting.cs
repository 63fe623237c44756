/*
 * Window for choosing who may visit the player's courtyard. On show it reads the stored EHomeVisit
 * value from ClientCourtyard, checks the toggle whose index equals that value and shows the
 * matching tip. Toggling a box changes only the local choice and the tip. Sure sends the choice to
 * the server, and the stored value changes only if the reply reports success; the window closes
 * either way.
 */
using UnityEngine;
using ClientData;
using JallaRa ;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Courtyard_Setting : UIWndBase
    {
        [SerializeField] GameObject m_Btn_Close;
        /// <summary>
        /// The toggle order must match EHomeVisit's integer values: index i is compared with
        /// (int)visitState, and mIndex is cast back to the enum.
        /// </summary>
        [SerializeField] UICheckBox[] m_Toggles;
        [SerializeField] UITextureEx m_TexBG;
        [SerializeField] GameObject m_Btn_Sure;
        [SerializeField] GameObject m_Btn_Cancel;
        [SerializeField] UILabel m_Label_Tip;

        /// <summary>
        /// Holds the last tip text; a state with no case leaves the previous tip on screen.
        /// </summary>
        string      tipStr = "";
        /// <summary>
        /// The pending choice, kept apart from ClientCourtyard.mySelfVisitRoot until the server
        /// confirms it.
        /// </summary>
        EHomeVisit   visitState;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_setting;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Close and Cancel drop the pending choice, and the next show reads the stored value
            // again.
            UIEventListener.Get(m_Btn_Close).onClick = (x) => Close();
            UIEventListener.Get(m_Btn_Sure).onClick = OnClickSure;
            UIEventListener.Get(m_Btn_Cancel).onClick = (x) => Close();

        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_TexBG.SetMainTexture("CommonTex/", "panel_bg_new",true, false, false);
            visitState = CSingleton<ClientCourtyard>.Singleton.mySelfVisitRoot;
            SetTipLabel();
            // A stored value of 2, for example, checks only the third toggle.
            for (int i = 0; i < m_Toggles.Length; i++)
            {
                m_Toggles[i].value = (int)visitState == i;
                // The handler is set with =, so repeated shows replace it instead of adding
                // another.
                m_Toggles[i].onChange = OnCheckBoxChange;
            }
        }

        void OnCheckBoxChange(UICheckBox box)
        {
            // Only a box that turns on changes the choice; a box that turns off changes nothing.
            if (box.value)
            {
                visitState = (EHomeVisit)box.mIndex;
                SetTipLabel();
            }

        }
        void SetTipLabel()
        {
            switch (visitState)
            {
                case EHomeVisit.EHomeVisit_All:
                    tipStr = Localization.Get("Tips:允许所有人拜访");
                    break;
                case EHomeVisit.EHomeVisit_Acquaint:
                    tipStr = Localization.Get("Tips:仅情侣、家属、好友、所属舞团成员、所属偶像练习生团队成员拜访");
                    break;
                case EHomeVisit.EHomeVisit_Friends:
                    tipStr = Localization.Get("Tips:仅情侣、家属、好友拜访");
                    break;
                case EHomeVisit.EHomeVisit_None:
                    tipStr = Localization.Get("Tips:不允许所有人拜访");
                    break;
                default:
                    break;
            }
            m_Label_Tip.text = tipStr;
        }

        void OnClickSure(GameObject go)
        {
            GameMsg_C2S_ChangeHomeVisit gameMsg = new GameMsg_C2S_ChangeHomeVisit();
            // The enum goes to the server as a byte.
            gameMsg.m_nVisit = (byte)visitState;
            CSingleton<ClientCourtyard>.Singleton.SendHomeChangeCanVisit(gameMsg, (bool isSuccess) => 
            {
                // On failure the stored value stays as it was and no tip is shown, but the window
                // still closes.
                if (isSuccess) 
                {
                    CSingleton<ClientCourtyard>.Singleton.mySelfVisitRoot = visitState;
                    UIMessageMgr.ShowMessageTips(Localization.Get("修改成功"));
                }
                Close();
            });
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }


    }
}
