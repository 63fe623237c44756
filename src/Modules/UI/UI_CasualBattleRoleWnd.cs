/*
 * Runs the casual-battle team room where players gather before matching, in a single or double
 * layout chosen by the bool that CreateView passes. On show, it loads the backgrounds, fills the
 * head slots from ClientCasualBattle's team info and opens the chat control. OnReadShow then
 * starts a coroutine that renders a 3D preview: the player's own model when playing solo or in
 * single mode, otherwise a couple built from the first two team members. Team updates refresh the
 * slots, rebuild the preview when that solo/couple choice changes, and react to matching starting.
 * Back leaves or dissolves the team, and the replies close the window.
 */
using UnityEngine;
using Common;
using ClientData;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using NewPlayer;

namespace Modules.UI
{

    /// <summary>
    /// 休闲竞技:房主选择角色房间
    /// </summary>
    public class UI_CasualBattleRoleWnd : UIWndBase
    {
        [SerializeField]
        private UITexture m_TextureBg;
        MainImageAssetItem m_BgAsset;

        [SerializeField]
        private UITexture m_TextureBgDouble;
        MainImageAssetItem m_BgDoubleAsset;

        [SerializeField]
        private UICharacterTextureCtrl m_CharacterCtrl;

        /// <summary>
        /// Size handed to CreateRoleCamera for the preview character, in both single and couple
        /// rendering.
        /// </summary>
        [SerializeField]
        private int m_Width = 900;
        [SerializeField]
        private int m_Height = 600;
        private UIPlayer m_selfCharacter;

        /// <summary>
        /// Added to this GameObject on the first couple render and reused afterwards; it owns the
        /// two-character preview.
        /// </summary>
        AnimationCouple m_animCouple;

        [SerializeField]
        private GameObject m_BtnBack;

        [SerializeField]
        private UISprite m_BtnStart;

        [SerializeField]
        private GameObject m_BtnGift;

        [SerializeField]
        private UISprite m_SpriteTitle;       
        [SerializeField]
        private GameObject m_Single;
        [SerializeField]
        private GameObject m_Double;

        [SerializeField]
        private GameObject m_SingleTips;
        [SerializeField]
        private GameObject m_DoubleTips;

        [SerializeField]
        private GameObject[] m_SingleHead;
        [SerializeField]
        private GameObject[] m_SingleHeadAdd;
        [SerializeField]
        private UI_PlayerHead[] m_SingleHeadInfo;

        [SerializeField]
        private GameObject[] m_DoubleHead;
        [SerializeField]
        private GameObject[] m_DoubleHeadAdd;
        [SerializeField]
        private UI_PlayerHead[] m_DoubleHeadInfo;

        /// <summary>
        /// Layout chosen for this opening, read from the window data in OnShowWnd.
        /// </summary>
        bool m_IsSingle;
        /// <summary>
        /// Whether the current preview shows one character; it is set at the start of
        /// YieldShowSelfCharacter and compared in UpdateTeamInfo to decide whether to rebuild.
        /// </summary>
        bool m_RenderSingle;
        /// <summary>
        /// Handle kept so that a running preview load can be stopped before a new one starts.
        /// </summary>
        Coroutine m_ShowCharacterCoroutine;

        #region 生命周期与调用顺序

        /// <summary>
        /// 提供UIID
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_casual_battle_role;
        }

        /// <summary>
        /// 创建面板
        /// </summary>
        public static void CreateView(EPVPType pVPType, UIFlag preID, UIFlag hideID)
        {
            // The second-to-last argument is the window data: true for single PvP, false
            // otherwise, read back as a bool in OnShowWnd.
            UIManager.ShowUISync(UIFlag.ui_casual_battle, UIFlag.ui_casual_battle_role, preID, false, pVPType == EPVPType.EPVPType_Single, hideID);
        }

