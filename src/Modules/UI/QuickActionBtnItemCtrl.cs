/*
 * Drives one button in a room's quick-action panel aimed at a chosen player. InitInfo stores the
 * target player and the action type. It then decides from room, host, couple and courtyard state
 * whether the button can be clicked, sets the label, and places and shows the object. SetBtnState
 * turns that decision into the background sprite, icon sprite and collider state. OnClickBtn later
 * dispatches on the stored action and then asks the panel to hide, except for Host. InitInfo must
 * run before any click, because the click handler reads the stored player.
 */
namespace Modules.UI
{
    using UnityEngine;
    using System.Linq;
    using ClientData;
    using JallaRa.Network.Utility;

    class QuickActionBtnItemCtrl : MonoBehaviour
    {
        #region ui
        [SerializeField]
        private GameObject m_Btn;
        [SerializeField]
        private UISprite m_Icon;
        [SerializeField]
        private UILabel actionText;
        #endregion

        [SerializeField]
        private QuickActionType m_ActionType = QuickActionType.None;

        /// <summary>
        /// Filled lazily by CacheObj on first access.
        /// </summary>
        private GameObject mObj;
        private RoomPlayerData m_RoomPlayerData;
        /// <summary>
        /// Both cached from m_Btn in InitInfo; SetBtnState does nothing while either is still null.
        /// </summary>
        private BoxCollider boxCollider;
        private UISprite btnSpr;
        /// <summary>
        /// Background sprite names used for the clickable and non-clickable states.
        /// </summary>
        private string canClick = "canbg";
        private string cantClick = "cantbg";
        /// <summary>
        /// Static, so one value is shared by every button; it decides Kick while the courtyard
        /// state is SelfInRoom or SelfOutRoom.
        /// </summary>
        public static bool isOpenCourtyardKick = true;

        public QuickActionType ActionType
        {
            get{return m_ActionType;}
        }

        public GameObject CacheObj
        {
            get
            {
                if (null == mObj)
                {
                    mObj = this.gameObject;
                }
                return mObj;
            }
        }

        void Start()
        {
            // Wired once; the handler relies on m_RoomPlayerData and m_ActionType having been set
            // by InitInfo.
            UIEventListener.Get(m_Btn).onClick = OnClickBtn;
        }

