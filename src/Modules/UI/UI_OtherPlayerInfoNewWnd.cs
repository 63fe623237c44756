/*
 * Shows another player's profile window. OnShowWnd takes a uint role ID from the window data and
 * requests that player's info, then waits for the "GetOtherRoleInfo" message; its handler stores
 * the reply in the static m_RoleInfo and fills the panels. Tab choices from m_TagManager drive
 * Reset, which passes m_RoleInfo to the matching child panel and decides which UIPlayer model
 * m_CharacterCtrl renders. The player's own model is built once and cached in m_otherCharacter
 * until OnHideWnd destroys it. Buttons open family, report and clothing preview and fold the side
 * panel, and two cloth buttons swap the model between the current equipment and the max-cloth set.
 */
using Common;
using Common.Messenger;
using ClientData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using NewPlayer;

namespace Modules.UI
{
    public class UI_OtherPlayerInfoNewWnd : UIWndBase
    {
        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField] private UI_TagManager m_TagManager;
        [SerializeField] private UI_OtherPlayer_Info m_info;
        [SerializeField] private UISprite m_SpriteFoldTop;
        [SerializeField] private TweenPosition m_RightTween;
        [SerializeField] private TweenPosition m_CharacterTween;
        [SerializeField] private UI_OtherPlayer_Couple m_coupleCtrl;
        [SerializeField] private UI_OtherPlayer_Crew m_CrewCtrl;
        [SerializeField] private OtherPlayer_DressedUpCtrl m_DressedUpCtrl;
        [SerializeField] private UI_BeautifyCardNewCtrl m_BeautifyCtrl;
        [SerializeField] private UI_OtherPlayer_Gift m_GiftCtrl;
        [SerializeField] private UISpriteCtrl m_SpiritCtrl;
        [SerializeField] private GameObject m_btnReport;
        [SerializeField] private GameObject m_btnFamily;
        [SerializeField] private GameObject m_btnCloths;
        [SerializeField] private UI_OtherPlayerPhotoCtrl m_photoCtrl;
        [SerializeField] private GameObject m_btnReport1;
        [SerializeField] private GameObject m_btnReport2;
        
        [SerializeField] private GameObject cloth;
        [SerializeField] private UILabel texMaxCloth;
        [SerializeField] private UILabel m_labelMaxCloth;
        [SerializeField] private UISprite btnPreviewMaxCloth;
        [SerializeField] private UILabel texCurCloth;
        [SerializeField] private UILabel m_labelCurCloth;
        [SerializeField] private UISprite btnPreviewCurCloth;
        
        /// <summary>
        /// Static, so it is shared across instances and readable from other classes. Reset sets it,
        /// OnHideWnd clears it to null, and the click handlers read it without checking.
        /// </summary>
        public static ClientData.OtherPlayerInfo m_RoleInfo;

        /// <summary>
        /// Role ID of the shown player, unboxed from the window's ExData in OnShowWnd and also
        /// passed to the family window.
        /// </summary>
        private uint m_PlayerInfoID;

