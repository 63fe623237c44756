/*
 * Shows one pending application to the dance group and lets the viewer accept or reject it through
 * the owning UI_DGBaseWnd. InitInfo stores the window and the application, works out once whether
 * the local role holds the reply right, and fills the VIP badge, name, level, apply time and
 * online state. The accept and reject handlers both check that right first, then pass the
 * applicant's role id to the window with true or false. Clicking the name opens the applicant's
 * player board.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    /// <summary>
    ///  
    /// 申请舞团列表 item
    /// </summary>
    public class Cell_DRApplyListCtrl : MonoBehaviour
    {

        [SerializeField]
        UILabel nameLbl;

        [SerializeField]
        UILabel levelLbl;

        [SerializeField]
        UILabel timeLbl;

        [SerializeField]
        UILabel stateLbl;

        [SerializeField]
        GameObject xBtn;

        [SerializeField]
        GameObject okBtn;


        private GameObject mObj;
        UI_VIPIcon vipIcon;
        public DanceGroupApplyInfo CurrApplyInfo;

        UI_DGBaseWnd baseWnd;
        /// <summary>
        /// Snapshot taken in InitInfo. A later change of position is not seen until the row is
        /// filled again.
        /// </summary>
        bool hasRightReplay;
        //显示上控制的GameObject
        public GameObject CachedGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }
                return mObj;
            }
        }

        private void Awake()
        {
            UIEventListener.Get(xBtn).onClick = ClickXBtn;
            UIEventListener.Get(okBtn).onClick = ClickOkBtn;
            UIEventListener.Get(nameLbl.cachedGameObject).onClick = ClickNameLbl;
        }

        void ClickXBtn(GameObject go)
        {
            // Without the reply right, a tip is shown and nothing is sent.
            if (!hasRightReplay)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_NoRightReplay");
                return;
            }

            if (null != baseWnd && CurrApplyInfo != null)
            {
                // false rejects the application. ClickOkBtn sends true for the same role id.
                baseWnd.SendMsgDanceGroupReplyApply(CurrApplyInfo.danceGroupApply.m_nRoleID, false);
            }
        }

        void ClickOkBtn(GameObject go)
        {
            if (!hasRightReplay)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_NoRightReplay");
                return;
            }

            if (null != baseWnd && CurrApplyInfo != null)
            {
                baseWnd.SendMsgDanceGroupReplyApply(CurrApplyInfo.danceGroupApply.m_nRoleID, true);
            }
        }

        void ClickNameLbl(GameObject go)
        {
            // Clicks before InitInfo has set the window and the data do nothing.
            if (null != baseWnd && CurrApplyInfo != null)
            {
                UI_Chat_PlayerBoardWnd.CreateUI(CurrApplyInfo.danceGroupApply.m_nRoleID, UIFlag.ui_dance_base);
            }
        }

        public void InitInfo(DanceGroupApplyInfo data, UI_DGBaseWnd wnd)
        {
            if (data != null)
            {
                baseWnd = wnd;

                uint uiRoleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                hasRightReplay = CSingleton<ClientDanceRegiment>.Singleton.HasRight(
                    uiRoleId, ePosJurisdiction.ReplyApply);
                CurrApplyInfo = data;
                // The badge follows the same rule as the member list: create once, then update,
                // and use level 0 for none or hidden.
                if (data.danceGroupApply.m_nVipLev != 0 && !data.danceGroupApply.m_bHideVIP)
                {
                    if (vipIcon == null)
                    {
                        vipIcon = UI_VIPIcon.AddNewVipIcon((int)data.danceGroupApply.m_nVipLev, nameLbl.cachedTransform,
                            new Vector3(-30.0f, -3, 0), 0.7f);
                    }
                    else
                    {
                        vipIcon.SetVipLevel((int)data.danceGroupApply.m_nVipLev);
                    }
                }
                else
                {
                    if (vipIcon != null)
                        vipIcon.SetVipLevel(0);
                }


                nameLbl.text = data.danceGroupApply.m_strName;
                nameLbl.color = (data.danceGroupApply.m_nSex == (int)Sex_Type.Boy) ? ChatCommonDef.NameColor_Boy : ChatCommonDef.NameColor_Girl;
                levelLbl.text = data.danceGroupApply.m_nLev.ToString();

                System.DateTime time = CommonFunc.ConvertIntDateTime(data.danceGroupApply.m_nTime);
                // Uses the default DateTime format of the current culture.
                timeLbl.text = time.ToString();

                // The online state here comes from the wrapper's own flag, not from the apply
                // record.
                string strState = (data.m_bOnline) ? "DanceGroup_OnlineFlag" : "DanceGroup_UnOnlineFlag";
                stateLbl.text = Localization.Get(strState);

                CachedGameObject.SetActive(true);
            }
        }
    }
}
