/*
 * Shows one player's avatar, name, VIP badge and frame in the island interaction panel, and routes
 * its buttons to friend, tease and hand-holding requests. Awake only wires the click listeners.
 * ShowUI must run before any click handler, because every handler reads the playerData it stores.
 * ShowUI picks which buttons are visible from the hand-holding and invite state of both the local
 * player and this player. OnClickHoldHands rechecks posture, card animation and baby-view state
 * before it sends an invite. The frame asset loaded in ShowUI belongs to this cell and is released
 * by ClearTxIcon, which both ShowUI and Hide call.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;

namespace Modules.UI
{    
    /// <summary>
    /// 玩法互动界面，玩家头像
    /// </summary>
    public class UI_Cell_IslandPlayerInfo:UI_BaseWidget
    {
        #region Variable
        [SerializeField]
        private UITexture txIcon;
        [SerializeField]
        private UITexture txFrame;
        [SerializeField]
        private UILabel lblName;
        [SerializeField]
        private GameObject m_BtnAddFriend;
        [SerializeField]

	    private GameObject m_BtnTease;

        [SerializeField]

	    private GameObject m_BtnHoldHands;

        [SerializeField]
        private UISprite m_SprHoldHands;
        [SerializeField]
        private UILabel m_LblHoldHands;

        /// <summary>
        /// Created on the first ShowUI that has a visible VIP level and reused after that; a later
        /// player without a visible VIP sets it to level 0 instead of destroying it.
        /// </summary>
        private UI_VIPIcon m_vipIcon = null;
        /// <summary>
        /// Frame texture asset of the player now shown; ClearTxIcon destroys it and sets it to null
        /// before a new one is loaded.
        /// </summary>
        private Common.MainImageAssetItem frameAsset = null;
        /// <summary>
        /// Snapshot, taken in the last ShowUI, of whether the shown player is holding hands;
        /// OnClickHoldHands reads it to decide whether to send the invite.
        /// </summary>
        private bool isHand;

        #region Private Variables
        /// <summary>
        /// Backing field for cachedGameObject, filled on first access.
        /// </summary>
        GameObject m_Obj;
        UI_DreamIsLandWnd wnd;
        ClientData.RoomPlayerData playerData;
#endregion
#endregion
        #region Unity API
        void Awake()
        {
		    // Both the icon and the whole cell get listeners: the icon opens the quick action
		    // panel, and a click on the cell opens the player board.
		    UIEventListener.Get(txIcon.cachedGameObject).onClick = OnClickIcon;
		    UIEventListener.Get(cachedGameObject).onClick = OnClickItem;
            UIEventListener.Get(m_BtnAddFriend).onClick = OnClickAddFriend;
            UIEventListener.Get(m_BtnTease).onClick = OnClickTease;
            UIEventListener.Get(m_BtnHoldHands).onClick = OnClickHoldHands;
        }
        #endregion
        #region Public Properties
		public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
	    }
        #endregion
        #region Public Interface
        public void ShowUI(ClientData.RoomPlayerData player,UI_DreamIsLandWnd wnd)
        {
            Show = true;
            this.wnd = wnd;
            this.playerData = player;
            // The name colour comes from the player's sex type.
            this.lblName.text = player.roleName;
            this.lblName.color = ClientData.FriendCommonDef.GetColorBySex(player.sextype);

            var isSelf = ClientData.ClientPlayer.Singleton.RoleInfo.RoleID == player.roleId;
            // Add friend shows only for other players who are neither friends nor in the
            // blacklist.
            m_BtnAddFriend.SetActive(!isSelf && !ClientData.ClientFriend.Singleton.IsFriend(player.roleId) && !ClientData.ClientFriend.Singleton.IsInBlackList(player.roleId));
            m_BtnTease.SetActive(!isSelf);
            isHand = ClientData.ClientDreamIsLand.Singleton.RoleHand(player.roleId);
            //自己主动状态
            if (ClientData.ClientDreamIsLand.Singleton.RoleHand(ClientData.ClientPlayer.Singleton.RoleInfo.RoleID))
            {
                // While the local player is holding hands, the button shows only on another player
                // who is also holding hands, labelled as already holding; it is hidden on everyone
                // else.
                if (isHand)
                {
                    m_LblHoldHands.text = Localization.Get("牵手中");
                }
                m_BtnHoldHands.SetActive(isHand && !isSelf);
            }
            else
            {
                // The local player isn't holding hands: the GetGift invite state hides the button
                // on every cell, otherwise it shows on every player but the local one.
                if (ClientData.ClientDreamIsLand.Singleton.SelfInviteState 
                    == JallaRa.EDreamIslandInviteType.EDreamIslandInviteType_GetGift)
                {
                    m_BtnHoldHands.SetActive(false); 
                }
                else
                {
                    m_BtnHoldHands.SetActive(!isSelf);
                }
                m_LblHoldHands.text = (isHand)? Localization.Get("牵手中"):Localization.Get("牵手");
            }
            
            // The badge shows only for a level above 0 that isn't hidden, and two-digit levels
            // need more room. For example, level 5 puts the name at x=-80 and the badge at -14,
            // while level 12 uses -75 and -22.
            if (player.vipLevel > 0 && !player.isHideVip)
            {
                Vector3 pos;
                if (player.vipLevel < 10)
                {
                    lblName.cachedTransform.localPosition = new Vector3(-80, 0, 0);
                    pos = new Vector3(-14, 0, 0);
                }
                else
                {
                    lblName.cachedTransform.localPosition = new Vector3(-75, 0, 0);
                    pos = new Vector3(-22, 0, 0);
                }
                if(this.m_vipIcon == null)
                {
                    this.m_vipIcon = UI_VIPIcon.AddNewVipIcon((int)player.vipLevel, lblName.cachedTransform, pos, 0.8f, true);
                }
                else
                {
                    this.m_vipIcon.SetVipLevel((int)player.vipLevel);
                }
            }
            else
            {
                // Without a badge the name moves to x=-96, and an existing badge is set to level 0
                // rather than removed.
                lblName.cachedTransform.localPosition = new Vector3(-96, 0, 0);
                if (this.m_vipIcon != null)
                {
                    this.m_vipIcon.SetVipLevel(0);
                }
            }
            // Releases the previous player's frame asset and blanks both textures, so stale images
            // don't stay visible while the new ones load.
            ClearTxIcon();
            var playerFrameName = ClientData.ItemCommonDef.GetPlayerFrameName(player.FrameID);
            frameAsset = new Common.MainImageAssetItem("ItemIcon/", playerFrameName);
            frameAsset.Load(() => 
            {
                // The loaded frame is applied only if txFrame still has no texture, so it won't
                // overwrite one that is already set.
                if (txFrame.mainTexture == null)
                {
                    txFrame.mainTexture = frameAsset.TexObject;
                }
                return;
            });
            GameHelper.LoadEffect_DynamicFrame(player.FrameID,txFrame,txIcon,new Vector3(-1f,-2.1f,0));
            
            // The photo is requested with the local player's server ID plus the shown player's
            // role ID and sex; txIcon is filled when the callback arrives.
            Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(ClientData.ClientPlayer.Singleton.RoleInfo.SereverID, player.roleId, player.sextype, (_data) =>
            {
                txIcon.mainTexture = _data.texture;
            });
        }
        /// <summary>
        /// Hides the cell and releases the frame asset and textures it holds.
        /// </summary>
        public void Hide()
        {
            Show = false;
            ClearTxIcon();
        }
#endregion
        void ClearTxIcon()
        {
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
            txFrame.mainTexture = null;
		    txIcon.mainTexture = null;
	    }
        #region UIEvent
        void OnClickIcon(GameObject go)
        {
            // Passes the whole RoomPlayerData of this cell to the quick action panel.
            UIManager.ShowUISync(UIFlag.ui_quick_action, playerData);
        }
       
        void OnClickItem(GameObject btn)
        {
            UI_Chat_PlayerBoardWnd.CreateUI(playerData.roleId, UIFlag.ui_dreamisland_fireworks);
        }
       
        /// <summary>
        /// Sends a friend request with the stored role ID, sex type and name.
        /// </summary>
        void OnClickAddFriend(GameObject go)
        {
            ClientData.ClientFriend.Singleton.FriendApply(playerData.roleId, playerData.sextype,playerData.roleName);
        }
        void OnClickTease(GameObject go)
        {
            ClientData.ClientDreamIsLand.Singleton.SendMsgDreamIslandInvitePlayer(JallaRa.EDreamIslandInviteType.EDreamIslandInviteType_TeasePlayer, playerData.roleId);
        }
        void OnClickHoldHands(GameObject go)
        {
            // Does nothing while the local player already holds hands, which matches ShowUI hiding
            // the button on players who aren't holding hands.
            if(ClientData.ClientDreamIsLand.Singleton.RoleHand(ClientData.ClientPlayer.Singleton.RoleInfo.RoleID))
            {
                return;
            }
            //自己是卧地状态
            if (Common.AppInterface.RoomModule.GetRoom().LocalPlayer.player.IsSitDownIng)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前的状态无法执行此操作，请先切换至站立状态再试。"));
                return;
            }
            //自己正在表演动态卡牌 有对象时不向后端发送切换状态 直接提示动作状态下不能切换状态
            if (Common.AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard && Common.AppInterface.RoomModule.RoomPlayer.player.HasCardPartner)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"), null);
                return;
            }

            // A solo card animation allows the action only when its type is Once; any other type
            // shows the message box and stops.
            if (Common.AppInterface.RoomModule.RoomPlayer.player.IsPlayingAnimCard)
            {
                if (Common.AppInterface.RoomModule.RoomPlayer.player.PlayingCard.AnimType != Dance.eCardAnimType.Once)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("ChangeRoomStatusFaildOnAction"), null);
                    return;
                }
            }
            else if (ClientData.ClientDreamIsLand.Singleton.SelfInviteState == JallaRa.EDreamIslandInviteType.EDreamIslandInviteType_GetGift)
            {//自己是卧地求婚状态
                // With a title, the switch is sent with false and retID stays 0. Without one, a
                // random ID for BGift is drawn from Config_t_partyisland_state_beg and sent with
                // true. This message goes out before the baby-view checks below, even if one of
                // them returns afterwards.
                bool istitle = ClientData.ClientDreamIsLand.Singleton.SelfIsTitle();
                byte retID = 0;
                if(!istitle)
                {
                    retID = Config_t_partyisland_state_beg.Singleton.RandomId(PartyislandStateBeg.BGift);
                }
                
                ClientData.ClientDreamIsLand.Singleton.SendDreamIslandSwitchKowtowState(!istitle, retID);
            }
            else if (playerData.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("对方玩家状态无法执行牵手操作，需要玩家切换成站立状态。"));
                return;
            }
            // Both baby-view checks apply to every path that reached this point, including a Once
            // card animation and the GetGift branch.
            if(Common.AppInterface.RoomModule.GetRoom().LocalPlayer.roomPlayer.IsBabyView)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先解除宝宝视角再执行此操作。"));
                return;
            }
            if (playerData.IsBabyView)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("对方玩家状态无法执行牵手操作，需要玩家切换成站立状态。"));
                return;
            }
            // isHand dates from the last ShowUI; a target already shown as holding hands gets no
            // invite.
            if (!isHand)
            {
                ClientData.ClientDreamIsLand.Singleton.SendMsgDreamIslandInvitePlayer(JallaRa.EDreamIslandInviteType.EDreamIslandInviteType_PullHands, playerData.roleId);
            }
        }
        #endregion
    }
}