        /// <summary>
        /// Model currently built for the shown player, wearing either their equipment or the
        /// max-cloth set. YieldShowSelfCharacter reuses it while it is non-null, and OnHideWnd
        /// destroys it through the player manager.
        /// </summary>
        private UIPlayer m_otherCharacter;
        /// <summary>
        /// Tab chosen in m_TagManager: 0 info, 1 couple, 2 crew, 3 m_SpiritCtrl, 4 gift. Any other
        /// value only shows the player's own model.
        /// </summary>
        private int m_selectedTagIndex;
        /// <summary>
        /// False while the right panel is out; OnFoldTopClick flips it after each fold or unfold.
        /// </summary>
        private bool closeMenu = false;
        /// <summary>
        /// True while the model wears the max-cloth set instead of the current equipment; OnShowWnd
        /// resets it to false on every show.
        /// </summary>
        private bool isSelectClothMax;
        
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_other_player_info_new;
        }

        /// <summary>
        /// Opens this window synchronously under ui_personal_info_new. exData must box a uint,
        /// because OnShowWnd casts it directly.
        /// </summary>
        public static void Create(UIFlag preID, object exData, UIFlag hideID = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_other_player_info_new, preID, false, 
                exData, hideID);
        }
        
        /// <summary>
        /// Binds every button and the tab callback once, when the window awakes. Also adds
        /// safe-area padding to the top-left, message and left-button roots. The photo-cell
        /// listener added here is removed again in OnHideWnd.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_BtnClose).onClick = ClickGoGack;
                
            UIEventListener.Get(m_btnFamily).onClick = ClickFamily;
            UIEventListener.Get(m_btnReport).onClick = ClickReport;
            UIEventListener.Get(m_btnCloths).onClick = ClickCloths;
            
            UIEventListener.Get(m_btnReport1).onClick = ClickReport1;
            UIEventListener.Get(m_btnReport2).onClick = ClickReport2;

            UIEventListener.Get(m_SpriteFoldTop.cachedGameObject).onClick = OnFoldTopClick;
            
            UIEventListener.Get(btnPreviewMaxCloth.gameObject).onClick = OnClickMaxCloth;
            UIEventListener.Get(btnPreviewCurCloth.gameObject).onClick = OnClickCurCloth;

            m_TagManager.onChooseHandle += OnChooseHandle;
            m_coupleCtrl.Init(this);

            Messenger<UI_Cell_PhotoNew>.AddListener("OnPhotoCellClick", OnPhotoCellClick);
            SafeArea.AddComponent(transform.Find("Panel_25/AnchorTopLeft"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_25/Message"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_25/LeftBtnRoot"), ESafeArea.Left);
        }
        
        /// <summary>
        /// Opens the photo viewer for a clicked cell. It skips a null or destroyed cell and a cell
        /// without a texture, and passes the cell's Index and m_RoleInfo along with the texture.
        /// </summary>
        private void OnPhotoCellClick(UI_Cell_PhotoNew arg1)
        {
            if (arg1)
            {
                Texture t = arg1.GetTexture().mainTexture;
                if (t)
                {
                    m_photoCtrl.ShowAndReset(t, arg1.Index, m_RoleInfo);
                }
            }
        }

        /// <summary>
        /// Storing the index before calling Reset makes Reset rebuild the newly chosen tab from the
        /// cached m_RoleInfo.
        /// </summary>
        private void OnChooseHandle(int index)
        {
            m_selectedTagIndex = index;
            Reset(m_RoleInfo);
        }
        
        /// <summary>
        /// Stores the info, then lets only the selected tab's panel use it. The couple tab passes a
        /// callback: a returned couple model is shown directly, while null falls back to the
        /// player's own model. Every other tab shows the own model; for example, with
        /// m_selectedTagIndex 2 the crew panel is reset and the cached own model is displayed.
        /// </summary>
        public void Reset(OtherPlayerInfo roelInfo)
        {
            m_RoleInfo = roelInfo;
            if (m_selectedTagIndex == 0)
            {
                m_info.Reset(this, roelInfo);
                ShowSelfCharacter();
            }else if (m_selectedTagIndex == 1)
            {
                m_coupleCtrl.Reset(roelInfo, (uiCha) =>
                {
                    if (uiCha != null)
                    {
                        m_CharacterCtrl.TargetPlayer = uiCha;
                    }
                    else
                    {
                        ShowSelfCharacter();
                    }
                });
            }
            else if (m_selectedTagIndex == 2)
            {
                m_CrewCtrl.Reset(roelInfo);
                ShowSelfCharacter();
            }
            else if (m_selectedTagIndex == 3)
            {
                // The spirit control gets only the role ID, read from m_RoleInfo, which the first
                // line of Reset already set to roelInfo.
                m_SpiritCtrl.InitData(false,m_RoleInfo.RoleID);
                ShowSelfCharacter();
            }
            else if (m_selectedTagIndex == 4)
            {
                m_GiftCtrl.Reset(roelInfo);
                ShowSelfCharacter();
            }
            else
            {
                ShowSelfCharacter();
            }
        }

        /// <summary>
        /// The coroutine runs on the shared UICoroutine host, so its polling does not depend on
        /// this window's GameObject being active.
        /// </summary>
        private void ShowSelfCharacter()
        {
            UICoroutine.uiCoroutine.StartCoroutine(YieldShowSelfCharacter());
        }

        /// <summary>
        /// Builds a new model wearing the given equipment list and stores it in m_otherCharacter
        /// for the cloth toggles. The wait indicator stays up until the load callback hides it.
        /// </summary>
        private void ShowCharacter(List<ClientItemData> equips)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            
            Common.AppInterface.GUIModule.ShowUIPlayer(m_RoleInfo.ModelID, equips, (result) =>
            {
                m_otherCharacter = result;
                m_otherCharacter.CreateRoleCamera();
                m_CharacterCtrl.TargetPlayer = m_otherCharacter;

                UIMessageMgr.ShowMsgWait(false, "");
            },m_RoleInfo.LeadingSpirit,true,true,true);
        }

        /// <summary>
        /// Shows the cached model at once if there is one. Otherwise it loads a model with
        /// m_RoleInfo.Equip and the leading spirit, checks isLoad once per frame until the load
        /// callback sets it, and only then hides the wait indicator.
        /// </summary>
        private IEnumerator YieldShowSelfCharacter()
        {
            if (m_otherCharacter != null)
            {
                m_CharacterCtrl.TargetPlayer = m_otherCharacter;
            }
            else
            {
                UIMessageMgr.ShowMsgWait(true, "");
                
                bool isLoad = false;
                Common.AppInterface.GUIModule.ShowUIPlayer(m_RoleInfo.ModelID, m_RoleInfo.Equip, (result) =>
                {
                    isLoad = true;
                    m_otherCharacter = result;
                    m_otherCharacter.CreateRoleCamera();
                    m_CharacterCtrl.TargetPlayer = m_otherCharacter;
                },m_RoleInfo.LeadingSpirit,true,true,true);
                while (!isLoad)
                {
                    yield return null;
                }

                UIMessageMgr.ShowMsgWait(false, "");
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            // ExData is unboxed as uint before base.OnShowWnd runs, so any other boxed type throws
            // here.
            m_PlayerInfoID = (uint) wndData.ExData;
            
            base.OnShowWnd(wndData);

            Messenger.Broadcast("EnterOtherPlayerInfo");

            // ReadyShow stays false until OnGetPlayerInfoRes receives the reply.
            ReadyShow = false;
            m_btnReport.SetActive(GameDefine.IsAuditReportOpen);
            m_btnReport1.SetActive(GameDefine.IsAuditReportOpen);
            m_btnReport2.SetActive(GameDefine.IsAuditReportOpen);
            CSingleton<ClientData.ClientDanceRegiment>.Singleton.GetSelfApplyList();
            m_TagManager.SetSelectedIndex(0);
            // The listener is registered before the request is sent, so a reply delivered during
            // the call is still handled.
            Messenger<ClientData.OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
            
            CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(m_PlayerInfoID);

            isSelectClothMax = false;
        }
        
        /// <summary>
        /// Removes its listener first, so only the first reply is handled. Later "GetOtherRoleInfo"
        /// broadcasts, such as the couple panel's request for the partner, do not reset this
        /// window.
        /// </summary>
        private void OnGetPlayerInfoRes(ClientData.OtherPlayerInfo info)
        {
            Messenger<ClientData.OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
            ReadyShow = true;
            Reset(info);
            m_DressedUpCtrl.Init(info.Theme,info.Background);
            m_BeautifyCtrl.Init(info.beautifyDic, false);
            
            // These labels read m_RoleInfo, which Reset has just set to info.
            m_labelMaxCloth.text = m_RoleInfo.BaseInfo.m_nMaxClothMagnificence.ToString();
            m_labelCurCloth.text = m_RoleInfo.BaseInfo.m_nCurClothMagnificence.ToString();
        }

        /// <summary>
        /// Detaches the model from the texture control before destroying it through the player
        /// manager. Then drops the shared info and disposes the couple, crew and dressed-up panels
        /// so their models and effects are released.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            m_CharacterCtrl.TargetPlayer = null;
            if (m_otherCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_otherCharacter.number);
                m_otherCharacter = null;
            }

            m_RoleInfo = null;
            m_coupleCtrl.Dispose();
            m_CrewCtrl.Dispose();
            m_DressedUpCtrl.Dispose();
            
            Messenger<UI_Cell_PhotoNew>.RemoveListener("OnPhotoCellClick", OnPhotoCellClick);
        }

        /// <summary>
        /// Reactivates the window recorded in m_PreUIID, then hides this one and broadcasts the
        /// exit message. For ui_dance_ball_rank, the room selector is restored too if it is still
        /// showing. Any other previous window is left as it is.
        /// </summary>
        private void HideSelf()
        {
            switch ( m_PreUIID )
            {
                case UIFlag.ui_chat:
                    if (UIManager.GetUIWnd(UIFlag.ui_chat) != null)
                    {
                        UIManager.GetUIWnd(UIFlag.ui_chat).SetActiveByRoot(true);
                    }
                    break;
                case UIFlag.ui_idol_member:
                    UIManager.GetUIWnd(UIFlag.ui_idol_member).CachedGameObject.SetActive(true);
                    break;
                case UIFlag.ui_dance_ball_rank:
                    if (UIManager.IsUIShowing(UIFlag.ui_select_room))
                    {
                        UIManager.GetUIWnd(UIFlag.ui_select_room).SetActiveByRoot(true);
                    }
                    UIManager.GetUIWnd(UIFlag.ui_dance_ball_rank).SetActiveByRoot(true);
                    break;
                case UIFlag.ui_personal_info_new:
                    if (UIManager.IsUIShowing(UIFlag.ui_personal_info_new))
                    {
                        UIManager.GetUIWnd(UIFlag.ui_personal_info_new).SetActiveByRoot(true);
                    }
                    break;
            }
            UIManager.HideUIWnd(UIID);
            Messenger.Broadcast("ExitOtherPlayerInfo");
        }
        
        /// <summary>
        /// Toggles the right panel. When closeMenu is false, the panel tweens out, the arrow turns
        /// 180 degrees and the model tween plays in reverse. When it is true, all three are
        /// reversed.
        /// </summary>
        private void OnFoldTopClick(GameObject go)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            
            // cloth takes the old value of closeMenu, so folding hides it and unfolding shows it.
            cloth.SetActive(closeMenu);
            if (closeMenu)
            {
                m_RightTween.PlayReverse();
                m_SpriteFoldTop.cachedTransform.localEulerAngles = Vector3.zero;
                m_CharacterTween.PlayForward();
            }
            else
            {
                m_RightTween.PlayForward();
                m_SpriteFoldTop.cachedTransform.localEulerAngles = new Vector3(0, 0, 180);
                m_CharacterTween.PlayReverse();
            }

            closeMenu = !closeMenu;

            UIMessageMgr.ShowMsgWait(false, "");
        }

        private void ClickFamily(GameObject go)
        {
            UI_FamilyWnd.CreateUI(m_PlayerInfoID,false,m_RoleInfo,PreUIID);
        }

        /// <summary>
        /// Removes default fashion from the current equipment. The preview opens only if something
        /// remains, with ModelID narrowed to byte; otherwise a localized tip is shown.
        /// </summary>
        private void ClickCloths(GameObject go)
        {
            var preEquip = Config_t_default_fashion.Singleton.EliminateDefault(m_RoleInfo.Equip);
            if (preEquip.Count > 0)
            {
                UI_ItemInfoPreviewWnd.Create(new UI_ItemInfoPreviewWnd.ClothsShowParam()
                {
                    isItemInfo = false,
                    modelID = (byte)m_RoleInfo.ModelID,
                    curShowClothsData = preEquip,
                });
            }
            else
            { 
                UIMessageMgr.ShowMessageTips(Localization.Get("当前没有需要详情展示的装备")); 
            }
        }

        private void ClickReport(GameObject go)
        {
            UI_ReportWnd.Create(new ChatParam(m_RoleInfo.RoleID, m_RoleInfo.Name, ReportType.InfoReport, null), UIFlag.ui_chat_player_board);
        }

        /// <summary>
        /// Same report as ClickReport, but with an extraTitle format string that carries one {0}
        /// placeholder.
        /// </summary>
        private void ClickReport1(GameObject go)
        {
            UI_ReportWnd.Create(new ChatParam(m_RoleInfo.RoleID, m_RoleInfo.Name, ReportType.InfoReport, null)
            {
                extraTitle = "[FEFEFE]您正在举报[-][FF0000]{0}[-][FEFEFE]的信息[-]"
            }, UIFlag.ui_chat_player_board);
        }

        /// <summary>
        /// Differs from ClickReport1 only in the extraTitle text.
        /// </summary>
        private void ClickReport2(GameObject go)
        {
            UI_ReportWnd.Create(new ChatParam(m_RoleInfo.RoleID, m_RoleInfo.Name, ReportType.InfoReport, null)
            {
                extraTitle = "[FEFEFE]您正在举报[-][FF0000]{0}[-][FEFEFE]的签名[-]"
            }, UIFlag.ui_chat_player_board);
        }

        private void ClickGoGack(GameObject go)
        {
            HideSelf();
        }

        /// <summary>
        /// Acts only while the current equipment is shown. It builds one item per entry in
        /// m_mapMaxClothType, loads a new model wearing them and recolours the buttons. A repeat
        /// click while the max set is shown does nothing.
        /// </summary>
        private void OnClickMaxCloth(GameObject go)
        {
            if (!isSelectClothMax)
            {
                isSelectClothMax = true;
                var maxCloths = new List<ClientItemData>();
                foreach (var cloth in m_RoleInfo.BaseInfo.m_mapMaxClothType)
                {
                    maxCloths.Add(ClientItemData.CreateItem(cloth.Value));
                }
                ShowCharacter(maxCloths);
                RefreshClothBtnState();
            }
        }
        
        /// <summary>
        /// Reverse of OnClickMaxCloth: reloads the model with m_RoleInfo.Equip, but only while the
        /// max set is shown.
        /// </summary>
        private void OnClickCurCloth(GameObject go)
        {
            if (isSelectClothMax)
            {
                isSelectClothMax = false;
                ShowCharacter(m_RoleInfo.Equip);
                RefreshClothBtnState();
            }
        }

        /// <summary>
        /// The selected button gets the redS sprite and redColor, and the other button gets yelloeS
        /// and yellowColor. For example, with isSelectClothMax true, the max button shows
        /// new/previewSingle in (170,81,1), while the current button shows new/previewWhole in
        /// (73,115,208).
        /// </summary>
        private void RefreshClothBtnState()
        {
            Color32 redColor = new Color32(170, 81, 1, 255);
            Color32 yellowColor = new Color32(73, 115, 208, 255);
            string redS = "new/previewSingle";
            string yelloeS = "new/previewWhole";
            btnPreviewMaxCloth.spriteName = isSelectClothMax ? redS : yelloeS;
            texMaxCloth.color = isSelectClothMax ? redColor : yellowColor;
            m_labelMaxCloth.color = isSelectClothMax ? redColor : yellowColor;
            btnPreviewCurCloth.spriteName = !isSelectClothMax ? redS : yelloeS;
            texCurCloth.color = !isSelectClothMax ? redColor : yellowColor;
            m_labelCurCloth.color = !isSelectClothMax ? redColor : yellowColor;
        }
    }
}