        public void InitInfo(RoomPlayerData data, QuickActionType actionType, Vector3 pos)
        {
            // A null player returns before anything is stored, so the object is neither positioned
            // nor activated.
            if( null ==  data) return;
            if(null == boxCollider) boxCollider = m_Btn.GetComponent<BoxCollider>();
            if(null == btnSpr) btnSpr = m_Btn.GetComponent<UISprite>();

            m_RoomPlayerData = data;
            // Must be assigned before any SetBtnState call below, because the icon sprite name is
            // built from m_ActionType.
            m_ActionType = actionType;
            ClientRoomInfo roomInfo =  CSingleton<ClientRoom>.Singleton.CurrRoomInfo;

            // Target is the local player: only Personal, Change, Action and Track are usable, and
            // Track also needs GameDefine.IsTrackOpen.
            if(data.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                if( new QuickActionType[]{QuickActionType.Personal, QuickActionType.Change, QuickActionType.Action, QuickActionType.Track}.Contains(actionType))
                {
                    if(actionType == QuickActionType.Track && !GameDefine.IsTrackOpen){
                        SetBtnState(false);
                    }
                    else{
                        SetBtnState(true);
                    }
                }
                else
                {
                    SetBtnState(false);
                }
            }
            else if(actionType == QuickActionType.Action)//Action
            {
                ClientData.RoomPlayerData playerInfo = roomInfo.GetPlayerById(data.roleId);
                ClientData.RoomPlayerData meInfo = roomInfo.meInfo;
                // Action on another player is blocked while either that player or the local player
                // is in baby view.
                if((playerInfo != null && playerInfo.roomBaby != null && playerInfo.roomBaby.IsBabyView) || 
                    (meInfo != null && meInfo.roomBaby != null && meInfo.roomBaby.IsBabyView))
                {
                    SetBtnState(false);
                }
                else
                {
                    SetBtnState(true);
                }
            }
            else if(actionType == QuickActionType.Track)//Track
            {
                // Track aimed at another player is always disabled.
                SetBtnState(false);
            }
            else if(actionType == QuickActionType.SayLove)
            {
                if(!CSingleton<ClientCouple>.Singleton.Single)//已有情侣   不可表白
                {
                    SetBtnState(false);
                }
                else   //自己单身，检查目标单身状态
                {
                    OtherPlayerInfo info = CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfo(data.roleId);
                    // When no info is cached for the target it counts as not single, so the button
                    // is disabled.
                    SetBtnState(info != null ? info.IsSingle : false );
                }
            }
            else
            {
                // Remaining types aimed at another player follow host rules first; the Kick
                // courtyard check further down can then replace the result.
                if( roomInfo.meInfo != null && roomInfo.meInfo.isHost)  //主人
                {
                    if(roomInfo.roomType == CreateRoomType.MarryRoom)
                    {
                        // In a marry room the host cannot kick the players at positions 0 or 1 and
                        // cannot use Host; every other action stays enabled.
                        if((actionType == QuickActionType.Kick && (data.rolePos == 0 || data.rolePos == 1)) || actionType == QuickActionType.Host)      //婚礼房  不可踢出和释放主人
                        {
                            SetBtnState(false);
                        }
                        else
                        {
                            SetBtnState(true);
                        }
                    }
                    else
                    {
                        // In other rooms the host can use Change only when the target is itself
                        // marked as host.
                        if(!data.isHost && actionType == QuickActionType.Change)
                        {
                            SetBtnState(false);
                        }
                        else
                        {
                            SetBtnState(true);
                        }
                    }

                }
                else if(actionType == QuickActionType.Kick || actionType == QuickActionType.Host || actionType == QuickActionType.Change) //不是主人所有踢出，主，换装都是cant
                {
                    SetBtnState(false);
                }
                else
                {
                    SetBtnState(true);
                }
                //互动中心开启时
                if(roomInfo != null  && actionType == QuickActionType.Kick && CSingleton<ClientCourtyard>.Singleton.selfState != eCourtyardRoomState.none ){
                    if (CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfInRoom ||  CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
                    {
                        SetBtnState(isOpenCourtyardKick);
                    }else
                        SetBtnState(false);
                    
                }
            }

            // None leaves the label text as it already was.
            switch(actionType) //多语言支持
            {
            case QuickActionType.Personal:
                actionText.text = Localization.Get( "个人资料");
                break;
            case QuickActionType.Host:
                actionText.text = Localization.Get( "roomAppointHost");
                break;
            case QuickActionType.Kick:
                actionText.text = Localization.Get( "roomKickout");
                break;
            case QuickActionType.Chat:
                actionText.text = Localization.Get( "roomPersonalChat");
                break;
            case QuickActionType.Action:
                actionText.text = Localization.Get( "roomAction");
                break;
            case QuickActionType.Gift:
                actionText.text = Localization.Get( "赠送礼物");
                break;
            case QuickActionType.Friend:
                actionText.text = Localization.Get( "roomAddFriend");
                break;
            case QuickActionType.SayLove:
                actionText.text = Localization.Get( "向TA表白" );
                break;
            case QuickActionType.Change:
                actionText.text = Localization.Get( "魔法变身" );
                break;
            case QuickActionType.Track:
                actionText.text = Localization.Get( "踪影" );
                break;
            case QuickActionType.None:
                break;
            }

            // Positioning and activation come last, so the object only appears once its state and
            // label are set.
            CacheObj.transform.localPosition = pos;

            CacheObj.SetActive(true);
        }

        void OnClickBtn(GameObject go)
        {
            // Holds the raw role name; several branches replace it with the formatted prompt text.
            string name = m_RoomPlayerData.roleName;
            switch(m_ActionType)
            {
            case QuickActionType.Personal:
                // The blacklist check here and in later branches returns early, which also skips
                // the hide broadcast at the end, so the panel stays open.
                if(CSingleton<ClientFriend>.Singleton.IsInBlackList(m_RoomPlayerData.roleId))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get( "该玩家在您的黑名单中" ));
                    return;
                }
                CheckPersonalInfo();                
                break;
            case QuickActionType.Host:
                // The panel is deliberately kept open (see the check at the end) so AssionHostOK
                // or AssionHostCancel can act on it.
                name = string.Format(Localization.Get("IsPromoteHost"), name);
                UIMessageMgr.ShowMessageBox(MsgBoxType.OKAndCancel, name, AssionHostOK, AssionHostCancel );
                break;
            case QuickActionType.Kick:
                // Without courtyard home info this is a room kick gated by CheckPlayerCanKicked;
                // otherwise it is a home kick whose prompt embeds the name after "[-]" markers are
                // stripped.
                if(CSingleton<ClientCourtyard>.Singleton.CurHomeInfo == null)
                {
                    if(!CheckPlayerCanKicked(m_RoomPlayerData.vipLevel))
                        return;
                    name = string.Format(Localization.Get("IsConfirmKickPlayerOutRoom"), name);
                }
                else
                {
                    name = name.Replace("[-]", "");
                    name = string.Format(Localization.Get("您确定要将[EC5E5EFF]{0}[-]踢出家园吗？"), name);
                }
                UIMessageMgr.ShowMessageBox(MsgBoxType.OKAndCancel, name, KickPalyerOk, KickPlayerCancel );
                break;
            case QuickActionType.Chat:
                if(CSingleton<ClientFriend>.Singleton.IsInBlackList(m_RoomPlayerData.roleId))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get( "该玩家在您的黑名单中" ));
                    return;
                }
                // Passes the target's id, name, VIP level, VIP-hiding flag and sex type to the
                // chat window.
                ChatParam WndParam = new ChatParam( m_RoomPlayerData.roleId, m_RoomPlayerData.roleName, m_RoomPlayerData.vipLevel, m_RoomPlayerData.isHideVip, m_RoomPlayerData.sextype );
                UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world, false, WndParam );
                break;
            case QuickActionType.Action:
                if(CSingleton<ClientFriend>.Singleton.IsInBlackList(m_RoomPlayerData.roleId))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get( "该玩家在您的黑名单中" ));
                    return;
                }
                UIManager.ShowUISync(UIFlag.ui_room_common, UIFlag.ui_actioncard, UIFlag.none, false, m_RoomPlayerData.roleId);
                break;
            case QuickActionType.Gift:
                if(CSingleton<ClientFriend>.Singleton.IsInBlackList(m_RoomPlayerData.roleId))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get( "该玩家在您的黑名单中" ));
                    return;
                }
                UI_PresentGiftWnd.Content content = new UI_PresentGiftWnd.Content(m_RoomPlayerData.roleId, name,null);
                UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_present_gift, UIFlag.ui_world, false, content );
                break;
            case QuickActionType.Friend:
                if(CSingleton<ClientFriend>.Singleton.IsInBlackList(m_RoomPlayerData.roleId))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get( "该玩家在您的黑名单中" ));
                    return;
                }
                // The friend request is only broadcast with the full player data; another listener
                // performs it.
                Common.Messenger.Messenger<RoomPlayerData>.Broadcast("Str_OnFriendApplyClick", m_RoomPlayerData);
                break;
            case QuickActionType.Track:
                if(CSingleton<ClientFriend>.Singleton.IsInBlackList(m_RoomPlayerData.roleId))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get( "该玩家在您的黑名单中" ));
                    return;
                }
                UIManager.ShowUISync(UIFlag.ui_room_common,UIFlag.ui_track_quick, UIFlag.none, false, m_RoomPlayerData.roleId );
                break;
            case QuickActionType.SayLove:
                if(CSingleton<ClientFriend>.Singleton.IsInBlackList(m_RoomPlayerData.roleId))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get( "该玩家在您的黑名单中" ));
                    return;
                }
                UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_express_love, UIFlag.ui_world, false, m_RoomPlayerData.roleId );
                break;
            case QuickActionType.Change:
                if(CSingleton<ClientFriend>.Singleton.IsInBlackList(m_RoomPlayerData.roleId))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get( "该玩家在您的黑名单中" ));
                    return;
                }
                CheckMagicTransformation();
                break;
            default:
                // Any value not listed throws, while None does nothing and still reaches the hide
                // broadcast.
                throw new System.InvalidOperationException("Unknown action type: " + m_ActionType);
            case QuickActionType.None:
                break;
            }

            // Host is excluded because its confirm box still needs the panel; its callbacks close
            // or use it.
            if (QuickActionType.Host != m_ActionType)
            {
                Common.Messenger.Messenger.Broadcast( "RoomHideQuickOperationPanel" );
            }
        }

        /// <summary>
        /// Example: Kick set to false gives background "cantbg", icon "kick_cant" and a disabled
        /// collider, so the button takes no clicks.
        /// </summary>
        public void SetBtnState(bool isCanClick )
        {
            if( null != btnSpr && null != boxCollider)
            {
                btnSpr.spriteName = isCanClick ? canClick : cantClick;
                boxCollider.enabled = isCanClick;
                string btnImageName = m_ActionType.ToString().ToLowerInvariant() + (isCanClick ? "_can" : "_cant"); 
                m_Icon.spriteName = btnImageName;
            }	
        }

        /// <summary>
        /// Opens the personal-info window for the local player, or the other-player info window for
        /// anyone else.
        /// </summary>
        void CheckPersonalInfo()
        {
            if( null != m_RoomPlayerData )
            {
                if( m_RoomPlayerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    UIManager.ShowUISync(UIFlag.ui_personal_info_new);//跳转到个性资料页面
                }
                else
                {
                    UI_OtherPlayerInfoNewWnd.Create( UIFlag.none, m_RoomPlayerData.roleId, UIFlag.none );
                }
            }
        }

        /// <summary>
        /// The VIP rule applies only in Normal and StarSignRoom rooms; other room types always
        /// allow the kick. Example with threshold 5: a target at level 3 passes, a target at level
        /// 6 passes against own level 7, and fails against own level 4 with a tip.
        /// </summary>
        bool CheckPlayerCanKicked(uint otherLv)
        {
            CreateRoomType roomType = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType;
            if( roomType == CreateRoomType.Normal || roomType == CreateRoomType.StarSignRoom)
            {
                if( otherLv < Config_t_system_config.Singleton.VipLevelAntiKick ) return true;
                uint ownLv = CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel ;
                if( ownLv >= otherLv) return true;
                if( ownLv < otherLv)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("您的VIP等级 小于 该玩家，无法踢出房间"));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Looks the target up again by seat position, since the player may have left while the
        /// confirm box was open. The kick request is sent by position, and the panel is hidden
        /// either way.
        /// </summary>
        void KickPalyerOk()
        {
            if( null != m_RoomPlayerData )
            {
                if( null != CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetPlayerByPos( m_RoomPlayerData.rolePos) )
                {
                    CSingleton<ClientRoom>.Singleton.SendMsgKickPlayer((short)m_RoomPlayerData.rolePos );
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("PlayerHadQuitRoom"));
                }
                UIManager.HideUIWnd(UIFlag.ui_quick_action);
            }
        }

        void KickPlayerCancel()
        {
            UIManager.HideUIWnd(UIFlag.ui_quick_action);
        }

        /// <summary>
        /// The host change is sent by the quick-action window using the stored seat position; the
        /// panel is not hidden here.
        /// </summary>
        void AssionHostOK()
        {
            (UIManager.GetUIWnd(UIFlag.ui_quick_action) as UI_QucikActionWnd).SendChangeRoomHost((short)m_RoomPlayerData.rolePos);
        }

        void AssionHostCancel()
        {
            UIManager.HideUIWnd(UIFlag.ui_quick_action);
        }

        /// <summary>
        /// For the local player this opens the bag with the change-clothes view; for others it
        /// opens their info window.
        /// </summary>
        void CheckMagicTransformation()
        {
            if( null != m_RoomPlayerData )
            {
                if( m_RoomPlayerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_change_clothes);
                }
                else
                {
                    UI_OtherPlayerInfoNewWnd.Create( UIFlag.none, m_RoomPlayerData.roleId, UIFlag.none );
                }
            }
        }

        /// <summary>
        /// Destroys rather than deactivates, so a button instance is never reused after Hide.
        /// </summary>
        public void Hide()
        {
            GameObject.Destroy(CacheObj);
        }
    }
}