        /// <summary>
        /// 在打开局部UI面板资源加载完成后立即调用，调用一次，对组件进行初始化时使用
        /// </summary>    
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnBack).onClick = OnClickBack;
            UIEventListener.Get(m_BtnStart.gameObject).onClick = OnClickStart;
            UIEventListener.Get(m_BtnGift).onClick = OnClickGift;

            SafeArea.AddComponent(transform.Find("Panel10/Anchor_TL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
        }

        /// <summary>
        /// 允许子类进行本地消息的注册
        /// </summary>
        public override void RegisterMessage()
        {
             base.RegisterMessage();
# region TeamInfo
            Messenger<GameMsg_S2C_PVP_LeaveTeamRes>.AddListener(ClientData.ClientCasualBattle.str_CallLevelTeamRes, CallLevelTeamRes);
             Messenger.AddListener(ClientData.ClientCasualBattle.str_UpdatePVPTeamInfo, UpdateTeamInfo);
             Messenger.AddListener(ClientData.ClientCasualBattle.str_CallLeaveTeamInfo, LeavePVPTeamInfo);
             Messenger<GameMsg_S2C_PVP_DissRoomRes>.AddListener(ClientData.ClientCasualBattle.str_CallDissRoomRes, DissRoomRes);
#endregion     
            Messenger.AddListener(ClientData.ClientCasualBattle.str_CallMatchSucRes, CallMatchSucRes);
        }

        /// <summary>
        /// 允许子类进行本地消息的移除
        /// </summary>
        public override void RemoveMessage()
        {
             base.RemoveMessage();
# region TeamInfo
             Messenger<GameMsg_S2C_PVP_LeaveTeamRes>.RemoveListener(ClientData.ClientCasualBattle.str_CallLevelTeamRes, CallLevelTeamRes);
             Messenger.RemoveListener(ClientData.ClientCasualBattle.str_UpdatePVPTeamInfo, UpdateTeamInfo);
             Messenger.RemoveListener(ClientData.ClientCasualBattle.str_CallLeaveTeamInfo, LeavePVPTeamInfo);
             Messenger<GameMsg_S2C_PVP_DissRoomRes>.RemoveListener(ClientData.ClientCasualBattle.str_CallDissRoomRes, DissRoomRes);
#endregion    
            Messenger.RemoveListener(ClientData.ClientCasualBattle.str_CallMatchSucRes, CallMatchSucRes);
        }

        /// <summary>
        /// 在每次打开局部UI面板时，立即调用,在OnShowWnd前调用
        /// </summary>       
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);            

            // ExData must be a bool, or the cast throws. It is set before RefreshPlayer and before
            // the preview coroutine, both of which read m_IsSingle.
            m_IsSingle = (bool)wndData.ExData;            

            m_BgAsset = new MainImageAssetItem("CasualBattle/", "bg_casual_battle", true, false);
            m_BgAsset.Load(delegate()
                {
                    m_TextureBg.mainTexture = m_BgAsset.TexObject;
                });

            // The double background is loaded only in the double layout, which is why OnHideWnd
            // checks it for null.
            if (!m_IsSingle)
            {
                m_BgDoubleAsset = new MainImageAssetItem("CasualBattle/", "bg_double", true, false);
                m_BgDoubleAsset.Load(delegate()
                    {
                        m_TextureBgDouble.mainTexture = m_BgDoubleAsset.TexObject;
                    });
            }

            m_Single.SetActive(m_IsSingle);
            m_Double.SetActive(!m_IsSingle);

            m_SingleTips.SetActive(m_IsSingle);
            m_DoubleTips.SetActive(!m_IsSingle);

            m_SpriteTitle.spriteName = m_IsSingle ? "title_single" : "title_double";


            RefreshPlayer();

            // The chat control opened here is hidden again by CloseView.
            UI_Chat_Ctrl.CreateView(null);
        }

        /// <summary>
        /// 刷新邀请的玩家信息
        /// </summary>
        private void RefreshPlayer()
        {
            // The slot count follows the add-button array of the active layout, so that layout's
            // head and info arrays must be at least as long. Slot i shows GetRoleInfo(i) as a
            // filled head when present, otherwise as the add button.
            int count = m_IsSingle ? m_SingleHeadAdd.Length : m_DoubleHeadAdd.Length;
            for (int i = 0; i < count; i++)
            {
                CasualBattlePlayerInfo info = ClientCasualBattle.Singleton.GetRoleInfo(i);
                if (info != null)
                {
                    if (m_IsSingle)
                    {
                        m_SingleHeadInfo[i].Reset(info.RoleID, info.SereverID, info.VipLevel, info.RoleSex, info.basePlayerInfo.m_strName, info.basePlayerInfo.m_nLev, info.basePlayerInfo.m_nHeadFrame);
                    }
                    else
                    {
                        m_DoubleHeadInfo[i].Reset(info.RoleID, info.SereverID, info.VipLevel, info.RoleSex, info.basePlayerInfo.m_strName, info.basePlayerInfo.m_nLev, info.basePlayerInfo.m_nHeadFrame);
                    }
                }

                if (m_IsSingle)
                {
                    m_SingleHead[i].SetActive(info != null);
                    m_SingleHeadAdd[i].SetActive(info == null);
                    // Assigning onClick replaces any earlier handler, so repeated refreshes do not
                    // stack listeners.
                    UIEventListener.Get(m_SingleHeadAdd[i]).onClick = OnClickHeadAdd;
                }
                else
                {
                    m_DoubleHead[i].SetActive(info != null);
                    m_DoubleHeadAdd[i].SetActive(info == null);
                    UIEventListener.Get(m_DoubleHeadAdd[i]).onClick = OnClickHeadAdd;
                }
            }

            // Only the team leader sees the start button.
            m_BtnStart.gameObject.SetActive(ClientCasualBattle.Singleton.m_PvpTeamInfo.selfIsLeader);            
        }

        private void UpdateTeamInfo()
        {
            EPVPState state = ClientCasualBattle.Singleton.m_PvpTeamInfo.state;
            // States other than invite and matching are ignored here.
            switch (state)
            {
                case EPVPState.EPVPState_Invite:                    
                    RefreshPlayer();
                    // A double room with only one member still renders a single character. For
                    // example, a double room going from one to two members flips this from true to
                    // false and triggers a rebuild, while changes that keep the same choice leave
                    // the running preview alone.
                    bool isRenderSingle = m_IsSingle || ClientCasualBattle.Singleton.m_PvpTeamInfo.listPlayer.Count <= 1;
                    if (m_RenderSingle != isRenderSingle)
                    {
                        if (m_ShowCharacterCoroutine != null) StopCoroutine(m_ShowCharacterCoroutine);
                        m_ShowCharacterCoroutine = StartCoroutine(YieldShowSelfCharacter());
                    }
                    // Returning to the invite state also closes the matching wait window.
                    UIManager.HideUIWnd(UIFlag.ui_casual_battle_wait);
                    break;
                case EPVPState.EPVPState_Matching:
                    if (!NoviceGuide.IsRunning)/*强制进入匹配后，无需弹窗，匹配到选曲层直接进入*/
                    {
                        UIManager.ShowUISync(UIFlag.ui_casual_battle, UIFlag.ui_casual_battle_wait, UIFlag.none, false, null, UIFlag.ui_casual_battle_mode);
                    }
                    else
                    {
                        UIManager.HideUIWnd(UIFlag.ui_casual_battle_mode);                        
                    }                    
                    break;
            }            
        }

        public override void OnReadShow()
        {
            base.OnReadShow();

            // The first preview of each opening is built here rather than in OnShowWnd.
            m_ShowCharacterCoroutine = StartCoroutine(this.YieldShowSelfCharacter());
        }

        IEnumerator YieldShowSelfCharacter()
        {            
            // Recorded before loading, so UpdateTeamInfo compares against the mode being built
            // rather than the one already on screen.
            m_RenderSingle = m_IsSingle || ClientCasualBattle.Singleton.m_PvpTeamInfo.listPlayer.Count <= 1;

            bool isLoad = false;
            // Any earlier preview character is destroyed first, so only one stays alive.
            if (m_selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_selfCharacter.number);
                m_selfCharacter = null;
            }

            if (m_RenderSingle)
            {
                uint selfMoldelId = ClientPlayer.Singleton.RoleInfo.ModelID;
                // The solo preview uses the local player's model and currently equipped clothes,
                // not team data.
                List<ClientItemData> selfcloths = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();

                AppInterface.GUIModule.ShowUIPlayer(selfMoldelId, selfcloths, (UIPlayer result) =>
                    {
                        isLoad = true;
                        m_selfCharacter = result;
                        m_selfCharacter.CreateRoleCamera(m_Width, m_Height);
                        m_CharacterCtrl.TargetPlayer = m_selfCharacter;
                    }, null, false, true, true);
            }
            else
            {
                // The couple component is added once and kept for later rebuilds.
                if (m_animCouple == null)
                {
                    m_animCouple = gameObject.AddComponent<AnimationCouple>();
                }

                // This branch is reached only when the team list held more than one player, so
                // entries 0 and 1 exist at that point.
                List<CasualBattlePlayerInfo> playerInfos = ClientCasualBattle.Singleton.m_PvpTeamInfo.listPlayer;
                //重置动作（看是否有使用的双人动作集合）
                CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(() =>
                {
                    // The listener is cleared at once, so this callback runs only once per
                    // rebuild.
                    CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(null);
                    // The preview texture is hidden while the couple loads and shown again in the
                    // load callback.
                    m_CharacterCtrl.ui_Tx.enabled = false;

                    m_animCouple.Reset(playerInfos[0].m_ModelID, playerInfos[0].GetEquipItems(), playerInfos[1].m_ModelID, playerInfos[1].GetEquipItems(), CSingleton<ClientCouple>.Singleton.UsedCoupleActions, delegate()
                        {
                            isLoad = true;
                            m_selfCharacter = m_animCouple.Character;
                            m_selfCharacter.CreateRoleCamera(m_Width, m_Height);
                            m_CharacterCtrl.TargetPlayer = m_selfCharacter;
                            m_CharacterCtrl.ui_Tx.enabled = true;
                        }, false);
                });
            }
            // The coroutine yields once per frame until one of the load callbacks sets isLoad; if
            // none runs, it keeps waiting until it is stopped.
            while (!isLoad)
            {
                yield return null;
            }
        }

        /// <summary>
        /// 在每次隐藏局部UI面板时，立即调用，只会在OnHideWnd后调用
        /// </summary>      
        public override void OnHideWnd()
        {
            // Hiding releases both backgrounds, the preview character and the couple renderer;
            // OnShowWnd and OnReadShow create new ones on the next open.
            if (m_BgAsset != null)
            {
                m_BgAsset.Destroy();
                m_BgAsset = null;
            }

            if (m_BgDoubleAsset != null)
            {
                m_BgDoubleAsset.Destroy();
                m_BgDoubleAsset = null;
            }

            if (m_selfCharacter != null)
            {
                m_selfCharacter.Destroy();
                m_selfCharacter = null;
            }

            // The Unity object test is false both for null and for a destroyed component.
            if (m_animCouple)
            {
                m_animCouple.DestroyUICharacter();
                m_animCouple = null;
            }
            base.OnHideWnd();
        }

        void OnClickBack(GameObject go)
        {
            PVPTeamInfo info = CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo;
            // With more than one member, a confirmation is shown first: the leader's choice
            // dissolves the whole team, a member's only leaves it, and cancelling does nothing. A
            // player who is alone leaves without a prompt.
            if (info.listPlayer.Count > 1)//多人组队中
            {
                if (info.selfIsLeader)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("返回会解散当前的匹配队伍，是否继续"), () =>
                    {
                        // The reply arrives in DissRoomRes.
                        ClientCasualBattle.Singleton.SendMsgPVPDissRoom(false);                                       
                    }, () =>
                    {                                        
                        return;
                    });
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("返回会退出当前的匹配队伍，是否继续"), () =>
                    {
                        SendMsgPVPLevelTeam();
                    }, () =>
                    {                                        
                        return;
                    });
                }
            }
            else
            {
                // The reply arrives in CallLevelTeamRes, which closes the window on success.
                SendMsgPVPLevelTeam();
            }
        }
		
		void SendMsgPVPLevelTeam()
        {
			//防止本方扫描完毕，对方未扫描完毕，回退，加其他好友，此时会崩溃（原服务器有操作性质的才会验证，这里是故意要改回匹配的状态）
			//在TaskSocket==》EndConnect会处理网络掉线等情况		
			ClientCasualBattle.Singleton.SendMsgPVPLevelTeam();
        }

        void DissRoomRes(GameMsg_S2C_PVP_DissRoomRes msg)
        {
            // Code 0 means the team was dissolved: a tip is shown and the window returns to the
            // previous one. Any other code is shown as an error tip and the window stays open.
            if (msg.m_nMsgCode == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的匹配队伍已解散"));
                CloseView();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
        }
		
		void LeavePVPTeamInfo()
        {
            // One tip is shown for each role name that GetLeaveRoles returns.
            List<string> nameList = ClientCasualBattle.Singleton.GetLeaveRoles();
            for (int i = 0, count = nameList.Count; i < count; i++)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("{0}已离队"), nameList[i]));
            }
        }

        /// <summary>
        /// 回包
        /// </summary>
        void CallLevelTeamRes(GameMsg_S2C_PVP_LeaveTeamRes msg)
        {
            // A successful leave closes the room; any other code is shown as a tip.
            if (msg.m_nMsgCode == 0)
            {
                CloseView();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
        }

        void CloseView()
        {
            // Hides the chat control opened in OnShowWnd before going back to the previous window.
            UIManager.HideUIWnd(UIFlag.ui_chat_ctrl);
            UIManager.ShowUISync(PreUIID, UIFlag.none, null, UIID);
        }

        void OnClickStart(GameObject go)
        {
            // Checked again here even though the button is hidden for non-leaders.
            if (ClientCasualBattle.Singleton.m_PvpTeamInfo.selfIsLeader)
            {
                UIManager.ShowUISync(UIFlag.ui_casual_battle, UIFlag.ui_casual_battle_mode, UIFlag.none, false, null, UIFlag.ui_casual_battle_mode);
            }
        }

        void OnClickGift(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_casual_battle, UIFlag.ui_match_reward_preview, UIFlag.none, false, null, UIFlag.none);
        }

        void OnClickHeadAdd(GameObject go)
        {
            // Any empty slot opens the friend-invite window for PvP; which slot was clicked is not
            // used.
            UI_InviteFriendWnd.CreateUI(EInviteEntry.PVP);
        }

        #region RecvMsg

        /// <summary>
        /// 匹配选曲
        /// </summary>
        private void CallMatchSucRes()
        {
            // Runs when matching succeeds and moves on to song selection.
            UI_CasualBattleChooseMusicWnd.Create();
        }

        #endregion

        #endregion

        /// <summary>
        /// 重置UI面板的数据
        /// </summary>
        public override void ResetUIData()
        {
            // Hides this window together with the wait, mode and reward-preview windows it may
            // have opened.
            UIManager.HideUIWnd(m_UIID, UIFlag.ui_casual_battle_wait, UIFlag.ui_casual_battle_mode, UIFlag.ui_match_reward_preview);
        }
    }
}
