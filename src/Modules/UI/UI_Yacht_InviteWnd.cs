/*
 * Shows the party invitations the player has received. The first page is the invite passed in
 * ExData, and the arrows page through ClientParty's invite list. Each page picks the birthday or
 * wedding-anniversary layout, requests the host players' info and waits in a coroutine.
 * OnSendOtherInfoRes, listening on "GetOtherRoleInfo", matches replies by role ID, stores the host
 * info, sets the flags the coroutine polls and loads head photos. Once the flags are set, the
 * invitation text is built from the buyer name, the hosts' names and the formatted start and end
 * times. The enter button opens the not-started warning before the start time and sends a join
 * request after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Yacht_InviteWnd : UIWndBase
    {
        [SerializeField] private GameObject m_CloseBtn = null;
        [SerializeField] private GameObject m_EnterRoomBtn = null;
        [SerializeField] private GameObject m_LeftArrow = null;
        [SerializeField] private GameObject m_RightArrow = null;
        [SerializeField] private GameObject m_MerryInfo = null;
        [SerializeField] private GameObject m_BirthInfo = null;
        
        [SerializeField] private UITexture m_TxtureBG = null;
        [SerializeField] private UITexture m_PlayerHead_1 = null;
        [SerializeField] private UITexture m_PlayerHead_2 = null;
        [SerializeField] private UITexture m_BirthPlayerHead = null;
        
        [SerializeField] private UISprite m_PlayerSex_1 = null;
        [SerializeField] private UISprite m_PlayerSex_2 = null;
        [SerializeField] private UISprite m_BirthPlayerSex = null;
        
        [SerializeField] private UILabel m_M_Name_1 = null;
        [SerializeField] private UILabel m_M_Name_2 = null;
        [SerializeField] private UILabel m_B_Name = null;
        [SerializeField] private UILabel m_TitleLabel = null;//称呼
        [SerializeField] private UILabel m_ContentLabel = null;//内容
        
        private JallaRa.PartyInviteInfo info;
        private ClientData.OtherPlayerInfo hostInfo1;
        private ClientData.OtherPlayerInfo hostInfo2;
        /// <summary>
        /// Index into myPartyInviteList for the page being shown.
        /// </summary>
        private int curIndex;
        private MainImageAssetItem bgAsset = null;
        private List<JallaRa.PartyInviteInfo> myPartyInviteList = new List<JallaRa.PartyInviteInfo>();
        /// <summary>
        /// Chooses the layout: true for a birthday party, false for the two-host wedding layout.
        /// </summary>
        private bool isBirth = true;
        private DateTime startTime;
        private DateTime endTime;
        private string startLabel;
        private string endLabel;
        private string selfName;
        private string buyName;
        private string titleLabel;
        /// <summary>
        /// Set by OnSendOtherInfoRes when the owner's info arrives; the coroutines poll it.
        /// </summary>
        private bool isSendOK;
        /// <summary>
        /// Set when the second wedding host's info arrives; only ShowMerryInfo polls it.
        /// </summary>
        private bool isReceiveOK;
        /// <summary>
        /// Negative values are stored as 0; there is no upper bound, so the arrow handlers depend
        /// on the arrow visibility to stay in range.
        /// </summary>
        public int CurIndex
        {
            get { return curIndex; }
            set
            {
                if (value < 0)
                {
                    curIndex = 0; 
                    return;   
                }
                curIndex = value;
            }
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_yacht_invitation;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_CloseBtn).onClick = OnCloseClick;
            UIEventListener.Get(m_EnterRoomBtn).onClick = OnEnterClick;
            UIEventListener.Get(m_LeftArrow).onClick = OnLeftArrowClick;
            UIEventListener.Get(m_RightArrow).onClick = OnRightArrowClick;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            
            if (wndData != null && wndData.ExData != null)
            {
                info = (JallaRa.PartyInviteInfo)wndData.ExData;
                myPartyInviteList = ClientData.ClientParty.Singleton.myPartyInviteList;
                // The page index resets to 0 while info stays the ExData invite until an arrow
                // replaces it with a list entry.
                CurIndex = 0;
                // With more than one invite, only the right arrow shows at first (type 2).
                SetArrowShow(myPartyInviteList.Count > 1 ? 2 : 0);

                // Cached for the greeting line that ShowMsgInfo writes.
                selfName = ClientData.ClientPlayer.Singleton.RoleInfo.RoleName;
            }

            // The background loads once per show; OnHideWnd destroys it and nulls the field so the
            // next show reloads it.
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("PartyRoom", "BG_YachtRoom_Invitation");
                bgAsset.Load(()=>{
                    m_TxtureBG.mainTexture = bgAsset.TexObject;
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
        }

        /// <summary>
        /// The page content is built here rather than in OnShowWnd.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            ShowMsgInfo();
        }

        private void OnEnterClick(GameObject go)
        {
            if (info == null)
            {
                return;
            }

            // Server time is turned into the same integer form as m_nStartTime; before the start,
            // the warning window is shown instead of joining.
            if (Common.CommonFunc.ConvertDateTimeInt(ClientData.ClientPlayer.Singleton.CurDtServerTime) < info.m_nStartTime)
            {
                // The party ID goes as ExData, which the warning window unboxes as uint to compare
                // with the player's own party.
                UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_enterpartywarn, UIFlag.none, false, info.m_nPartyID);
                return;
            }
            // A waiting indicator is shown before the join request is sent.
            UIMessageMgr.ShowMsgWait(true, "");
            JallaRa.GameMsg_C2S_Party_Join joinParty = new JallaRa.GameMsg_C2S_Party_Join();
            joinParty.m_nPartyID = info.m_nPartyID;
            ClientData.ClientParty.Singleton.SendJoinParty(joinParty);
        }

        private void OnCloseClick(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// Steps one page back and sets the arrows: at index 0 only the right arrow shows, and
        /// between the ends both show. Example with 3 invites: from index 2 a left click gives
        /// index 1, so both arrows show.
        /// </summary>
        private void OnLeftArrowClick(GameObject go)
        {
            CurIndex--;
            info = myPartyInviteList[CurIndex];
            if (CurIndex == 0)
            {
                SetArrowShow(2);
            }
            
            if (CurIndex < myPartyInviteList.Count - 1 && CurIndex > 0)
            {
                SetArrowShow(3);
            }
            ShowMsgInfo();
        }

        /// <summary>
        /// Steps one page forward: on the last index only the left arrow shows, and in the middle
        /// both show.
        /// </summary>
        private void OnRightArrowClick(GameObject go)
        {
            CurIndex++;
            info = myPartyInviteList[CurIndex];
            if (CurIndex == myPartyInviteList.Count - 1)
            {
                SetArrowShow(1);
            }
            
            if (CurIndex < myPartyInviteList.Count - 1 && CurIndex > 0)
            {
                SetArrowShow(3);
            }
            ShowMsgInfo();
        }

        /// <summary>
        /// Arrow modes: 0 hides both, 1 shows left only, 2 shows right only, 3 shows both; any
        /// other value changes nothing.
        /// </summary>
        private void SetArrowShow(int type)
        {
            if (type == 0)
            {
                m_LeftArrow.SetActive(false);
                m_RightArrow.SetActive(false);
            }
            if (type == 1)
            {
                m_LeftArrow.SetActive(true);
                m_RightArrow.SetActive(false);
            }
            if (type == 2)
            {
                m_LeftArrow.SetActive(false);
                m_RightArrow.SetActive(true);
            }
            if (type == 3)
            {
                m_LeftArrow.SetActive(true);
                m_RightArrow.SetActive(true);
            }
        }

        /// <summary>
        /// Builds the greeting and formatted times for the current info, switches the layout and
        /// starts the coroutine that fills the body text once the host info has arrived.
        /// </summary>
        private void ShowMsgInfo()
        {
            buyName = info.m_strBuyerName;
            startTime = CommonFunc.ConvertIntDateTime(info.m_nStartTime);
                
            endTime = CommonFunc.ConvertIntDateTime(info.m_nEndTime);
            // Each field is zero-padded into the localized pattern, so hour 9 becomes "09" and the
            // year takes four digits.
            startLabel = string.Format(Localization.Get("{0} 年 {1} 月 {2} 日 {3} 时 {4} 分"), startTime.Year.ToString("D4"),startTime.Month.ToString("D2"),startTime.Day.ToString("D2"),startTime.Hour.ToString("D2"),startTime.Minute.ToString("D2"));

            endLabel = string.Format(Localization.Get("{0} 年 {1} 月 {2} 日 {3} 时 {4} 分"), endTime.Year.ToString("D4"),endTime.Month.ToString("D2"),endTime.Day.ToString("D2"),endTime.Hour.ToString("D2"),endTime.Minute.ToString("D2"));

            titleLabel = string.Format(Localization.Get("尊敬的{0}您好:"), selfName);
            m_TitleLabel.text = titleLabel;
            
            // Any room type other than birthday uses the wedding layout.
            isBirth = info.m_nType == JallaRa.ERoomType.ERoomType_Birthday;
            SetModelShow();
            if (!isBirth)
            {
                StartCoroutine(ShowMerryInfo());
            }
            else
            {
                StartCoroutine(ShowBirthInfo());
            }
        }

        /// <summary>
        /// The hosts are requested one after the other: the owner first, then the other host. Each
        /// flag is cleared before its request, and the coroutine yields every frame until the
        /// message handler sets the flag.
        /// </summary>
        private IEnumerator ShowMerryInfo()
        {
            isSendOK = false;
            ClientData.ClientPlayer.Singleton.GetOtherPlayerInfoAsync(info.m_nOwnerID);
            while (!isSendOK)
            {
                yield return null;
            }

            isReceiveOK = false;
            ClientData.ClientPlayer.Singleton.GetOtherPlayerInfoAsync(info.m_nOtherID);
            while (!isReceiveOK)
            {
                yield return null;
            }
            
            ShowMerryContent();
        }

        

        private void OnHeadIconShow1(PhotoItem _data)
        {
            m_PlayerHead_1.mainTexture = _data.texture;
        }

        private void OnHeadIconShow2(PhotoItem _data)
        {
            m_PlayerHead_2.mainTexture = _data.texture;
        }

        private void ShowMerryContent()
        {
            // Both host infos are assigned in OnSendOtherInfoRes before their flags are set, so
            // they are filled when this runs.
            string name1 = hostInfo1.Name;
            string name2 = hostInfo2.Name;
            string labelEnd = string.Format(Localization.Get("{0}将为{1}&{2}举办一次结婚纪念日游艇派对，竭诚邀请您参加，派对时间为:{3}～{4}"),
                buyName, name1, name2, startLabel, endLabel);
            m_ContentLabel.text = labelEnd;
        }
        
        /// <summary>
        /// The birthday layout has only one host, so only the owner's info is awaited.
        /// </summary>
        private IEnumerator ShowBirthInfo()
        {
            isSendOK = false;
            ClientData.ClientPlayer.Singleton.GetOtherPlayerInfoAsync(info.m_nOwnerID);
            while (!isSendOK)
            {
                yield return null;
            }

            ShowBirthContent();
        }
        
        private void OnBirthIconShow1(PhotoItem _data)
        {
            m_BirthPlayerHead.mainTexture = _data.texture;
        }

        private void ShowBirthContent()
        {
            string name1 = hostInfo1.Name;
            string labelEnd = string.Format(Localization.Get("{0}将为{1}举办一次生日游艇派对，竭诚邀请您参加，派对时间为:{2}～{3}"),
                buyName, name1,startLabel, endLabel);
            m_ContentLabel.text = labelEnd;
        }

        private void SetModelShow()
        {
            m_MerryInfo.SetActive(!isBirth);
            m_BirthInfo.SetActive(isBirth);
        }

        /// <summary>
        /// Replies are matched against the current info's role IDs, and replies for any other role
        /// are ignored. In birthday mode only the owner matches. The head photo, sex icon and name
        /// are set inside the photo-load callback, so they appear together once the image loads.
        /// </summary>
        private void OnSendOtherInfoRes(ClientData.OtherPlayerInfo arg1)
        {
            if (isBirth)
            {
                if (arg1.RoleID == info.m_nOwnerID)
                {
                    hostInfo1 = arg1;
                    isSendOK = true;
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(hostInfo1.SereverID,hostInfo1.RoleID,hostInfo1.RoleSex,(_data) =>
                    {
                        OnBirthIconShow1(_data);
                        m_BirthPlayerSex.spriteName = hostInfo1.RoleSex ==
                                                      ClientData.Sex_Type.Girl
                            ? "y_sign_women"
                            : "y_sign_men";
                        m_B_Name.text = hostInfo1.Name;
                    });
                }
            }
            else
            {
                if (arg1.RoleID == info.m_nOwnerID)
                {
                    hostInfo1 = arg1;
                    isSendOK = true;
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(hostInfo1.SereverID,hostInfo1.RoleID,hostInfo1.RoleSex,(_data) =>
                    {
                        OnHeadIconShow1(_data);
                        m_PlayerSex_1.spriteName = hostInfo1.RoleSex ==
                                                   ClientData.Sex_Type.Girl
                            ? "y_sign_women"
                            : "y_sign_men";
                        m_M_Name_1.text = hostInfo1.Name;
                    });
                }
                else if (arg1.RoleID == info.m_nOtherID)
                {
                    hostInfo2 = arg1;
                    isReceiveOK = true;
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(hostInfo2.SereverID,hostInfo2.RoleID,hostInfo2.RoleSex,(_data) =>
                    {
                        OnHeadIconShow2(_data);
                        m_PlayerSex_2.spriteName = hostInfo2.RoleSex ==
                                                   ClientData.Sex_Type.Girl
                            ? "y_sign_women"
                            : "y_sign_men";
                        m_M_Name_2.text = hostInfo2.Name;
                    });
                }
            }
        }
        
        /// <summary>
        /// Registers the player-info handler, which RemoveMessage unregisters, so replies are only
        /// handled while the listener is registered.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<ClientData.OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnSendOtherInfoRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ClientData.OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnSendOtherInfoRes);
        }
    }
}
