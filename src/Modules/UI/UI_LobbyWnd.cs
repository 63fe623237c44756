/*
 * Drives the dance-hall lobby window, which shows a paged list of normal rooms or star-sign boss
 * rooms, a character preview and controls for creating, searching, quick-joining and entering
 * rooms. Showing the window subscribes to page-slide events, builds the star-sign buttons, picks
 * the tab from the extend data, then a coroutine loads the background, shows the chosen list and,
 * for an invite, enters the room once a preview character exists. Room lists are requested from
 * the ClientRoom singleton on a 15-second timer and on page, mode, filter or star-sign changes.
 * The reply is filtered and drawn into fixed room slots. Hiding the window leaves the lobby, frees
 * textures and preview characters, and undoes the slide subscriptions.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections;
using System.Collections.Generic;
using Common;
using Dance;
using NewPlayer;
using UnityEngine;
using Utility = JallaRa.Network.Utility;

namespace Modules.UI
{
    using global::JallaRa;
    using global::ClientData;

    public class UI_LobbyWnd : UIWndBase, ILobbyFun, UI_ConstellationStarSignWidget.IHandler
    {
        /// <summary>
        /// Data handed in when the window opens, either through the window data or the static
        /// SetExtendData setter: which tab to open and, for an invite, which room to enter with
        /// which password.
        /// </summary>
        public class LobbyExtendData
        {
            public bool isStarSign;
            public bool isInviteEnter;
            public uint roomID;
            public string roomPwd;
        }
        
        
        /// <summary>
        /// Write-only setter for the shared static extend data; OnShowWnd reads it when the window
        /// data has no ExData, and OnHideWnd clears it.
        /// </summary>
        public static UI_LobbyWnd.LobbyExtendData SetExtendData { set => extendData = value; }
        
        [SerializeField] private UITexture m_TxBG;

        [SerializeField] private GameObject m_DragScrollViewBg;
        [SerializeField] private UIScrollView m_UIScrollView;
        [SerializeField] private UI_RoomItem[] m_RoomItemArray;
        [SerializeField] private UICheckBox emptyRooms;
        [SerializeField] private GameObject modeSelectObj;
        [SerializeField] private TweenAlpha modeTweenAlpha;
        [SerializeField] private TweenScale modeTweenScale;
        [SerializeField] private UISprite arrowSp;
        [SerializeField] private UILabel modeLabel;
        [SerializeField] private GameObject m_CloseBtn;
		
        [SerializeField] private UICheckBox[] checkBoxArray;
        [SerializeField] private GameObject m_CreateRoomBtn;
        [SerializeField] private GameObject m_FindBtn;
        [SerializeField] private GameObject m_QuickJoin;
        [SerializeField] private UIInput m_Input;
        [SerializeField] private UI_RoomPwd m_UIRoomPwd;
        [SerializeField] private GameObject dropPreviewBtn;

        [SerializeField] private UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField] private UI_TagManager tagManager;
        [SerializeField] private GameObject m_BtnObjStarTag;

        [SerializeField] private UI_SearchRoomCtrl searchRoomCtrl;
        [SerializeField] private UISlider slider;
        [SerializeField] private GameObject m_starSignList;
        [SerializeField] private UI_ConstellationStarSignWidget m_starButtomTemplate;
        [SerializeField] private UIScrollView m_scrollStarButtons;
        [SerializeField] private UIGrid m_gridStarButtons;
        [SerializeField] private UIScrollBar m_starSignBar;

        [SerializeField] private GameObject BtnHelp;
        
        /// <summary>
        /// Star-sign button widgets, reused by index across shows; widgets beyond what the current
        /// config needs are hidden, not destroyed.
        /// </summary>
        private List<UI_ConstellationStarSignWidget> m_starSigns =
            new List<UI_ConstellationStarSignWidget>();
        
        /// <summary>
        /// Set to the "all" widget by ResetStarSingButtons when an entry matches the current star
        /// sign, and to a clicked widget by SelectStarSign; a boss ID of 0 on it stands for "all".
        /// </summary>
        private UI_ConstellationStarSignWidget m_selectedStarSign;

        private CreateRoomType curRoomType = CreateRoomType.Normal;

        private ushort perPageMaxCount = 6;
        /// <summary>
        /// Page size: used both to turn the server's total room count into a page count and to cap
        /// how many room slots are filled.
        /// </summary>
        private int perPageCount = 6;
        private TypewriterEffect twEf;
        private eDanceGameMode showGameRoomModeList;
        private bool isShowStarUI;

        /// <summary>
        /// Preview character dressed in boss equipment for the star-sign list; mSelfCharacter is
        /// the player's own character for the normal list. Only one has a role camera at a time.
        /// </summary>
        private UIPlayer mOtherCharacter;
        private UIPlayer mSelfCharacter;
        
        private MainImageAssetItem imageAssetNormalItem;
        private MainImageAssetItem imageAssetBossItem;

        /// <summary>
        /// Static so a caller can set it before the window is shown; it outlives the window
        /// instance until OnHideWnd sets it back to null.
        /// </summary>
        private static UI_LobbyWnd.LobbyExtendData extendData;

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Room-list replies and both enter-room failure kinds arrive through the messenger;
            // RemoveMessage removes the same three listeners.
            Common.Messenger.Messenger<GameMsg_S2C_GetRoomListRes>.AddListener(ClientData.ClientRoom.m_StringResponceQuestLobby, RequestRoomListRes);
            Common.Messenger.Messenger<EEnterRoomRes>.AddListener(ClientRoom.str_CallbackEnterRoomFail, EnterRoomFailHandle);
            Common.Messenger.Messenger<JallaRa.EQuickEnterRoomRes>.AddListener(ClientRoom.str_CallbackQuickEnterRoomFail, QuickEnterRoomFailHandle);
            FuncOpenManager.Singleton.UIRegisterBtn(eFuncOpenKey.Constellation, m_BtnObjStarTag, global::LockUIType.Lobby);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<GameMsg_S2C_GetRoomListRes>.RemoveListener(ClientData.ClientRoom.m_StringResponceQuestLobby, RequestRoomListRes);
            Common.Messenger.Messenger<EEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackEnterRoomFail, EnterRoomFailHandle);
            Common.Messenger.Messenger<JallaRa.EQuickEnterRoomRes>.RemoveListener(ClientRoom.str_CallbackQuickEnterRoomFail, QuickEnterRoomFailHandle);
        }

        public override void ResetUIData()
        {
            
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The slide handlers added here are removed in OnHideWnd; without that removal each
            // show would add another pair and one slide would move several pages.
            SlideInPage.slideDir = eSlideInPage.Vertical;
            SlideInPage.EvSlideUp += SlideBGUp;
            SlideInPage.EvSlideDown += SlideBGDown;

            ResetStarSingButtons();

            // ExData from the window data wins over a value set earlier through SetExtendData, and
            // it also replaces the static value for the invite check in OnShowWndAsync.
            if (wndData != null && wndData.ExData != null)
            {
                UI_LobbyWnd.extendData = (LobbyExtendData)wndData.ExData;
                this.isShowStarUI = UI_LobbyWnd.extendData.isStarSign;
            }

            if (UI_LobbyWnd.extendData != null)
            {
                this.isShowStarUI = UI_LobbyWnd.extendData.isStarSign;
            }
            else
            {
                this.isShowStarUI = false;
            }
            
            // Tab index 1 is the star-sign list and 0 the normal list, matching OnChangeManager.
            if(isShowStarUI)
                tagManager.SetSelectedIndex(1);
            else
                tagManager.SetSelectedIndex(0);

            UICoroutine.uiCoroutine.StartCoroutine(this.OnShowWndAsync());
        }

        IEnumerator OnShowWndAsync()
        {
            // ReadyShow only turns true in the background load callback, so the loop below waits
            // until that texture is in place. OnHideWnd releases the item, so the next show after
            // a hide loads it again.
            ReadyShow = false;
            if (imageAssetNormalItem == null)
            {
                imageAssetNormalItem = new MainImageAssetItem("UI_BG/", "BG_Mall", true);
                imageAssetNormalItem.Load(() =>
                {
                    m_TxBG.mainTexture = imageAssetNormalItem.TexObject;
                    ReadyShow = true;
                });
            }
            
            while (!ReadyShow)
            {
                yield return null;
            }
            
            // Must run before the wait below: ShowRoomListInfo starts the coroutine that sets the
            // preview's TargetPlayer.
            ShowRoomListInfo(isShowStarUI);

            while (m_CharacterCtrl.TargetPlayer == null)
            {
                yield return null;
            }

            // Entering an invited room waits until a preview character is set, so the room is not
            // joined while the preview is still loading.
            if (UI_LobbyWnd.extendData != null && UI_LobbyWnd.extendData.isInviteEnter)
            {
                this.EnterRoom(UI_LobbyWnd.extendData.roomID, UI_LobbyWnd.extendData.roomPwd);
            }
        }
        
        /// <summary>
        /// Tab-change callback registered in InitWndOnAwake; index 1 selects the star-sign list.
        /// </summary>
        void OnChangeManager(int index)
        {
            this.ShowRoomListInfo(index == 1);
        }
        
        /// <summary>
        /// Switches between the two room lists. It resets the mode filter to the first check box
        /// (All), returns to page 0 and sets the refresh timer to 0, so the next Update requests
        /// the list at once. curRoomType is set here before RequestRoomList and SendMsgEnterLobby
        /// read it.
        /// </summary>
        void ShowRoomListInfo(bool isStar)
        {
            // The empty-room filter and the mode selector are visible only in the normal list.
            SetObjState(!isStar);
            this.checkBoxArray[0].value = true;
            this.OnCheckBoxChange(this.checkBoxArray[0]);
            this.currPage = 0;
            this.refreshTimeInterval = 0f;
            this.m_starSignList.SetActive(isStar);
            if (isStar)
            {
                this.curRoomType = CreateRoomType.StarSignRoom;
                ShowBossInfo();
            }
            else
            {
                this.curRoomType = CreateRoomType.Normal;
                UICoroutine.uiCoroutine.StartCoroutine(ShowBlurEffect());
            }
            
            // Background textures are loaded once and kept until OnHideWnd; a later switch reuses
            // the loaded texture instead of loading it again.
            if (isStar)
            {
                if (imageAssetBossItem == null)
                {
                    imageAssetBossItem = new MainImageAssetItem("UI_BG/", "bg_lobby_boss", true);
                    imageAssetBossItem.Load(() =>
                    {
                        m_TxBG.mainTexture = imageAssetBossItem.TexObject;
                    });
                }
                else
                {
                    m_TxBG.mainTexture = imageAssetBossItem.TexObject;
                }
            }
            else
            {
                if (imageAssetNormalItem == null)
                {
                    imageAssetNormalItem = new MainImageAssetItem("UI_BG/", "BG_Mall", true);
                    imageAssetNormalItem.Load(() =>
                    {
                        m_TxBG.mainTexture = imageAssetNormalItem.TexObject;
                    });
                }
                else
                {
                    m_TxBG.mainTexture = imageAssetNormalItem.TexObject;
                }
            }

            this.m_FindBtn.SetActive(!isStar);
            this.dropPreviewBtn.SetActive(isStar);

            // Tells the server which lobby type the player is now in; OnHideWnd sends the matching
            // exit.
            Utility.CSingleton<ClientRoom>.Singleton.SendMsgEnterLobby(this.curRoomType);
        }
        
        /// <summary>
        /// Puts the player's own character into the preview. On first use it hides the preview,
        /// removes any role camera, loads the character in its equipped clothes and leading spirit,
        /// waits for the load callback plus one more frame, and then adds a camera. Later calls
        /// only move the camera back from the boss model.
        /// </summary>
        IEnumerator ShowBlurEffect()
        {
            // A wait indicator is shown for the whole load and hidden at the end.
            UIMessageMgr.ShowMsgWait(true);

            if (mSelfCharacter == null)
            {
                this.m_CharacterCtrl.gameObject.SetActive(false);
                DestroyRoleCam();

                bool isLoad = false;
                Common.AppInterface.GUIModule.ShowUIPlayer(Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, Utility.CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), (result) =>
                {
                    isLoad = true;
                    mSelfCharacter = result;
                }, Utility.CSingleton<ClientSpirit>.Singleton.LeadingSpirit, true, true, true);

                while (!isLoad)
                {
                    yield return null;
                }

                yield return null;
                mSelfCharacter.CreateRoleCamera();
                this.m_CharacterCtrl.TargetPlayer = mSelfCharacter;
                this.m_CharacterCtrl.gameObject.SetActive(true);
            }
            else
            {
                DestroyRoleCam();
                mSelfCharacter.CreateRoleCamera();
                this.m_CharacterCtrl.TargetPlayer = mSelfCharacter;
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Removes the role camera from both preview characters, so the one that gets a new camera
        /// is the only one rendered into the preview.
        /// </summary>
        void DestroyRoleCam()
        {
            if (mSelfCharacter != null)
            {
                mSelfCharacter.DestroyRoleCamera();
            }

            if (mOtherCharacter != null)
            {
                mOtherCharacter.DestroyRoleCamera();
            }
        }
        
        /// <summary>
        /// Works out which star sign's boss to preview and builds its equipment list. The current
        /// star sign from ClientStarSign is the default; a selected widget with a non-zero boss ID
        /// replaces it, so the "all" widget (boss ID 0) falls back to the current one. When no
        /// star-sign data is found, the preview stays unchanged.
        /// </summary>
        void ShowBossInfo()
        {
            uint curSelectStarSignId = Utility.CSingleton<ClientStarSign>.Singleton.CurrStarSignID;
            if (this.m_selectedStarSign != null)
            {
                if (this.m_selectedStarSign.Config.f_BossID != 0)
                {
                    curSelectStarSignId = this.m_selectedStarSign.Config.f_BossID;
                }
            }

            var starData = Utility.CSingleton<ClientStarSign>.Singleton.GetStarSignData(curSelectStarSignId);
            if (starData == null)
            {
                return;
            }
            Item_t_star_sign_boss configBoss = Config_t_star_sign_boss.Singleton.GetConfig(starData.Config.f_BossID);
            
            List<ClientData.ClientItemData> listEquip = new List<ClientData.ClientItemData>();
            // Male characters use the male equipment string, all others the female one.
            string[] strArray = ((byte) Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex ==
                                 (byte) ClientData.Sex_Type.SEX_Male
                ? configBoss.f_BossEquipM
                : configBoss.f_f_BossEquipF).Split('|');
            // The string holds item IDs split by '|', for example "101|102" gives two items; an
            // empty or non-numeric entry makes uint.Parse throw.
            for (int index = 0, count = strArray.Length; index < count; ++index)
            {
                listEquip.Add(ClientData.ClientItemData.CreateItem(uint.Parse(strArray[index])));
            }
            
            UICoroutine.uiCoroutine.StartCoroutine(ShowBossModel(listEquip));
        }
        
        /// <summary>
        /// Shows the boss preview built on the player's model ID with the given equipment and no
        /// spirit. The first call loads the character and waits one extra frame before adding its
        /// camera, like ShowBlurEffect; later calls swap all costumes on the existing character
        /// instead of loading it again.
        /// </summary>
        IEnumerator ShowBossModel(List<ClientData.ClientItemData> listEquip)
        {
            UIMessageMgr.ShowMsgWait(true);

            DestroyRoleCam();
            if (mOtherCharacter == null)
            {
                this.m_CharacterCtrl.gameObject.SetActive(false);
                bool isLoad = false;
                Common.AppInterface.GUIModule.ShowUIPlayer(Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, listEquip, (result) =>
                {
                    isLoad = true;
                    mOtherCharacter = result;
                }, null, false, true, true);

                while (!isLoad)
                {
                    yield return null;
                }

                yield return null;
                mOtherCharacter.CreateRoleCamera();
                this.m_CharacterCtrl.TargetPlayer = mOtherCharacter;
                this.m_CharacterCtrl.gameObject.SetActive(true);
            }
            else
            {
                mOtherCharacter.ChangeAllCostumes(listEquip, true);
                mOtherCharacter.CreateRoleCamera();
                this.m_CharacterCtrl.TargetPlayer = mOtherCharacter;
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Undoes what showing built: leaves the lobby on the server, destroys both background
        /// assets and both preview characters, and clears the preview target so nothing keeps a
        /// destroyed player.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Utility.CSingleton<ClientRoom>.Singleton.SendMsgExitLobby();

            if (imageAssetBossItem != null)
            {
                imageAssetBossItem.Destroy();
                imageAssetBossItem = null;
            }

            if (imageAssetNormalItem != null)
            {
                imageAssetNormalItem.Destroy();
                imageAssetNormalItem = null;
            }

            m_TxBG.mainTexture = null;

            if (mSelfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mSelfCharacter.number);
                mSelfCharacter = null;
            }

            if (mOtherCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mOtherCharacter.number);
                mOtherCharacter = null;
            }

            this.m_CharacterCtrl.TargetPlayer = null;

            // Room slots are hidden so the next show does not briefly draw the old page.
            if (m_RoomItemArray != null)
            {
                for (int index = 0; index < m_RoomItemArray.Length; index++)
                {
                    UI_RoomItem item = m_RoomItemArray[index];
                    if (null != item)
                    {
                        item.HideItem();
                    }
                }
            }

            SlideInPage.slideDir = eSlideInPage.None;
            SlideInPage.EvSlideUp -= SlideBGUp;
            SlideInPage.EvSlideDown -= SlideBGDown;

            // Clearing the static data makes a later show without ExData open the normal tab with
            // no invite.
            extendData = null;
        }
        
        private void SetObjState(bool state)
        {
            this.emptyRooms.transform.parent.gameObject.SetActive(state);
            this.modeSelectObj.SetActive(state);
        }

        /// <summary>
        /// Wires buttons once when the window wakes. The first check box is applied right away so
        /// the mode label and showGameRoomModeList have a value before any list request; this
        /// expects at least one check box.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_UIRoomPwd.m_LobbyWnd = this;
            searchRoomCtrl.lobbyWnd = this;

            UIEventListener.Get(m_CloseBtn).onClick = this.ClickGoBack;
            UIEventListener.Get(m_CreateRoomBtn).onClick = this.ClickCreateRoom;
            UIEventListener.Get(m_FindBtn).onClick = this.OnClickFindBtn;
            UIEventListener.Get(modeSelectObj).onClick = this.OnClickSelectMode;
            UIEventListener.Get(dropPreviewBtn).onClick = this.OnClickDropPreviewBtn;
            UIEventListener.Get(m_CharacterCtrl.gameObject).onClick = this.OnClickBoss;
            UIEventListener.Get(m_QuickJoin).onClick = this.OnClickQuickJoin;
            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;
            tagManager.onChooseHandle += OnChangeManager;
            

            if (this.checkBoxArray != null)
            {
                for (int index = 0; index < checkBoxArray.Length; index++)
                {
                    // Each check box reports through OnCheckBoxChange, which tells them apart by
                    // mIndex.
                    this.checkBoxArray[index].onChange = this.OnCheckBoxChange;
                }
                this.OnCheckBoxChange(this.checkBoxArray[0]);
            }

            emptyRooms.onChange = OnFindEmptyRoom;
        }
        
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_select_room;
        }
        
        /// <summary>
        /// Slide up moves one page forward, held at the last page; with 3 pages, page 2 stays at 2,
        /// and with 0 pages the page is 0.
        /// </summary>
        void SlideBGUp()
        {
            ++currPage;
            if (currPage >= totalPage)
            {
                currPage = Math.Max(totalPage - 1, 0);
            }

            RequestRoomList();
        }

        /// <summary>
        /// Slide down moves one page back and never below page 0.
        /// </summary>
        void SlideBGDown()
        {
            --currPage;
            if (currPage <= 0)
            {
                currPage = 0;
            }

            RequestRoomList();
        }

        /// <summary>
        /// Back button. In the star-sign list it returns to the growth guide, task or constellation
        /// window that opened the lobby (the constellation window together with the world UI) and
        /// otherwise closes. In the normal list the task window or any other recorded previous
        /// window is reopened; with none recorded the window closes.
        /// </summary>
        private void ClickGoBack(GameObject go)
        {
            if (isShowStarUI)
            {
                if (PreUIID == UIFlag.ui_guide_growth)
                {
                    UIManager.ShowUISync(PreUIID, UIFlag.none, null, UIID);
                }
                else if(PreUIID == UIFlag.ui_task)
                {
                    UIManager.ShowUISync(UIFlag.ui_task, UIFlag.none, null, UIID);
                }
                else if (PreUIID == UIFlag.ui_constellation)
                {
                    UIManager.ShowUISync(UIFlag.ui_constellation, UIFlag.ui_world, null, UIID);
                }else
                { 
                    Close();
                }
                return;
            }

            if (PreUIID == UIFlag.ui_task)
            {
                UIManager.ShowUISync(UIFlag.ui_task, UIFlag.none, null, UIID);
            }
            else if (PreUIID != UIFlag.none)
            {
                UIManager.ShowUISync(PreUIID, UIFlag.none, null, UIID);
            }
            else if (PreUIID == UIFlag.ui_seven_days_of_battle)
            {
                UIManager.ShowUISync(UIFlag.ui_seven_days_of_battle, UIFlag.none, null, UIID);
            }
            else if (PreUIID == UIFlag.ui_star_light)
            {
                UIManager.ShowUISync(UIFlag.ui_star_light, UIFlag.none, null, UIID);
            }
            else
            { 
                Close();
            }
        }

        /// <summary>
        /// Opens the create-room window on top of the lobby and passes the current list type so the
        /// new room is of the same kind.
        /// </summary>
        private void ClickCreateRoom(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_create_room, UIFlag.none, false, new UI_CreateRoomWnd.Payload
            {
                createRoomType = curRoomType
            });
        }

        /// <summary>
        /// Called from a room slot's background; it opens the same create-room window as the create
        /// button.
        /// </summary>
        public void OnClickRoomItemBGHandle()
        {
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_create_room, UIFlag.none, false, new UI_CreateRoomWnd.Payload
            {
                createRoomType = curRoomType
            });
        }
        
        public void OnClickFindBtn(GameObject go)
        {
            searchRoomCtrl.Show();
        }
        
        /// <summary>
        /// The password panel is told the room ID before the request is sent, so if the server
        /// answers that a password is needed, the panel already knows which room to retry. The
        /// default empty password is sent as it is.
        /// </summary>
        public void EnterRoom(uint roomId, string pwd = "")
        {
            UIMessageMgr.ShowMsgWait(true);

            this.m_UIRoomPwd.Prepare(roomId);
            Utility.CSingleton<ClientRoom>.Singleton.SendMsgEnterRoom(roomId, pwd);
        }

        /// <summary>
        /// Failure reply to EnterRoom. It hides the wait indicator, then opens the password panel
        /// for a password-protected room, or shows a tip whose text is looked up with the result's
        /// enum name as the localization key.
        /// </summary>
        private void EnterRoomFailHandle(EEnterRoomRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res == EEnterRoomRes.EEnterRoomRes_RequirePassword)
            {
                m_UIRoomPwd.gameObject.SetActive(true);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.ToString()));
            }
        }

        /// <summary>
        /// Failure reply to quick join. When no empty room exists, the create-room window is opened
        /// for the current list type instead; other results show an OK box with the localized enum
        /// name.
        /// </summary>
        private void QuickEnterRoomFailHandle(EQuickEnterRoomRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res == EQuickEnterRoomRes.EQuickEnterRoomRes_NoEmptyRoom)
            {
                UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_create_room, UIFlag.none, false, new UI_CreateRoomWnd.Payload
                {
                    createRoomType = curRoomType
                });
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()));
            }
        }
        
        private int currPage = 0;
        private int totalPage = 0;
        /// <summary>
        /// Seconds left until the next automatic list request; setting it to 0 makes the next frame
        /// request at once, because Update checks for a value below zero after subtracting the
        /// frame time.
        /// </summary>
        private float refreshTimeInterval = 0;

        /// <summary>
        /// Requests the room list every 15 seconds while the window is active, in addition to the
        /// requests made on user actions.
        /// </summary>
        private void Update()
        {
            refreshTimeInterval -= Time.deltaTime;
            if (refreshTimeInterval < 0)
            {
                refreshTimeInterval = 15f;
                RequestRoomList();
            }
        }

        /// <summary>
        /// Clamps the page, then asks the server for that page. The second argument is the selected
        /// boss ID in the star-sign list (0 when the "all" entry or nothing is selected) and the
        /// game-mode filter in the normal list.
        /// </summary>
        public void RequestRoomList()
        {
            if (currPage < 0)
            {
                currPage = 0;
            }

            // This clamps to the last page, or to page 0 when there are no pages.
            if (currPage >= totalPage)
            {
                currPage = Math.Max(totalPage - 1, 0);
            }
            
            if (curRoomType == CreateRoomType.StarSignRoom)
            {
                uint selectBossId = 0;
                if (m_selectedStarSign != null)
                {
                    selectBossId = m_selectedStarSign.Config.f_BossID;
                }
                Utility.CSingleton<ClientRoom>.Singleton.SendMsgGetRoomList(true, (int)selectBossId, (ushort)currPage);
            }
            else
            {
                Utility.CSingleton<ClientRoom>.Singleton.SendMsgGetRoomList(true, (int)showGameRoomModeList, (ushort)currPage);
            }
        }

        private bool isFindEmptyRoom = false;
        
        /// <summary>
        /// Handles a room-list reply. The page number comes from the reply, while the rooms
        /// themselves are read from the list kept in the ClientRoom singleton. Every slot is
        /// cleared, the rooms are filtered and at most perPageCount of them are drawn in order.
        /// </summary>
        private void RequestRoomListRes(GameMsg_S2C_GetRoomListRes msg)
        {
            if (m_RoomItemArray != null)
            {
                currPage = msg.m_nCurPage;
                // For example 13 rooms at 6 per page gives ceil(2.17) = 3 pages; 0 rooms gives 0
                // pages.
                totalPage = (int) Math.Ceiling(1.0f * msg.m_nTotalCount / perPageCount);
                if (totalPage < 0)
                {
                    totalPage = 0;
                }

                if (totalPage == 0)
                {
                    slider.value = 0;
                }
                else
                {
                    // The slider shows the position in the pages: page index 1 of 3 gives (1 + 1)
                    // / 3 = 0.67, and the last page gives 1.
                    slider.value = (1.0f * (currPage + 1))/totalPage;
                }

                for (int index = 0; index < m_RoomItemArray.Length; index++)
                {
                    if (null != m_RoomItemArray[index])
                    {
                        m_RoomItemArray[index].SetItemState(false);
                    }
                }

                List<RoomBriefInfo> roomInfoList = Utility.CSingleton<ClientRoom>.Singleton.m_RoomBriefInfoList;
                List<RoomBriefInfo> sortInfoList = new List<RoomBriefInfo>();

                const byte sex = (byte) ClientData.Sex_Type.SEX_Female;
                
                for (int index = 0, count = roomInfoList.Count; index < count; index++)
                {
                    // The empty-room filter is applied on the client and only in the normal list:
                    // started rooms are dropped, and so are full rooms with no female player. A
                    // full 6-of-6 room with one female player stays in the list.
                    if (isFindEmptyRoom && curRoomType == CreateRoomType.Normal)
                    {
                        if (roomInfoList[index].m_bStart)
                        {
                            continue;
                        }

                        bool hasFemale = false;
                        for (int j = 0, n = roomInfoList[index].m_listPlayerSex.Count; j < n; j++)
                        {
                            if (roomInfoList[index].m_listPlayerSex[j] == sex)
                            {
                                hasFemale = true;
                                break;
                            }
                        }
                        
                        if(!hasFemale && (roomInfoList[index].m_nCurCount == roomInfoList[index].m_nCapacity))
                            continue;
                    }

                    sortInfoList.Add(roomInfoList[index]);
                }

                // Rooms beyond the page size are not drawn; slots left over stay hidden from the
                // clearing loop above.
                int count0 = Mathf.Min(sortInfoList.Count, perPageCount);
                for (int index = 0; index < count0; index++)
                {
                    m_RoomItemArray[index].InitRoom(sortInfoList[index],this, curRoomType);
                }
            }
            m_UIScrollView.ResetPosition();
        }
        
        private bool isShowingModePanel = false;
        
        /// <summary>
        /// Toggles the mode panel: plays both tweens forward to open it or in reverse to close it,
        /// then flips the flag that FinishTweenAnim and OnCheckBoxChange read.
        /// </summary>
        private void OnClickSelectMode(GameObject go)
        {
            if (!isShowingModePanel)
            {
                this.modeTweenAlpha.PlayForward();
                this.modeTweenScale.PlayForward();
            }
            else
            {
                this.modeTweenAlpha.PlayReverse();
                this.modeTweenScale.PlayReverse();
            }

            isShowingModePanel = !isShowingModePanel;
        }

        /// <summary>
        /// Flips the arrow vertically (y scale -1) while the mode panel is open and restores it
        /// when closed.
        /// </summary>
        public void FinishTweenAnim()
        {
            if (this.isShowingModePanel)
                this.arrowSp.transform.localScale = new Vector3(1, -1, 1);
            else
                this.arrowSp.transform.localScale = new Vector3(1, 1, 1);
        }
        
        /// <summary>
        /// Maps the check box index to a game-mode filter: 0 All, 1 Bubble, 2 Audition, 3 Dynamic,
        /// 4 Track, 5 BurstAu. Any other index keeps the previous filter. The label is updated, the
        /// page reset and the timer set to 0 so the new filter is requested on the next frame.
        /// </summary>
        private void OnCheckBoxChange(UICheckBox checkBox)
        {
            switch (checkBox.mIndex)
            {
                case 0:
                    this.showGameRoomModeList = Dance.eDanceGameMode.All;
                    break;
                case 1:
                    this.showGameRoomModeList = Dance.eDanceGameMode.Bubble;
                    break;
                case 2:
                    this.showGameRoomModeList = Dance.eDanceGameMode.Audition;
                    break;
                case 3:
                    this.showGameRoomModeList = Dance.eDanceGameMode.Dynamic;
                    break;
                case 4:
                    this.showGameRoomModeList = Dance.eDanceGameMode.Track;
                    break;
                case 5:
                    this.showGameRoomModeList = Dance.eDanceGameMode.BurstAu;
                    break;
            }
            modeLabel.text = Utility.CSingleton<ClientRoom>.Singleton.GetModeNameByMode(showGameRoomModeList);
            currPage = 0;
            refreshTimeInterval = 0;

            // Picking a mode also closes the mode panel if it was open.
            if (isShowingModePanel)
            {
                isShowingModePanel = !isShowingModePanel;
                
                this.modeTweenAlpha.PlayReverse();
                this.modeTweenScale.PlayReverse();
            }
        }

        /// <summary>
        /// Stores the filter and requests at once instead of waiting for the timer;
        /// RequestRoomListRes applies it to the next reply.
        /// </summary>
        private void OnFindEmptyRoom(UICheckBox checkBox)
        {
            this.isFindEmptyRoom = checkBox.value;
            RequestRoomList();
        }

        /// <summary>
        /// Opens a reward preview for the boss of the selected star sign, falling back to the
        /// current star sign when nothing or the "all" entry is selected. Only the first ID in the
        /// sex-specific '|'-split drop string is used; its item list is parsed and shown.
        /// </summary>
        private void OnClickDropPreviewBtn(GameObject go)
        {
            uint selectStarSignID = (uint)(this.m_selectedStarSign != null ? this.m_selectedStarSign.Config.f_BossID : 0);
            if (selectStarSignID == 0)
            {
                selectStarSignID = Utility.CSingleton<ClientStarSign>.Singleton.CurrStarSignID;
            }
            
            var starData = Utility.CSingleton<ClientStarSign>.Singleton.GetStarSignData(selectStarSignID);
            if (starData == null)
            {
                return;
            }
            var sex = Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
            var starSignBossConfg = Config_t_star_sign_boss.Singleton.GetConfig(starData.Config.f_BossID);
            var sexStr = sex == ClientData.Sex_Type.SEX_Male ? starSignBossConfg.f_Fight_Boss_DropID_M : starSignBossConfg.f_Fight_Boss_DropID_F;

            var dropID = uint.Parse(sexStr.Split('|')[0]);

            var dropConfg = Config_t_drop.Singleton.GetConfig(dropID);

            var showItems = GameHelper.ParseItemList(dropConfg.f_ItemId)
                .ToArray();
            UI_ItemRewardPreviewWnd.Create(showItems);
        }
        
        /// <summary>
        /// Clicking the preview character opens the boss info window only in the star-sign list,
        /// passing the selected boss ID or 0 when nothing is selected.
        /// </summary>
        private void OnClickBoss(GameObject go)
        {
            if (curRoomType == CreateRoomType.StarSignRoom)
            {
                UIManager.ShowUISync(UIFlag.ui_constellation, UIFlag.ui_constellation_boss_info, UIFlag.none, false, (uint)(this.m_selectedStarSign != null? this.m_selectedStarSign.Config.f_BossID : 0));
            }
        }

        /// <summary>
        /// The wait indicator stays on until a quick-join failure reply hides it.
        /// </summary>
        private void OnClickQuickJoin(GameObject go)
        {
            UIMessageMgr.ShowMsgWait(true);
            Utility.CSingleton<ClientRoom>.Singleton.SendMsgQuickEnterRoom();
        }

        private void OnClickCommonListBtn(GameObject go)
        {
            this.ShowRoomListInfo(false);
        }

        private void OnClickStarListBtn(GameObject go)
        {
            this.ShowRoomListInfo(true);
        }

        private void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, exData: HelpType.DanceHall);
        }

        /// <summary>
        /// Entering from an invite. When the invited room's type differs from the list shown, the
        /// list and tab are switched first, which also sends the enter-lobby message for that type;
        /// then the room is entered with the invite's password.
        /// </summary>
        public void InviteEnterRoom(RoomInviterInfo info)
        {
            if ((byte)this.curRoomType != info.m_nRoomType)
            {
                this.ShowRoomListInfo(info.m_nRoomType == (byte) CreateRoomType.StarSignRoom);
                if (info.m_nRoomType == (byte) CreateRoomType.StarSignRoom)
                {
                    tagManager.SetSelectedIndex(1);
                }
                else
                {
                    tagManager.SetSelectedIndex(0);
                }
            }
            this.EnterRoom(info.m_nRoomId, info.m_sRoomPwd);
        }

        /// <summary>
        /// Rebuilds the star-sign button list from the star-sign config. Widgets are reused by
        /// position and new ones are made from the template when there are too few. Each config
        /// entry gets a widget; right after the entry whose boss matches the current star sign, an
        /// extra "all" widget is added and selected. When no entry matches, no "all" widget is
        /// added and the selection is left as it was.
        /// </summary>
        private void ResetStarSingButtons()
        {
            Dictionary<uint, Item_t_star_sign>.Enumerator enumerator = Config_t_star_sign.Singleton.configDic.GetEnumerator();
            int widgetIndex = 0;
            int selectedPos = 0;
            while (enumerator.MoveNext())
            {
                KeyValuePair<uint, Item_t_star_sign> current = enumerator.Current;
                UI_ConstellationStarSignWidget uiConstellationStarSignWidget = null;
                if (widgetIndex < m_starSigns.Count)
                {
                    uiConstellationStarSignWidget = m_starSigns[widgetIndex];
                }
                else
                {
                    uiConstellationStarSignWidget =
                        m_starButtomTemplate.Instantiate<UI_ConstellationStarSignWidget>(m_gridStarButtons
                            .transform);
                    m_starSigns.Add(uiConstellationStarSignWidget);
                }

                uiConstellationStarSignWidget.Reset(m_scrollStarButtons, current.Value, this, true);
                uiConstellationStarSignWidget.Show = true;
                ++widgetIndex;


                // Right after the entry whose boss matches the current star sign, an extra "all"
                // entry with boss ID 0 is inserted and selected. Its list position is kept in selectedPos
                // for the scroll bar below.
                if (current.Value.f_BossID == Utility.CSingleton<ClientStarSign>.Singleton.CurrStarSignID)
                {
                    UI_ConstellationStarSignWidget allWidget =
                        m_starButtomTemplate.Instantiate<UI_ConstellationStarSignWidget>(m_gridStarButtons.transform);
                    m_starSigns.Add(allWidget);

                    Item_t_star_sign item = new Item_t_star_sign();
                    item.f_BossID = 0;
                    item.f_ResourceName = "all";

                    allWidget.Reset(m_scrollStarButtons, item, this, true);
                    allWidget.Show = true;
                    ++widgetIndex;

                    allWidget.SetSelectedState(true);
                    m_selectedStarSign = allWidget;
                    // selectedPos is the 1-based position of the "all" widget, because widgetIndex
                    // was already increased for it.
                    selectedPos = widgetIndex;
                }
            }

            int widgetCount = m_starSigns.Count;
            // Widgets from the config count plus 4 onward are hidden; those below stay as they
            // are.
            int keepCount = Config_t_star_sign.Singleton.configDic.Count + 4;
            for (int i = keepCount; i < widgetCount; i++)
            {
                m_starSigns[i].Show = false;
            }

            // The bar is only moved when the selected entry sits beyond the second slot. For
            // example, with selectedPos = 5 and 15 widgets, the value is (5 - 2) * (1 / 12) = 0.25.
            if (selectedPos > 2)
            {
                widgetCount -= 3;
                m_starSignBar.value = (selectedPos - 2) * (1f / widgetCount);
            }

            // The grid is repositioned after shows and hides change, so the visible buttons are
            // laid out without gaps.
            m_gridStarButtons.Reposition();
        }

        /// <summary>
        /// Callback from a star-sign widget when it is clicked.
        /// </summary>
        public void OnSelect(UI_ConstellationStarSignWidget self, Item_t_star_sign config)
        {
            SelectStarSign(self);
        }

        /// <summary>
        /// Selecting the widget that is already selected does nothing. Otherwise only the new
        /// widget is marked selected, the list returns to page 0 and is requested for the new boss,
        /// and the boss preview is rebuilt.
        /// </summary>
        private void SelectStarSign(UI_ConstellationStarSignWidget widget)
        {
            if (m_selectedStarSign == widget)
            {
                return;
            }

            m_selectedStarSign = widget;
            for (int i = 0; i < m_starSigns.Count; ++i)
            {
                UI_ConstellationStarSignWidget itemWidget = m_starSigns[i];
                itemWidget.SetSelectedState(widget == itemWidget);
            }

            this.currPage = 0;
            RequestRoomList();

            ShowBossInfo();
        }
    }

}
