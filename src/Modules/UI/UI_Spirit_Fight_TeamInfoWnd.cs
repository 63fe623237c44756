/*
 * Shows the team lobby for a spirit fight chapter. OnShowWnd reads an invite role ID, loads the
 * backgrounds, and either asks the server for team info, whose reply leads to InitTeamInfo, or
 * builds the view right away. OnNotifyTeam is the shared refresh used by InitTeamInfo and by
 * server team notifications. It stores the team, treats the first listed player as master, redraws
 * player cells only when the player count changes, and colours the start button. The start button
 * has two roles: the master starts the fight once a teammate is ready, and any other player
 * toggles the ready state after a power check. Server replies arrive through Messenger events
 * registered in RegisterMessage.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using System.Collections.Generic;

namespace Modules.UI
{
    public class UI_Spirit_Fight_TeamInfoWnd : UIWndBase
    {
        [SerializeField]
        private UITextureEx m_TexBg;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject m_BtnHelp;
        [SerializeField]
        private GameObject m_BtnSetting;

        [SerializeField]
        private UITextureEx m_TexLeftBg;
        [SerializeField]
        private UILabel m_LblDes;
        [SerializeField]
        private UISprite m_BtnStart;
        [SerializeField]
        private UISprite m_SpritePower;
        [SerializeField]
        private UILabel m_LblState;
        [SerializeField]
        private UILabel m_LblPower;

        [SerializeField]
        private GameObject m_BtnTeam;
        [SerializeField]
        private UILabel m_LblCurTeam;
        [SerializeField]
        private GameObject m_BtnShop;
        [SerializeField]
        private GameObject m_BtnBag;
        [SerializeField]
        private GameObject m_BtnChat;

        [SerializeField]
        private UI_Cell_Spirit_Fight_TeamInfo_Player[] m_Players;

        /// <summary>
        /// The team seen last; it stays null until the first OnNotifyTeam, which relies on that
        /// null to redraw the cells.
        /// </summary>
        SpriteTeamInfo m_SpriteTeam = null;
        /// <summary>
        /// True when the local player is the first entry in the team's player list.
        /// </summary>
        bool m_IsMaster = false;
        bool m_IsReady = false;

        /// <summary>
        /// Both flags are set only in the master branch of OnNotifyTeam and are read only by the
        /// master path of OnClickStart.
        /// </summary>
        bool m_IsTwoPlayer = false;
        bool m_IsAllReady = false;

        /// <summary>
        /// Comes from OnShowWnd's ExData; 0 means no role.
        /// </summary>
        uint m_InviteID = 0;

        /// <summary>
        /// Both parameters default to zero or none, so a plain call opens the lobby with no invite.
        /// </summary>
        public static void Create(uint inviteID = 0, UIFlag hideFlag = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_team_info, UIFlag.none, false, inviteID, hideFlag);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_fight_team_info;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnStart.gameObject).onClick = OnClickStart;

            UIEventListener.Get(m_BtnTeam).onClick = OnClickTeam;
            UIEventListener.Get(m_BtnSetting).onClick = OnClickSetting;

            UIEventListener.Get(m_BtnShop).onClick = OnClickShop;
            UIEventListener.Get(m_BtnBag).onClick = OnClickBag;
            UIEventListener.Get(m_BtnChat).onClick = OnClickChat;

            UIEventListener.Get(m_BtnHelp).onClick = (go) => UI_Help.Create(HelpType.SpiritBattle);
            
            // The anchors are found by hierarchy path, so renaming those prefab children breaks
            // the lookups.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_6/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_6/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("panel_5/Left"), ESafeArea.Left);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Common.Messenger.Messenger.AddListener("Str_OnSpriteFightQuitTeamRes", OnQuitTeamRes);
            Common.Messenger.Messenger<bool>.AddListener("Str_OnSpriteFightChangeStateRes", OnChangeStateRes);
            Common.Messenger.Messenger<byte>.AddListener("Str_OnSpriteFightChangePresetRes", OnChangePresetRes);

            Common.Messenger.Messenger<SpriteTeamInfo>.AddListener("Str_OnSpriteFightNotifyTeam", OnNotifyTeam);
            Common.Messenger.Messenger<GameMsg_S2C_GetRoleSpriteTeamInfoRes>.AddListener("Str_OnGetRoleSpriteTeamInfo", OnGetRoleSpriteTeamInfoRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Common.Messenger.Messenger.RemoveListener("Str_OnSpriteFightQuitTeamRes", OnQuitTeamRes);
            Common.Messenger.Messenger<bool>.RemoveListener("Str_OnSpriteFightChangeStateRes", OnChangeStateRes);
            Common.Messenger.Messenger<byte>.RemoveListener("Str_OnSpriteFightChangePresetRes", OnChangePresetRes);

            Common.Messenger.Messenger<SpriteTeamInfo>.RemoveListener("Str_OnSpriteFightNotifyTeam", OnNotifyTeam);
            Common.Messenger.Messenger<GameMsg_S2C_GetRoleSpriteTeamInfoRes>.RemoveListener("Str_OnGetRoleSpriteTeamInfo", OnGetRoleSpriteTeamInfoRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Unboxing requires a boxed uint; an int or any other type throws.
            m_InviteID = (uint)wndData.ExData;

            m_TexBg.SetMainTexture("SpiritImage/", "bg_spirit_fight_teamInfo", true, false, false);
            m_TexLeftBg.SetMainTexture("SpiritImage/", "bg_teamInfo_left", true, false, false);

            // When trainer info is not initialized yet, the team is built later in
            // OnGetRoleSpriteTeamInfoRes; otherwise it is built immediately from the cached team.
            if (!ClientSpirit.Singleton.IsInitSpiritTrainerInfo)
            {
                ClientSpirit.Singleton.SendGetRoleSpriteTeamInfo();
            }
            else
            {
                InitTeamInfo();
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        void OnClickClose(GameObject go)
        {
            // A non-master whose state is 1 (ready) is stopped from leaving until ready is
            // cancelled; the master leaves directly. The quit reply opens the find-team window and
            // hides this one.
            if (!m_IsMaster)
            {
                var info = m_SpriteTeam.m_listPlayer.Find(s => s.m_PlayerBaseInfo.m_nRoleID == ClientPlayer.Singleton.RoleInfo.RoleID);
                if (info.m_nPlayerState == 1)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("请先取消准备状态"));
                    return;
                }
            }

            ClientSpirit.Singleton.SendMsgPVPSpriteQuitTeam();
        }

        void OnQuitTeamRes()
        {
            UI_Spirit_Fight_FindTeamWnd.Create(false, UIFlag.none, m_UIID);
        }

        void OnGetRoleSpriteTeamInfoRes(GameMsg_S2C_GetRoleSpriteTeamInfoRes res)
        {
            InitTeamInfo();
        }

        void InitTeamInfo()
        {
            // Uses the client's cached team rather than a server payload, then stores the
            // chapter's area ID on ClientSpirit.
            OnNotifyTeam(ClientSpirit.Singleton.spriteTeamInfo);

            var chapter = Config_t_spirit_fight_chapter.Singleton.GetConfig(ClientSpirit.Singleton.spriteTeamInfo.m_set.m_nChapterID);
            ClientSpirit.Singleton.areaId = chapter.f_AreaID;
        }

        void InitInvite()
        {
            if (m_InviteID != 0)
            {
                List<uint> roles = new List<uint>();
                roles.Add(m_InviteID);
                ClientSpirit.Singleton.SendMsgPVPSpriteInvitePlayer(roles);
            }
        }

        void OnClickStart(GameObject go)
        {
            // The master needs more than one player and at least one other player in state 1
            // before the start request is sent.
            if (m_IsMaster)
            {
                if (!m_IsTwoPlayer)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("需要有队友才可开始挑战"));
                    return;
                }

                if (!m_IsAllReady)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("队友还未准备"));
                    return;
                }

                ClientSpirit.Singleton.SendMsgPVPSpriteStart();
            }
            else
            {
                // A non-master needs power of at least f_TeamConsumes, so equal power is enough.
                // The request sends the opposite of the current ready flag, and the reply updates
                // m_IsReady through OnChangeStateRes.
                var cost = ClientSpirit.Singleton.SpiritTrainerInfo.m_nPower;
                var maxCost = Config_t_spirit_fight_chapter.Singleton.GetConfig(m_SpriteTeam.m_set.m_nChapterID).f_TeamConsumes;
                if (cost >= maxCost)
                {
                    ClientSpirit.Singleton.SendMsgPVPSpriteChangeState(!m_IsReady);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("副本体力不足，是否购买"), () =>
                        {
                            UI_BuyGoldWnd.Create(UI_BuyGoldWnd.CurrencyType.BattleApt);
                        }
                    );
                }
            }
        }

        void OnChangeStateRes(bool isReady)
        {
            m_IsReady = isReady;
            RefreshState(m_IsReady);
        }

        void RefreshState(bool isReady)
        {
            // The master always gets the 开始 key; other players get 取消 while ready and 准备
            // otherwise.
            m_LblState.text = m_IsMaster ? Localization.Get("开始") : (isReady ? Localization.Get("取消") : Localization.Get("准备"));
        }

        void OnClickSetting(GameObject go)
        {
            // The create-team window opens in settings mode, prefilled with the current chapter's
            // area, group and difficulty, the team flag and the current trainer team ID.
            var chapter = Config_t_spirit_fight_chapter.Singleton.GetConfig(m_SpriteTeam.m_set.m_nChapterID);
            UI_Spirit_Fight_CreateTeamWnd.Create(new SpiritCreateTeamExData()
            {
                m_bTeam = ClientSpirit.Singleton.spriteTeamInfo.m_set.m_bTeam,
                m_PresentID = ClientSpirit.Singleton.CurTrainerTeamId,
                m_Setting = ESpriteTeamSetting.ESpriteTeamSetting_Setting,
                Area = chapter.f_AreaID,
                Group = chapter.f_ChapterGroup,
                Diff = chapter.f_ChapterDifficulty,
            });
        }

        void OnClickTeam(GameObject go)
        {
            UI_Spirit_Team_Edit.Create(true);
        }

        void OnClickBag(GameObject go)
        {
            UI_SpiritCultivateWnd.Create(UIFlag.none);
        }

        void OnClickChat(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world);
        }

        void OnClickShop(GameObject go)
        {
            UI_SpiritExchangeWnd.CreateUI();
        }

        void OnChangePresetRes(byte presetID)
        {
            // The label is the localized 队伍 prefix followed by the capital-number form of the
            // preset ID.
            m_LblCurTeam.text = string.Format("{0}{1}", Localization.Get("队伍"), ClientSpirit.Singleton.GetStringNumberCapital(presetID));
        }

        void OnNotifyTeam(SpriteTeamInfo spriteTeam)
        {
            bool bNew = false;
            // Cells are redrawn on the first call or when the player count changes. For example,
            // going from 1 to 2 players redraws them, but a ready change with the same count only
            // refreshes the labels and the button.
            if (m_SpriteTeam == null || m_SpriteTeam.m_listPlayer.Count != spriteTeam.m_listPlayer.Count)
            {
                bNew = true;
            }
            m_SpriteTeam = spriteTeam;
            var f_BattleID = m_SpriteTeam.m_set.m_nChapterID;
            var chapter = Config_t_spirit_fight_chapter.Singleton.GetConfig(f_BattleID);
            var areaCfg = Config_t_spirit_fight_area.Singleton.GetConfig(chapter.f_AreaID);
            m_LblDes.text = string.Format("{0}-{1}-{2}", areaCfg.f_AreaName, chapter.f_ChapterName, chapter.f_ChapterDifficultyName);

            // The list must be non-empty, because its first entry is taken as the master.
            var masterID = m_SpriteTeam.m_listPlayer[0].m_PlayerBaseInfo.m_nRoleID;
            m_IsMaster = masterID == ClientPlayer.Singleton.RoleInfo.RoleID;

            if (bNew)
            {
                for (int i = 0, imax = m_Players.Length; i < imax; ++i)
                {
                    // Slots beyond the player count receive null so they show as empty.
                    m_Players[i].SetInfo(i, i < m_SpriteTeam.m_listPlayer.Count ? m_SpriteTeam.m_listPlayer[i] : null);
                    m_Players[i].SetInfoExtra(masterID, i < m_SpriteTeam.m_listPlayer.Count ? m_SpriteTeam.m_listPlayer[i] : null);
                }
            }

            // The local player is expected in the list; info is dereferenced without a check.
            var info = m_SpriteTeam.m_listPlayer.Find(s => s.m_PlayerBaseInfo.m_nRoleID == ClientPlayer.Singleton.RoleInfo.RoleID);
            m_LblPower.text = chapter.f_TeamConsumes.ToString();
            RefreshState(info.m_nPlayerState == 1);
            OnChangePresetRes(info.m_spriteRole.m_nPresetID);

            if (m_IsMaster)
            {
                // The count covers only other players in state 1. With [master, B ready], the
                // count is 1, so m_IsAllReady is true.
                var prepareList = m_SpriteTeam.m_listPlayer.FindAll(s => s.m_PlayerBaseInfo.m_nRoleID != ClientPlayer.Singleton.RoleInfo.RoleID && s.m_nPlayerState == 1);
                m_IsAllReady = prepareList.Count > 0;
                m_IsTwoPlayer = m_SpriteTeam.m_listPlayer.Count > 1;

                // The start button, power icon and label outline are dimmed unless the master has
                // a teammate and one of them is ready.
                m_BtnStart.color = m_IsTwoPlayer && m_IsAllReady ? Color.white : Color.black;
                m_SpritePower.color = m_IsTwoPlayer && m_IsAllReady ? Color.white : Color.black; ;
                m_LblState.effectStyle = m_IsTwoPlayer && m_IsAllReady ? UILabel.Effect.Outline8 : UILabel.Effect.None;
            }
            else
            {
                // For non-masters the button always stays fully coloured, since it toggles the
                // ready state.
                m_BtnStart.color = Color.white;
                m_SpritePower.color = Color.white;
                m_LblState.effectStyle = UILabel.Effect.Outline8;
            }
        }
    }

}
