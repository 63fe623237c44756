/*
 * Runs the yacht party room window: the room number and type art, the host or couple header, a
 * scrolling list of room players, and the party buttons. Which buttons show depends on whether the
 * local player owns the party and on the party and game state held by ClientParty. RegisterMessage
 * subscribes to Messenger events and RemoveMessage drops the same set; through them come player
 * entry and exit, replies with other players' info, party game start, score and end, quit results
 * and action invitations. OnShowWnd asks for the host info without waiting; the replies fill the
 * header and open the bullet-screen window once. Action invitations wait in a queue and are shown
 * one at a time, each with a countdown in Update that declines it when time runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Common;
using Common.Messenger;
using Modules.UI;
namespace Modules.UI
{
    
    /// <summary>
    /// Party room window registered as ui_yacht_partyroom; it lays itself out when shown and then
    /// changes only in response to clicks and Messenger events.
    /// </summary>
    public   class UI_YachtPartyRoomWnd : UIWndBase
    {
        /// <summary>
        /// One controller per cell that the wrap content prepares from the prefab, filled once and
        /// indexed by wrapIndex; its count is the number of prepared cells, not the number of
        /// players.
        /// </summary>
        List<UI_Cell_RoomPlayerInfo> m_ListCell = new List<UI_Cell_RoomPlayerInfo>();
        /// <summary>
        /// Holds a reference to the current room's AllPlayer list, set in RefreshPlayerPanel; the
        /// list object itself is not copied.
        /// </summary>
        List<RoomPlayerData> listPlayer = new List<RoomPlayerData>();
        /// <summary>
        /// The panel tween's configured start position, saved in OnShowWnd so that each close can
        /// rebuild the start x from it plus the safe-area offset.
        /// </summary>
        Vector3 originTpPlayerPanelFrom = Vector3.zero;
        private int BeginPartyPlayerCount = 3;//至少开始派对的人数

        [SerializeField]  UILabel m_RoomNum;                     //房间号
        [SerializeField]  UISprite m_RoomTypeSprite;             //房间类型图片
        [SerializeField]  UILabel m_RewardGoldLabel;             //游戏中奖励显示
        [SerializeField]  UILabel m_RewardGemLabel;              //游戏中奖励显示
        [SerializeField]  UITexture m_M_Head_1;                  //男单方头像
        [SerializeField]  UITexture m_M_Head_2;                  //双方头像
        [SerializeField]  UITexture m_B_Head;                    //单方头像
        [SerializeField]  UISprite m_M_Sex_1;                    //男单方头像性别
        [SerializeField]  UISprite m_M_Sex_2;                    //双方头像性别
        [SerializeField]  UISprite m_B_Sex;                      //单方头像性别
        [SerializeField]  UILabel m_M_Name_1;                    //单方名称
        [SerializeField]  UILabel m_M_Name_2;                    //单方名称
        [SerializeField]  UILabel m_B_Name;                      //单方名称
        [SerializeField]  GameObject m_QuitRoom;                 //退出房间
        [SerializeField]  GameObject m_MerryMode;                //婚礼模式
        [SerializeField]  GameObject m_BirthMode;                //生日派对模式
        [SerializeField]  GameObject m_RewardBtn;                //打赏按钮
        [SerializeField]  GameObject m_InviteBtn;                //邀请按钮
        [SerializeField]  GameObject m_GiftBtn;                  //赠送按钮
        [SerializeField]  GameObject m_LoveMoreBtn;              //献爱心按钮
        [SerializeField]  GameObject m_SendWishBtn;              //发送祝福按钮
        [SerializeField]  GameObject m_StartPartyBtn;            //开始派对按钮
        [SerializeField]  GameObject m_FunctionSelectObj;        //派对功能选择器
        [SerializeField]  UIGrid m_BtnGrid;                      //按钮排列
        [SerializeField]  GameObject m_StandUpBtn;               //起立功能
        [SerializeField]  GameObject m_ExtendRewardShow;         //额外奖励信息
        [SerializeField]  UISprite m_SourceRewardSprite;
        [SerializeField]  UIWrapContentHelper   m_CellContent;           //玩家展示信息
        [SerializeField]  GameObject     cellPlayerPrefab;          //玩家展示cell
        [SerializeField]  TweenPosition  tp_PlayerPanel;            //玩家界面
        [SerializeField]  UISprite       btnOpenPlayerPanelSpr;     //打开或关闭玩家界面的按钮
        [SerializeField]  GameObject     playerPanelCollider;       //玩家界面的碰撞器
        [SerializeField]  PartyGameEndWnd gameEndWnd;
        /// <summary>
        /// Player count cached by RefreshPlayerPanel; OnInitializeItem hides any cell whose data
        /// index is at or past it.
        /// </summary>
        int playerCount;
        
        /// <summary>
        /// Filled from OnGetPlayerInfo replies. In a wedding room the owner goes to player1 and the
        /// partner to player2; the bullet screen waits until the slots it needs are set.
        /// </summary>
        ClientData.OtherPlayerInfo player1;
        ClientData.OtherPlayerInfo player2;
        /// <summary>
        /// Start-party button effect, loaded lazily in RefreshPartyBtn and released together with
        /// its instance in OnHideWnd.
        /// </summary>
        private EffectAssetItem startPartyAsset;
        GameObject startPartyEffectObj;
        /// <summary>
        /// Guard for ShowButtleScreenUI. The code here only ever sets it to true, so the bullet
        /// screen opens at most once for this window object.
        /// </summary>
        bool isShowBubbleScreen = false;    //是否显示弹幕UI
        /// <summary>
        /// Open state of the player panel; the toggle button and the collider both flip it.
        /// </summary>
        bool isOpenPanel;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_yacht_partyroom;
        }
        /// <summary>
        /// Fill tween that shows the send-wish cooldown; each accepted click sets its duration to
        /// sendWishCD and replays it.
        /// </summary>
        [SerializeField] TweenSpritFill tfSendCD;      //发送祝福CD
        /// <summary>
        /// Wires every click handler once. Send wish appears only in a game, start party only for
        /// the owner through RefreshPartyBtn, and stand-up only while seated, so all three start
        /// hidden. The prefab template is hidden so that only its prepared copies show. SafeArea
        /// pads the edge anchors; the top-right currency anchor passes one child path as an
        /// exception.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_QuitRoom).onClick = OnClickQuitRoomBtn;
            UIEventListener.Get(m_RewardBtn).onClick = OnRewardClick;
            UIEventListener.Get(m_InviteBtn).onClick = OnInviteClick;
            UIEventListener.Get(m_GiftBtn).onClick = OnGiftClick;
            UIEventListener.Get(m_LoveMoreBtn).onClick = OnLoverMoreClick;
            UIEventListener.Get(m_SendWishBtn).onClick = OnSendWishClick;
            UIEventListener.Get(m_StartPartyBtn).onClick = OnStartPartyClick;
            UIEventListener.Get(m_StandUpBtn).onClick = OnStandUpClick;
            UIEventListener.Get(m_FunctionSelectObj).onClick = OnClickFunctionBtn;
            // The toggle button and the full-screen collider behind the open panel call the same
            // handler, so a tap outside the panel closes it. The collider is active only while the
            // panel is open.
            UIEventListener.Get(btnOpenPlayerPanelSpr.cachedGameObject).onClick = OnClickBtnOpenPlayerPanel;
            UIEventListener.Get(playerPanelCollider).onClick = OnClickBtnOpenPlayerPanel;
            // The wrap content calls OnInitializeItem whenever a cell must be filled for a data
            // index.
            m_CellContent.onInitItem = OnInitializeItem;
            m_SendWishBtn.SetActive(false);
            m_StartPartyBtn.SetActive(false);
            m_StandUpBtn.SetActive(false);
            cellPlayerPrefab.SetActive(false);
            gameTimeRoot.SetActive(false);
            SafeArea.AddComponent(transform.Find("Panel_4/Anchor_CL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_4/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_4/Anchor_RD"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_3/Anchor_TR"), ESafeArea.Right, new List<string> { { "CurrencyRoot/Sprite_TopCurrencyBG" } });
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_3/Anchor_TL"), ESafeArea.Left);
        }
        /// <summary>
        /// Every AddListener here has a matching RemoveListener in RemoveMessage with the same key,
        /// type arguments and handler; keep the two lists paired when editing, or a handler stays
        /// subscribed after the window is gone.
        /// </summary>
        public override void RegisterMessage() 
        {
            base.RegisterMessage();
            Messenger.AddListener(ClientRoom.QuitRoomFun, OnQuitRoom);
            Messenger<Item_t_animation_card, uint>.AddListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<RoomPlayerData>.AddListener(ClientRoom.str_NotifyEnterPlayer, OnRoomEnterPlayer);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);
            Messenger<GameMsg_S2C_QuitRoomSuc>.AddListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<EQuitRoomRes>.AddListener(ClientRoom.str_CallbackQuitRoomFail, QuitRoomFailed);
            Messenger<uint>.AddListener("RefreshOtherPlayerTopUI",OnRefreshPlayerInfo);
            Messenger<bool,Transform>.AddListener("ChangeSkyWheelView",OnChangeSkyWheelView);
            Messenger<bool>.AddListener("ChangeFollowTargetBone", OnChangeFollowTarget);
            Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfo);
            Messenger.AddListener(ClientParty.str_NotifyPartyGameStart, OnPartyGameStart);
            Messenger<ClientPartyGame>.AddListener(ClientParty.str_NotifyPartyGameEnd, OnPartyGameEnd);
            Messenger.AddListener(ClientParty.str_NotifyPartyGameScore, OnRefreshPartyGameScore);
            Messenger.AddListener(ClientParty.str_OnRefreshPartyGameReward, RefreshPartyGameReward);
            Messenger<bool>.AddListener("OnChangeUIDisplayState", SetactiveObj);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener(ClientRoom.QuitRoomFun, OnQuitRoom);
            Messenger<Item_t_animation_card, uint>.RemoveListener("Action_ReveciveDoAcion", ReveciveDoAcion);
            Messenger<RoomPlayerData>.RemoveListener(ClientRoom.str_NotifyEnterPlayer, OnRoomEnterPlayer);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc, OnRoomQuitPlayer);
            Messenger<GameMsg_S2C_QuitRoomSuc>.RemoveListener(ClientRoom.str_NotifyQuitRoomSucHandle, QuitRoomSuc);
            Messenger<EQuitRoomRes>.RemoveListener(ClientRoom.str_CallbackQuitRoomFail, QuitRoomFailed);
            Messenger<uint>.RemoveListener("RefreshOtherPlayerTopUI",OnRefreshPlayerInfo);
            Messenger<bool, Transform>.RemoveListener("ChangeSkyWheelView",OnChangeSkyWheelView);
            Messenger<bool>.RemoveListener("ChangeFollowTargetBone", OnChangeFollowTarget);
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfo);
            Messenger.RemoveListener(ClientParty.str_NotifyPartyGameStart, OnPartyGameStart);
            Messenger<ClientPartyGame>.RemoveListener(ClientParty.str_NotifyPartyGameEnd, OnPartyGameEnd);
            Messenger.RemoveListener(ClientParty.str_NotifyPartyGameScore, OnRefreshPartyGameScore);
            Messenger.RemoveListener(ClientParty.str_OnRefreshPartyGameReward, RefreshPartyGameReward);
            Messenger<bool>.RemoveListener("OnChangeUIDisplayState", SetactiveObj);
        }

	    /// <summary>
	    /// Shows or hides the top-left anchor group when the global UI display state changes.
	    /// </summary>
	    private void SetactiveObj(bool isShow)
        {
            transform.Find("Panel_4/Anchor_TL").gameObject.SetActive(isShow);
        }
        /// <summary>
        /// Passes the root visibility on to the companion windows (chat control, world up button,
        /// joystick, room common, bullet screen) and to the billboard root, but only once ReadyShow
        /// is true. Windows that do not exist are skipped.
        /// </summary>
        public override void SetActiveByRoot(bool state)
        {
            base.SetActiveByRoot(state);
            if (ReadyShow)
            {
                UIWndBase uiChat = UIManager.GetUIWnd(UIFlag.ui_world_chat_ctrl);
                if (uiChat != null)
                    uiChat.SetActiveByRoot(state);

                uiChat = UIManager.GetUIWnd(UIFlag.ui_world_up_button);
                if (uiChat != null)
                    uiChat.SetActiveByRoot(state);

                uiChat = UIManager.GetUIWnd(UIFlag.ui_joy_stick);
                if (uiChat != null)
                    uiChat.SetActiveByRoot(state);

                uiChat = UIManager.GetUIWnd(UIFlag.ui_room_common);
                if (uiChat != null)
                    uiChat.SetActiveByRoot(state);

                uiChat = UIManager.GetUIWnd(UIFlag.ui_yacht_partybuttlescreen);
                if ( uiChat != null )
                    uiChat.SetActiveByRoot(state);

                Common.AppInterface.GUIModule.BillboardUI.SetParentRootActive(state);
            }
        }

        /// <summary>
        /// 服务器获取另一个玩家的数据
        /// </summary>
        /// <param name="player"></param>
        void OnGetPlayerInfo(ClientData.OtherPlayerInfo player)
        {
            // Replies for any player come through this one event, so each reply is matched by
            // RoleID against the party owner and, for weddings, the partner. In a birthday room
            // only the owner fills the header, yet player1 is assigned from every reply, and the
            // bullet screen is tried right away.
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.Birthday)
            {
                if (player.RoleID == CSingleton<ClientParty>.Singleton.CurrentParty.m_nOwnerID)//判断是否是作为当前玩家或对方玩家的数据
                {
                    m_B_Name.text = player.Name;
                    m_B_Sex.spriteName = (player.RoleSex == Sex_Type.Boy ? "y_sign_men" : "y_sign_women");
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(player.SereverID, player.RoleID, player.RoleSex, _data => { m_B_Head.mainTexture = _data.texture; });
                }
                player1 = player;
                ShowButtleScreenUI();
                return;
            }
            else if (JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.WeddingDay)
            {
                // Wedding: the owner fills slot 1 and the partner fills slot 2. The two checks are
                // independent, so a reply for neither ID changes nothing but still triggers
                // ShowButtleScreenUI.
                if (player.RoleID == CSingleton<ClientParty>.Singleton.CurrentParty.m_nOwnerID)
                {
                    m_M_Name_1.text = player.Name;
                    m_M_Sex_1.spriteName =  (player.RoleSex == Sex_Type.Boy ? "y_sign_men" : "y_sign_women");
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(player.SereverID, player.RoleID, player.RoleSex, _data => { m_M_Head_1.mainTexture = _data.texture; });
                    player1 = player;
                }
                if (player.RoleID == CSingleton<ClientParty>.Singleton.CurrentParty.m_nOhterID)
                {
                    m_M_Name_2.text = player.Name;
                    m_M_Sex_2.spriteName =  (player.RoleSex == Sex_Type.Boy ? "y_sign_men" : "y_sign_women");
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(player.SereverID, player.RoleID, player.RoleSex, _data => { m_M_Head_2.mainTexture = _data.texture; });
                    player2 = player;
                }
                // Called after every reply. The window opens only after both the owner and partner
                // replies have arrived, whatever order they come in.
                ShowButtleScreenUI();
            }
        }

        /// <summary>
        /// Opens the bullet-screen window once, when the players the room type needs are known:
        /// player1 for a birthday, player1 and player2 for a wedding. Setting the flag first stops
        /// a second reply from opening it again.
        /// </summary>
        void ShowButtleScreenUI()
        {
            if (!isShowBubbleScreen)
            {
                if (JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.Birthday && player1 != null)
                {
                    isShowBubbleScreen = true;
                    var parms = new UI_Yacht_PartyBulletScreenWnd.BulletScreenExtend()
                    {
                        player1 = player1,
                        player2 = player2,
                    };
                    // A birthday room requires only player1; player2 is passed as it stands.
                    UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_partybuttlescreen,UIFlag.none,false,parms);
                }
                if (JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.roomType == ClientData.CreateRoomType.WeddingDay && player1 != null && player2 != null)
                {
                    isShowBubbleScreen = true;
                    var parms = new UI_Yacht_PartyBulletScreenWnd.BulletScreenExtend()
                    {
                        player1 = player1,
                        player2 = player2,
                    };
                    UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_partybuttlescreen, UIFlag.none, false, parms);
                }
            }
        }
        /// <summary>
        /// Builds the room view in order. It hides the end-of-game panel and opens the world up
        /// button and chat control. It sets the number and type art and asks for host info, whose
        /// replies arrive in OnGetPlayerInfo. It then sets up the buttons, prepares the player
        /// cells once, resets the panel to closed, and finally shifts the panel and button by the
        /// safe-area width.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            gameEndWnd.Hide();

            UI_WorldUpButtonWnd.CreateUI(new WorldUpButtomCreateParam (){  isWorld = false,absolute = 0},UIFlag.ui_world);
            ChatCtrlExtend upCtrlParam = new ChatCtrlExtend ();
            upCtrlParam.isOpenVoice = true;
            upCtrlParam.isOpenOptimize = true;
            upCtrlParam.isOpenHideBtn = true;
            UIManager.ShowUISync(UIFlag.ui_world,UIFlag.ui_world_chat_ctrl,UIFlag.ui_world,false,upCtrlParam);
            
            ClientRoomInfo currRoom = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;

            // Pads the party ID to at least three digits: 7 shows as "007", 1234 stays "1234".
            m_RoomNum.text = CSingleton<ClientParty>.Singleton.CurrentParty.m_nPartyID.ToString("D3");
            // Reward labels are refreshed before the mode-specific setup, so a reopened window
            // shows the current reward at once.
            RefreshPartyGameReward();
            if (currRoom.roomType == CreateRoomType.Birthday)
            {
                m_MerryMode.SetActive(false);
                m_BirthMode.SetActive(true);
                m_RoomTypeSprite.spriteName = "y_sign_brithdayparty";
                m_RoomTypeSprite.MakePixelPerfect();
                // The birthday header shows only the owner, so only the owner's info is requested.
                CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(CSingleton<ClientParty>.Singleton.CurrentParty.m_nOwnerID);
            }
            else if (currRoom.roomType == CreateRoomType.WeddingDay)
            {
                m_MerryMode.SetActive(true);
                m_BirthMode.SetActive(false);
                m_RoomTypeSprite.spriteName = "y_sign_merryday";
                m_RoomTypeSprite.MakePixelPerfect();
                CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(CSingleton<ClientParty>.Singleton.CurrentParty.m_nOwnerID);
                CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(CSingleton<ClientParty>.Singleton.CurrentParty.m_nOhterID);
            }

            // Must run on every show, because ownership and party state may have changed since the
            // last show.
            RefreshPartyBtn();

            playerPanelCollider.SetActive(false);
            // PrepareCell runs only the first time; without this guard a reopened window would add
            // duplicate controllers to m_ListCell.
            if (!m_CellContent.WasInitPrefab)
            {
                List<GameObject> cellList = m_CellContent.PrepareCell(cellPlayerPrefab);
                for (int i = 0, count = cellList.Count; i < count; ++i)
                {
                    UI_Cell_RoomPlayerInfo cellCtrl = cellList[i].GetComponent<UI_Cell_RoomPlayerInfo>();
                    m_ListCell.Add(cellCtrl);
                }
            }
            // Snaps the panel to the tween start and disables the tween, so the panel always opens
            // closed and does not play on its own.
            tp_PlayerPanel.cachedTransform.localPosition = tp_PlayerPanel.@from;
            tp_PlayerPanel.enabled = false;
            // Passing true also resets the scroll position, so the list starts at the top on every
            // show.
            RefreshPlayerPanel(true);

            originTpPlayerPanelFrom = tp_PlayerPanel.@from;
	        Transform tr = transform.Find("Panel_4/Anchor_CL");
            if (tr != null)
            {
                if (tr.GetComponent<SafeArea>() != null)
                {
                    SafeArea s = tr.GetComponent<SafeArea>();
                    // OnAdaptation runs first so that s.w holds the current inset. The panel then
                    // moves left and the button right by that width; with w = 40, the panel x
                    // drops by 40 and the button x rises by 40.
                    s.OnAdaptation();
                    tp_PlayerPanel.transform.localPosition = new Vector3(tp_PlayerPanel.transform.localPosition.x - s.w, tp_PlayerPanel.transform.localPosition.y, tp_PlayerPanel.transform.localPosition.z);
                    btnOpenPlayerPanelSpr.transform.localPosition = new Vector3(btnOpenPlayerPanelSpr.transform.localPosition.x + s.w, btnOpenPlayerPanelSpr.transform.localPosition.y, btnOpenPlayerPanelSpr.transform.localPosition.z);
                }
            }
        }

        /// <summary>
        /// Points listPlayer at the room's AllPlayer and sets the item range to its count. A full
        /// reset (true) returns the scroll to the top; false only repositions the children, which
        /// keeps the scroll position when players enter or leave.
        /// </summary>
        void RefreshPlayerPanel(bool isResetPanel)
        {
            listPlayer = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer;
            playerCount = listPlayer.Count;
            m_CellContent.SetItemRange(playerCount);
            if (isResetPanel)
            {
                m_CellContent.ResetPanelAndClildPos();
            }
            else
            {
                m_CellContent.ResetChildPositions();
            }
        }

        /// <summary>
        /// wrapIndex picks which prepared cell to fill and minIndex is used as the index into
        /// listPlayer. With 3 players, minIndex 2 shows listPlayer[2] and minIndex 3 hides the
        /// cell.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex >= playerCount)
            {
                m_ListCell[wrapIndex].Hide ();
                return;
            }
            UI_Cell_RoomPlayerInfo cellCtrl = m_ListCell[wrapIndex];
            cellCtrl.Show(listPlayer[minIndex]);
        }

        /// <summary>
        /// Opening moves the button left by the safe-area width, plays the tween forward and turns
        /// on the outside-tap collider. Closing resets the tween start, plays it in reverse and
        /// turns the collider off; the button is moved back only once the reverse play has
        /// finished.
        /// </summary>
        void OnClickBtnOpenPlayerPanel(GameObject go)
        {
            isOpenPanel = !isOpenPanel;
            Transform tr = transform.Find("Panel_4/Anchor_CL");
            if (isOpenPanel)
            {
                btnOpenPlayerPanelSpr.spriteName = "player_panel_3";
                if (tr != null)
                {
                    if (tr.GetComponent<SafeArea>() != null)
                    {
                        SafeArea s = tr.GetComponent<SafeArea>();
                        btnOpenPlayerPanelSpr.transform.localPosition = new Vector3(btnOpenPlayerPanelSpr.transform.localPosition.x - s.w, btnOpenPlayerPanelSpr.transform.localPosition.y, btnOpenPlayerPanelSpr.transform.localPosition.z);
                    }
                }
                tp_PlayerPanel.PlayForward();
                playerPanelCollider.SetActive(true);
            }
            else
            {
                btnOpenPlayerPanelSpr.spriteName = "player_panel_4";
                if (tr != null)
                {
                    if (tr.GetComponent<SafeArea>() != null)
                    {
                        SafeArea s = tr.GetComponent<SafeArea>();
                        // Rebuilt from the saved original on every close, so repeated closes do
                        // not add up the offset: with an original x of -300 and w = 40, the start
                        // becomes -340 each time.
                        tp_PlayerPanel.@from.x = originTpPlayerPanelFrom.x - s.w;
                        // After the reverse play finishes, the button is pushed back out by the
                        // safe-area width. The RemoveOnFinished call passes a newly created
                        // delegate that is not the one registered here, so the handler stays
                        // registered; it moves the button only when a reverse play finishes.
                        tp_PlayerPanel.SetOnFinished(() => 
                        {
                            if (tp_PlayerPanel.direction != AnimationOrTween.Direction.Reverse)
                            {
                                return;
                            }
                            btnOpenPlayerPanelSpr.transform.localPosition = new Vector3(btnOpenPlayerPanelSpr.transform.localPosition.x + s.w, btnOpenPlayerPanelSpr.transform.localPosition.y, btnOpenPlayerPanelSpr.transform.localPosition.z);
                            tp_PlayerPanel.RemoveOnFinished(new EventDelegate(()=> 
                            {
                                btnOpenPlayerPanelSpr.transform.localPosition = new Vector3(btnOpenPlayerPanelSpr.transform.localPosition.x + s.w, btnOpenPlayerPanelSpr.transform.localPosition.y, btnOpenPlayerPanelSpr.transform.localPosition.z);
                            }));
                        });
                    }
                }
                tp_PlayerPanel.PlayReverse();
                playerPanelCollider.SetActive(false);
            }
        }
        #region UIBtnFun
        /// <summary>
        /// Only owners see this button. Checks run in order: in a wedding the partner must be in
        /// the room, and the room must hold at least ClientParty.BeginPartyPlayerCount players.
        /// After that the owner confirms, and the confirm callback sends the start request.
        /// </summary>
        void OnStartPartyClick(GameObject go)
        {
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.WeddingDay 
                && CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(CSingleton<ClientParty>.Singleton.CurrentParty.m_nOhterID) == null)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您的伴侣不在房间，不能开启派对哟!"), null);
                return;
            }
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer.Count < ClientParty.BeginPartyPlayerCount)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("房间人数少于{0}人，不能开启派对哟!"), ClientParty.BeginPartyPlayerCount), null);
                return;
            }
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("宾客都到齐了吗？主人是要正式开始派对庆祝仪式了吗？"), OnAskMsgCallback_StartParty);
        }

        private void OnAskMsgCallback_StartParty()
        {
            CSingleton<ClientParty>.Singleton.SendMsgPartyStart();
        }
        /// <summary>
        /// Minimum gap, in seconds, between accepted send-wish clicks.
        /// </summary>
        float sendWishCD = 0.8f;//发送祝福的cd
        float sendTime;
        void OnSendWishClick(GameObject go)
        {
            // Clicks inside the cooldown are dropped silently. With a click at 10.0, a click at
            // 10.5 is ignored (0.5 is not above 0.8) and one at 10.9 is accepted. sendTime starts
            // at 0, so the first click works once Time.time passes 0.8.
            if(Time.time-sendTime> sendWishCD)
            {
                sendTime = Time.time;
                // This window only broadcasts the click; whatever listens for str_ClickSendWishBtn
                // sends the wish.
                Messenger.Broadcast("str_ClickSendWishBtn");
                tfSendCD.duration = sendWishCD;
                tfSendCD.ResetToBeginning();
                tfSendCD.PlayForward();
            }
        }
        void OnLoverMoreClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_party_lovemore);
        }

        void OnGiftClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_barrage);
        }

        void OnInviteClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_waite_room, UIFlag.ui_yacht_partyinvite);
        }

        void OnRewardClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_party_addreward);
        }

        void OnClickFunctionBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_quick_enter);
        }

        /// <summary>
        /// Sends the stand-up request if the room has a local player; the button hides again when
        /// ChangeSkyWheelView reports isSitDown false.
        /// </summary>
        void OnStandUpClick(GameObject go)
        {
            Room.RoomPlayer localPlayer = Common.AppInterface.RoomModule.GetRoom().LocalPlayer;
            if (localPlayer != null)
            {
                localPlayer.SendMsgStandUp();
            }
        }

        /// <summary>
        /// 点击退出按钮
        /// </summary>
        /// <param name="go"></param>
        void OnClickQuitRoomBtn(GameObject go)
        {
            // Asks for confirmation before quitting. OnQuitRoom is also subscribed to
            // ClientRoom.QuitRoomFun, so a broadcast of that event quits with no prompt.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("IsSureQuitRoom"), OnQuitRoom);
        }

        /// <summary>
        /// 请求退出房间
        /// </summary>
        void OnQuitRoom()
        {
            // Only sends the request; the outcome comes back through QuitRoomSuc or
            // QuitRoomFailed.
            CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
        }
        #endregion
        #region Invite
        /// <summary>
        /// Pending action invitations. Only the one at the head is displayed, and it is the one the
        /// countdown applies to.
        /// </summary>
        private Queue<ClientData.ActionAskTipStruct> askQueue = new Queue<ClientData.ActionAskTipStruct>();
        /// <summary>
        /// Seconds each displayed invitation waits before it is declined automatically.
        /// </summary>
        private float timeDue = 10f;

        /// <summary>
        /// Queues the invitation, restarts the countdown at timeDue and shows the head. If
        /// invitations were already waiting, the head is shown again with a fresh 10 seconds and
        /// the new one waits its turn.
        /// </summary>
        private void ReveciveDoAcion(Item_t_animation_card config, uint inviteRoleId)
        {
            ClientData.ActionAskTipStruct askData = new ClientData.ActionAskTipStruct();
            askData.config = config;
            askData.inviteRoleId = inviteRoleId;
            askQueue.Enqueue(askData);
            currDue = timeDue;
            ShowAskPanel(askQueue.Peek());
        }

        #region prop
        //弹出面板的倒计时相关
        float currDue;

        //时间格式化
        string strTimeFormat = "{0:D2}:{1:D2}";
        #endregion

        /// <summary>
        /// Counts down only while invitations are waiting; when the time runs out, the head is
        /// declined exactly as if Cancel had been pressed.
        /// </summary>
        void Update()
        {
            if (askQueue.Count > 0)
            {
                currDue -= Time.deltaTime;
                if (currDue <= 0)
                {
                    CancelHandle();
                }
            }
        }
        /// <summary>
        /// Serves both the Cancel button and the timeout. It resets the countdown, removes the head
        /// and sends a decline for it, then shows the next invitation or closes the box. With A and
        /// B queued, A is declined and B is shown with a full 10 seconds.
        /// </summary>
        void CancelHandle()
        {
            currDue = timeDue;
            ClientData.ActionAskTipStruct askData = askQueue.Dequeue();
            CSingleton<ClientRoom>.Singleton.RespAniCardInvite(askData.config.f_id, askData.inviteRoleId, false);
            if (askQueue.Count > 0)
            {
                ShowAskPanel(askQueue.Peek());
            }
            else
            {
                UIMessageMgr.HideMessageBoxImmediate();
            }
        }
        /// <summary>
        /// If the inviter is no longer in the room, nothing is shown, but the invitation stays
        /// queued; Update keeps counting and declines it when the time runs out.
        /// </summary>
        private void ShowAskPanel(ClientData.ActionAskTipStruct data)
        {
            if (data == null)
            {
                return;
            }
            ClientData.RoomPlayerData askTipData = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(data.inviteRoleId);
            if (askTipData != null)
            {
                // Wraps the inviter's name in an NGUI color tag, one color for boys and another
                // otherwise.
                string strAskActionTip = string.Format(Localization.Get(askTipData.sextype == Sex_Type.Boy ? "[0071e4]{0}[-]" : "[ff28c5]{0}[-]"), askTipData.roleName);
                Item_t_item data_t_item = Config_t_item.Singleton.GetConfig(data.config.f_item);
                string strAskActionItem = string.Empty;
                // Cards of f_type 1 use the IsAchieveInviteAction text; every other type uses the
                // ByVehicle key.
                if (data.config.f_type != 1)
                {
                    strAskActionItem = string.Format(Localization.Get("IsAchieveInviteActionByVehicle"), strAskActionTip, data_t_item.f_Name);
                }
                else
                {
                    strAskActionItem = string.Format(Localization.Get("IsAchieveInviteAction"), strAskActionTip, data_t_item.f_Name);
                }
                // Accepting answers only the head invitation and then clears the whole queue. The
                // others get no response from this window, and Update stops counting.
                UIMessageMgr.ShowMessageBoxOKCancel(strAskActionItem, () =>
                {
                    CSingleton<ClientRoom>.Singleton.RespAniCardInvite(data.config.f_id, data.inviteRoleId, true);
                    askQueue.Clear();
                }, CancelHandle);
            }
        }
        /// <summary>
        /// Refreshes without resetting the scroll, so a player arriving does not move the viewer's
        /// place in the list.
        /// </summary>
        private void OnRoomEnterPlayer(RoomPlayerData player)
        {
            RefreshPlayerPanel(false);
        }
        /// <summary>
        /// Refreshes the list the same way, and tells the quick-action window so it can hide itself
        /// if it belongs to the player who left.
        /// </summary>
        private void OnRoomQuitPlayer(uint roleID)
        {
            RefreshPlayerPanel(false);
            //快捷功能
            UI_QucikActionWnd wnd =
                          UIManager.GetUIWnd(UIFlag.ui_quick_action) as UI_QucikActionWnd;
            if (null != wnd)
                wnd.QuitPlayerIsHideQuickWndByPos(roleID);
        }
        /// <summary>
        /// Any quit reason other than ENone is shown as a message, localized by the enum name. The
        /// room is left and the world UI loaded in every case.
        /// </summary>
        void QuitRoomSuc(GameMsg_S2C_QuitRoomSuc msg)
        {
            if ((EQuitRoomReason)msg.m_nQuitType != EQuitRoomReason.ENone)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nQuitType.ToString()), null);
            }

            Common.AppInterface.RoomModule.QuitRoom();
            CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
        }

        /// <summary>
        /// Clears the wait indicator first so that it does not stay over the failure message, which
        /// is localized by the result's enum name.
        /// </summary>
        void QuitRoomFailed(EQuitRoomRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()), null);
        }

        /// <summary>
        /// Passes the role ID to every cell; each cell decides for itself whether it shows that
        /// player.
        /// </summary>
        void OnRefreshPlayerInfo(uint roleId)
        {
            for (int i = 0; i < m_ListCell.Count; i++)
            {
                m_ListCell[i].RefreshPlayerInfo(roleId);
            }
        }

        /// <summary>
        /// Seated: shows stand-up and hides the bottom button row. Standing: reverses both,
        /// although ChangeDownBtnRootActive still keeps the row hidden while a game runs.
        /// </summary>
        private void OnChangeSkyWheelView(bool isSitDown,Transform pos)
        {
            if (isSitDown)
            {
                m_StandUpBtn.SetActive(true);
                ChangeDownBtnRootActive(false);
            }
            else
            {
                m_StandUpBtn.SetActive(false);
                ChangeDownBtnRootActive(true);
            }
        }

        /// <summary>
        /// While the camera follows another target, the bottom button row is hidden; it returns
        /// under the same in-game rule.
        /// </summary>
        private void OnChangeFollowTarget(bool isChange)
        {
            if (isChange)
            {
                ChangeDownBtnRootActive(false);
            }
            else
            {
                ChangeDownBtnRootActive(true);
            }
        }
    #endregion

        #region PartyGame
        /// <summary>
        /// Owner: invite always shows and start party shows until the party starts. The reward
        /// button shows before the start or during the first game, but is forced off when the gem
        /// reward is 0. Love-more shows only after the start and past the first game; non-owners
        /// get only love-more under that rule. If a game is already running at the saved server
        /// time, the start event is broadcast again so the in-game layout is applied.
        /// </summary>
        void RefreshPartyBtn()
        {
            m_SendWishBtn.SetActive(false);
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == CSingleton<ClientParty>.Singleton.CurrentParty.m_nOwnerID)
            {
                m_InviteBtn.SetActive(true);
                m_StartPartyBtn.SetActive(!CSingleton<ClientParty>.Singleton.IsStartParty);
                Config_t_partyroom.Singleton.GetConfig(1);
                // Reads the first party-room config entry, so the config array must hold at least
                // one entry.
                var id = Config_t_partyroom.Singleton.Array[0].f_GameRewards;
                var rewardCtrlParms = GameHelper.ParseCurrencyItem(id);
                uint rewardCount = 0;
                // Only gem rewards count, and if several gem entries parse, the last one wins.
                // Rewards of 100 gold and no gem leave rewardCount at 0.
                for(var i = 0;i < rewardCtrlParms.Count;i++)
                {
                    if(rewardCtrlParms[i].currencyType == MallCurrencyType.MallCurrencyType_Gem)
                    {
                        rewardCount = rewardCtrlParms[i].count;
                    }
                }
                m_RewardBtn.SetActive(!CSingleton<ClientParty>.Singleton.IsStartParty || CSingleton<ClientParty>.Singleton.IsFirstGame);
                if(rewardCount == 0)//没有奖励就不显示打赏按鈕
                {
                    m_RewardBtn.SetActive(false);
                }
                m_LoveMoreBtn.SetActive(CSingleton<ClientParty>.Singleton.IsStartParty && !CSingleton<ClientParty>.Singleton.IsFirstGame);
                // The effect loads only the first time the start button is visible. The instance
                // is parented under the button at local zero with unit scale, and a sort component
                // keeps its particles ordered with the UI.
                if (m_StartPartyBtn.activeSelf)
                {
                    if (startPartyAsset == null)
                    {
                        startPartyAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_kaishipaidui_001");
                        startPartyAsset.Load(() => 
                        {
                            startPartyEffectObj = Instantiate(startPartyAsset.Prefab) as GameObject;
                            startPartyEffectObj.transform.parent = m_StartPartyBtn.transform;
                            startPartyEffectObj.transform.localPosition = Vector3.zero;
                            startPartyEffectObj.transform.localScale = Vector3.one;
                            startPartyEffectObj.SetActive(true);
                            startPartyEffectObj.AddComponent<UIParticlesEffectAutoSort>();
                        });
                    }
                }
            }
            else
            {
                m_RewardBtn.SetActive(false);
                m_InviteBtn.SetActive(false);
                m_StartPartyBtn.SetActive(false);
                m_LoveMoreBtn.SetActive(CSingleton<ClientParty>.Singleton.IsStartParty && !CSingleton<ClientParty>.Singleton.IsFirstGame);
            }
            var serverTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            // Lets a window opened in the middle of a game switch straight to the game layout
            // through OnPartyGameStart.
            if(CSingleton<ClientParty>.Singleton.CurrentPartyGame.IsInGame(serverTime))
            {
                Messenger.Broadcast(ClientParty.str_NotifyPartyGameStart);
            }
            // Repositions the grid after the visibility changes so that the visible buttons close
            // up the gaps.
            m_BtnGrid.Reposition();
        }

        /// <summary>
        /// Shows the gold and gem amounts when the current game has a reward; otherwise it hides
        /// the gold label's parent.
        /// </summary>
        private void RefreshPartyGameReward()
        {
            if (CSingleton<ClientParty>.Singleton.CurrentPartyGame.HasGameReward())
            {
                m_RewardGoldLabel.transform.parent.gameObject.SetActive(true);
                m_RewardGoldLabel.text = CSingleton<ClientParty>.Singleton.CurrentPartyGame.rewardGold.ToString();
                m_RewardGemLabel.text = CSingleton<ClientParty>.Singleton.CurrentPartyGame.rewardGem.ToString();
            }
            else
            {
                m_RewardGoldLabel.transform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows or hides the parent of the reward button, which is the bottom button row. Hiding
        /// always happens; showing is skipped while a game runs at the saved server time.
        /// </summary>
        private void ChangeDownBtnRootActive(bool isActive)
        {
            if (isActive)
            {
                var serverTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
                if(!CSingleton<ClientParty>.Singleton.CurrentPartyGame.IsInGame(serverTime))//没游戏中才需要显示
                {
                    m_RewardBtn.transform.parent.gameObject.SetActive(true);
                }
            }
            else
            {
                m_RewardBtn.transform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Holds the game timer and high score; hidden in InitWndOnAwake, shown at game start and
        /// hidden at game end.
        /// </summary>
        [SerializeField]GameObject gameTimeRoot;
        [SerializeField]UI_LabelCountDown lblLeftTime;
        [SerializeField]UILabel lblHighScore;
        /// <summary>
        /// Switches to the in-game layout: the bottom row, start and reward buttons are hidden, and
        /// send wish is shown unless IsBeBlessed is set. It also starts the timer, shows the
        /// ready-time window and repositions the buttons.
        /// </summary>
        void OnPartyGameStart()
        {
            ChangeDownBtnRootActive(false);
            RefreshPartyGameReward();
            m_StartPartyBtn.SetActive(false);
            m_RewardBtn.SetActive(false);
            if (!CSingleton<ClientParty>.Singleton.IsBeBlessed)
            {
                m_SendWishBtn.SetActive(true);
            }
            gameTimeRoot.SetActive(true);
            lblHighScore.text = CSingleton<ClientParty>.Singleton.CurrentPartyGame.maxScore.ToString();
            // The time left is the game end time minus the saved server time, truncated to int: an
            // end of 1000 and a saved time of 940.6 give 59.
            int leftTime = (int)(CSingleton<ClientParty>.Singleton.CurrentPartyGame.gameEndTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime);
            lblLeftTime.Show(strTimeFormat, leftTime, false, false);
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_yacht_partyreadytime);
            m_BtnGrid.Reposition();
        }

        /// <summary>
        /// Only the high score label changes on a score event.
        /// </summary>
        void OnRefreshPartyGameScore()
        {
            lblHighScore.text = CSingleton<ClientParty>.Singleton.CurrentPartyGame.maxScore.ToString();
        }

        /// <summary>
        /// Restores the bottom row, shows the results for the finished game and hides the timer. It
        /// then rebuilds the rewards and buttons, which also brings back the start or love-more
        /// buttons to match the new party state.
        /// </summary>
        void OnPartyGameEnd(ClientPartyGame lastGame)
        {
            ChangeDownBtnRootActive(true);
            gameEndWnd.Show(lastGame);
            gameTimeRoot.SetActive(false);
            RefreshPartyGameReward();
            RefreshPartyBtn();
            m_BtnGrid.Reposition();
        }

        #endregion

        /// <summary>
        /// If the world window has no UI queued to open, it queues the room-select window. The
        /// start-party effect asset and its instance are released so that the next show loads them
        /// again.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (UI_WorldWnd.NEEDOPENUI == UIFlag.none)
            {
                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_select_room);
            }

            if(startPartyAsset != null)
            {
                startPartyAsset.Destroy();
                startPartyAsset = null;
                Destroy(startPartyEffectObj);
            }
        }
    }

}
