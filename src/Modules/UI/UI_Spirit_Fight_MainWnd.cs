/*
 * Drives the heads-up display of a two-player team battle against a single boss. Server sync
 * messages arrive through Messenger and become HP and MP bars, floating damage and heal numbers,
 * buff icons, skill cooldowns and animation states in the current SpiritBattleRoom. OnShowWnd
 * builds the boss panel and the local player's skill cells from the chapter, monster and skill
 * config tables. OnReadShow starts a coroutine that waits for the battle-start message, then runs
 * a five-second intro and creates a top HP bar per role. Handlers share the isFighting, gameOver
 * and showTimeIng flags, and most return early once isFighting is false, which happens when the
 * settlement window opens or the player confirms leaving. The local player's show time and the
 * boss's show time both hide the main controls until the matching end message restores them, and
 * the reward message closes out the fight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using Room;
using SpriteBattle;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Spirit_Fight_MainWnd : UIWndBase
    {
        /// <summary>
        /// Boss panel widgets. In each two-element array below, index 0 is the boss's normal skill
        /// and index 1 its show-time skill, matching m_BossSkillCell as OnShowWnd fills it.
        /// </summary>
        [Header("boss")]
        [SerializeField] private UITextureEx m_TexHead;
        [SerializeField] private UISlider m_SliderHp;
        [SerializeField] private UILabel m_LblHp;
        [SerializeField] private UISlider m_SliderMp;
        [SerializeField] private UILabel m_LblMp;
        [SerializeField] private UIGrid m_BossBuffGrid;
        [SerializeField] private GameObject m_BossBuffCell;
        [SerializeField] private UIGrid m_BossBuffSkill;
        [SerializeField] private UI_Cell_Spirit_Fight_Skill[] m_BossSkillCell;
        [SerializeField] private GameObject BossSkillTips;
        [SerializeField] private UITextureEx[] BossSkillTipsIcon;
        [SerializeField] private UILabel[] BossSkillTipsName;
        [SerializeField] private UILabel[] BossSkillTipsDes;
        [SerializeField] private UILabel[] BossSkillTipsLv;
        /// <summary>
        /// Holds one cell per boss buff effect id currently shown in m_BossBuffGrid; ShowBossBuff
        /// never adds a second cell for the same id.
        /// </summary>
        private List<UI_Cell_Character_Buff> BossBuffList = new List<UI_Cell_Character_Buff>();
        /// <summary>
        /// Local player widgets: the energy button and bar, the back and chat buttons, the
        /// countdown, the skill grid with its cell prefab, and the control groups that
        /// InteractiveSwitch toggles together.
        /// </summary>
        [Header("role")]
        [SerializeField] private GameObject m_BtnEngery;
        [SerializeField] private UISlider m_SliderEngery;
        [SerializeField] private UILabel m_LblEngery;
        [SerializeField] private GameObject m_ShowTime;
        [SerializeField] private GameObject m_BtnBack;
        [SerializeField] private UI_LabelCountDown m_CutDown;
        [SerializeField] private UILabel m_LblChapter;
        [SerializeField] private UIGrid m_Grid;
        [SerializeField] private GameObject m_CellPrefab;
        [SerializeField] private GameObject m_BtnChat;
        [SerializeField] private GameObject m_Bottom;
        [SerializeField] private GameObject m_BottomLeft;
        [SerializeField] private GameObject m_BottomRight;
        [SerializeField] private GameObject m_TopRight;
        [SerializeField] private GameObject m_StartBattleTime;
        [SerializeField] private UI_Spirit_Battle_Num m_Wnd_FontNum;
        [SerializeField] private UI_Spirit_Fight_ShowTime m_PlayerShowTimeGame;
        [SerializeField] private UI_Spirit_Battle_HpBuff m_Wnd_ShowHpBuff;
        [SerializeField] private UI_Spirit_Batttle_Buff_Info m_Wnd_ShowBuffName;
        /// <summary>
        /// Added to the anchor position where floating numbers appear: over a role's top HP bar, or
        /// over the boss's cached UI position.
        /// </summary>
        [SerializeField] private Vector3 m_RoleTopUIOffset;
        [SerializeField] private Vector3 m_BossTopUIOffset;
        
        
        
        /// <summary>
        /// Fetched in OnShowWnd; holds the boss controller, both character models, the stage,
        /// effects and sounds that the handlers drive.
        /// </summary>
        SpiritBattleRoom spiritBattleRoom;
        /// <summary>
        /// Boss maximum HP from the monster config, used as the denominator of the HP bar.
        /// </summary>
        private uint totalMonsterHP;
        /// <summary>
        /// Last boss HP received. SpriteBattleReward reads it to choose between settling at once
        /// and playing the boss death effect first.
        /// </summary>
        private uint bossHp;
        /// <summary>
        /// Energy as sent by the server, treated as 0 to 100; a show-time request is only sent at
        /// 100 or more.
        /// </summary>
        private float m_RoleEngery;
        /// <summary>
        /// Passed as the last argument of the single-number ShowNum overload in UpdateNum.
        /// </summary>
        private const float numRandomDis = 60;
        /// <summary>
        /// True from ShowTimeExpress until RoleShowTimeEnd or the reward. While set, boss hits play
        /// the show-time effect and do not trigger normal attack animations.
        /// </summary>
        private bool showTimeIng = false;
        /// <summary>
        /// Set by GmaeOver and cleared in OnShowWnd; while set, boss damage syncs are dropped and
        /// ShowTimeRes does nothing.
        /// </summary>
        bool gameOver = false;

        /// <summary>
        /// Handle of the effect played on the energy button at full energy. A non-null value means
        /// it is already playing, so UpdateEngery does not start a second copy.
        /// </summary>
        private SpriteBattle.BattleEffectModes bEffectEngery;
        /// <summary>
        /// Set when a show-time request is sent and cleared when the local player's start response
        /// arrives, so repeated clicks send only one request.
        /// </summary>
        private bool clickShowTimeEd = false;
        /// <summary>
        /// Passed to the show-time intro effect and subtracted from the configured show-time
        /// duration before the mini-game starts.
        /// </summary>
        private float playerSTBefTime = 1.5f;
        
        /// <summary>
        /// Stored by BattleStartRes; BeginToBattleStart polls it every frame and sets it back to
        /// null after building the top HP bars.
        /// </summary>
        GameMsg_P2C_PVP_Sprite_StartToBattle callStartToBattle;
        
        /// <summary>
        /// Local player's skill cells in the order OnShowWnd creates them; OnClickSkill accepts
        /// only cells from this list.
        /// </summary>
        List<UI_Cell_Spirit_Fight_Skill> listSkills;

        /// <summary>
        /// Set in OnShowWnd and cleared when the settlement window opens or the player confirms
        /// leaving. Nearly every message handler returns early while it is false.
        /// </summary>
        private bool isFighting;

        /// <summary>
        /// Set when the local player's HP reaches zero in SpriteSyncWarRank. After that the
        /// show-time button only shows a tip.
        /// </summary>
        private bool selfIsDie;

        /// <summary>
        /// Top-left anchor, hidden in OnShowWnd and shown only once the start intro in
        /// BeginToBattleStart has finished.
        /// </summary>
        private GameObject anchorTL;
        
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_fight_main;
        }

        /// <summary>
        /// Hooks the three buttons and adds SafeArea components to four corner anchors found by
        /// path under Panel_1. Transform.Find returns null for a renamed node, so the anchorTL
        /// lookup would then throw.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnBack).onClick = OnClickBack;
            UIEventListener.Get(m_BtnChat).onClick = OnClickChat;
            UIEventListener.Get(m_BtnEngery).onClick = OnClickShowTime;
            
            anchorTL = transform.Find("Panel_1/Anchor_TL").gameObject;
            SafeArea.AddComponent(transform.Find("Panel_1/LeftBottom"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_1/BottomRight"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_1/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_1/TopRight"), ESafeArea.Right);
        }

        /// <summary>
        /// Each listener added here has a RemoveListener twin in RemoveMessage with the same key
        /// and handler. A new message must be added to both, or its handler stays subscribed after
        /// RemoveMessage runs.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_P2C_PVP_Sprite_SyncWarRankNpc>.AddListener(
                "Str_NPCDataNotify", NPCDataUpdate);
            
            Messenger.AddListener("Str_BossShowTime", BossShowTime);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncTeamRole>.AddListener(
                "Str_UpdateTeamRoleData", UpdateTeamRoleData);

            Messenger<GameMsg_S2C_PVP_Sprite_Reward>.AddListener(
                "Str_SpriteBattleReward", SpriteBattleReward);
            Messenger<GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes>.AddListener(
                "Str_SpriteBattleRoleShowTime",RoleShowTimeStartRes);
            
            Messenger<GameMsg_P2C_PVP_Sprite_SyncWarRank>.AddListener(
                "Str_SpriteBattleSyncWarRank",SpriteSyncWarRank);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncAddBuff>.AddListener(
                "Str_SpriteSyncAddBuff",SpriteSyncAddBuff);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncDelBuff>.AddListener(
                "Str_SpriteSyncDelBuff", SpriteSyncDelBuff);
            
            Messenger<bool>.AddListener("Str_SpriteSyncAutoGame", SyncAutoGame);
            Messenger<byte>.AddListener("Str_SpriteSyncGameSpeed", SyncGameSpeed);
            Messenger<GameMsg_P2C_PVP_Sprite_StartToBattle>.AddListener("Str_SpriteBattleStart", BattleStartRes);
            
            Messenger<GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart>.AddListener("Str_SpriteSyncAutoGameShowtimeStart", SyncAutoGameShowtimeStart);
            
            Messenger<uint>.AddListener("Str_RoleShowTimeEnd", RoleShowTimeEnd);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd>.AddListener("Str_SpriteSyncBossShowTimeEnd", SyncBossShowTimeEnd);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood>.AddListener("Str_SpriteSyncRoleReplyBlood", SyncRoleReplyBlood);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncAssistSkill>.AddListener("Str_SpriteSyncAssistSkill", SyncAssistSkill);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood>.AddListener("Str_SpriteSyncBossReplayBlood", SyncBossReplayBlood);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncBossMpChange>.AddListener("Str_SpriteSyncBossMpChange", SyncBossMpChange);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk>.AddListener("Str_SpriteSyncRoleDoSkillAtk", SyncRoleDoSkillAtk);

            Messenger<ClientData.SpriteTeamInfo>.AddListener("Str_OnSpriteFightNotifyTeam", NotifyTeam);

            Messenger.AddListener("Str_SpriteGameOver", GmaeOver);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncExitGame>.AddListener("Str_SpriteSyncExitGame", SyncExitGame);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncStartAtk>.AddListener("Str_SpriteSyncStartAtk", SyncStartAtk);
            
        }

        /// <summary>
        /// Mirrors RegisterMessage key for key and handler for handler.
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            
            Messenger<GameMsg_P2C_PVP_Sprite_SyncWarRankNpc>.RemoveListener(
                "Str_NPCDataNotify", NPCDataUpdate);
            
            Messenger.RemoveListener("Str_BossShowTime", BossShowTime);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncTeamRole>.RemoveListener(
                "Str_UpdateTeamRoleData", UpdateTeamRoleData);

            Messenger<GameMsg_S2C_PVP_Sprite_Reward>.RemoveListener(
                "Str_SpriteBattleReward", SpriteBattleReward);
            Messenger<GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes>.RemoveListener(
                "Str_SpriteBattleRoleShowTime",RoleShowTimeStartRes);
            
            Messenger<GameMsg_P2C_PVP_Sprite_SyncWarRank>.RemoveListener(
                "Str_SpriteBattleSyncWarRank",SpriteSyncWarRank);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncAddBuff>.RemoveListener(
                "Str_SpriteSyncAddBuff",SpriteSyncAddBuff);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncDelBuff>.RemoveListener(
                "Str_SpriteSyncDelBuff", SpriteSyncDelBuff);
            
            Messenger<bool>.RemoveListener("Str_SpriteSyncAutoGame", SyncAutoGame);
            Messenger<byte>.RemoveListener("Str_SpriteSyncGameSpeed", SyncGameSpeed);
            Messenger<GameMsg_P2C_PVP_Sprite_StartToBattle>.RemoveListener("Str_SpriteBattleStart", BattleStartRes);
            
            Messenger<GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart>.RemoveListener("Str_SpriteSyncAutoGameShowtimeStart", SyncAutoGameShowtimeStart);
            
            Messenger<uint>.RemoveListener("Str_RoleShowTimeEnd", RoleShowTimeEnd);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd>.RemoveListener("Str_SpriteSyncBossShowTimeEnd", SyncBossShowTimeEnd);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood>.RemoveListener("Str_SpriteSyncRoleReplyBlood", SyncRoleReplyBlood);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncAssistSkill>.RemoveListener("Str_SpriteSyncAssistSkill", SyncAssistSkill);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood>.RemoveListener("Str_SpriteSyncBossReplayBlood", SyncBossReplayBlood);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncBossMpChange>.RemoveListener("Str_SpriteSyncBossMpChange", SyncBossMpChange);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk>.RemoveListener("Str_SpriteSyncRoleDoSkillAtk", SyncRoleDoSkillAtk);

            Messenger<ClientData.SpriteTeamInfo>.RemoveListener("Str_OnSpriteFightNotifyTeam", NotifyTeam);
            
            Messenger.RemoveListener("Str_SpriteGameOver", GmaeOver);
            Messenger<GameMsg_P2C_PVP_Sprite_SyncExitGame>.RemoveListener("Str_SpriteSyncExitGame", SyncExitGame);
            
            Messenger<GameMsg_P2C_PVP_Sprite_SyncStartAtk>.RemoveListener("Str_SpriteSyncStartAtk", SyncStartAtk);
        }

        /// <summary>
        /// Resets the per-battle UI from config. The chapter id in the team info selects the
        /// chapter, and the chapter's spirit id selects the monster that supplies the boss head,
        /// max HP and both boss skills. Expects the local player's role id to be present in the
        /// team's player list.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            gameOver = false;
            spiritBattleRoom = Common.AppInterface.RoomModule.GetRoom() as SpiritBattleRoom;

            ClientData.SpriteTeamInfo teamInfo = CSingleton<ClientData.ClientSpirit>.Singleton.spriteTeamInfo;
            m_SliderEngery.value = 0;
            m_LblEngery.text = "0";
            Item_t_spirit_fight_chapter chapter = Config_t_spirit_fight_chapter.Singleton.GetConfig(teamInfo.m_set.m_nChapterID);
            Item_t_spirit_fight_monster spirit = Config_t_spirit_fight_monster.Singleton.GetConfig(chapter.f_SpiritID);
            
            m_LblChapter.text = string.Format("{0}-{1}", chapter.f_ChapterName, chapter.f_ChapterDifficultyName);
            string spiritHeadIconName = CSingleton<ClientData.ClientSpirit>.Singleton.GetSpiritHeadName(spirit.f_SpiritModelID);
            m_TexHead.SetMainTexture("SpiritCatchBtn", spiritHeadIconName);

            totalMonsterHP = spirit.f_SpiritHP;
            // The HP bar starts full and the boss MP empty; real values arrive later through the
            // sync handlers.
            UpdateBossHp(totalMonsterHP);
            UpdateBossMp(0);
            
            // The second argument is the position, 1 for the boss's normal skill and 2 for its
            // show-time skill, in the same slot that player cells fill with m_nPos.
            m_BossSkillCell[0].SetInfo(spirit.f_SpiritSkill, 1);
            m_BossSkillCell[1].SetInfo(spirit.f_SpiritShowTime, 2);
            Item_t_spirit_skill bossSkill = Config_t_spirit_skill.Singleton.GetConfig(spirit.f_SpiritSkill);
            Item_t_spirit_skill showTime = Config_t_spirit_skill.Singleton.GetConfig(spirit.f_SpiritShowTime);
            BossSkillTipsIcon[0].SetMainTexture("SpriteBattleSkillIcon/", bossSkill.f_SkillIcon);
            BossSkillTipsIcon[1].SetMainTexture("SpriteBattleSkillIcon/", showTime.f_SkillIcon);
            BossSkillTipsName[0].text = bossSkill.f_SkillName;
            BossSkillTipsName[1].text = showTime.f_SkillName;
            BossSkillTipsDes[0].text = bossSkill.f_SkillDescription;
            BossSkillTipsDes[1].text = showTime.f_SkillDescription;
            BossSkillTipsLv[0].text = string.Format("Lv.{0}", bossSkill.f_LevelText.ToString());
            BossSkillTipsLv[1].text = string.Format("Lv.{0}", showTime.f_LevelText.ToString());

            // Cells are created from the last war-team entry backwards, so entries A, B, C appear
            // in the grid as C, B, A. Each cell's GameObject is named after its skill id, and the
            // cell keeps the entry's position, which UpdateSkillCD matches against.
            listSkills = new List<UI_Cell_Spirit_Fight_Skill>();
            ClientData.SpritePlayerInfo player = teamInfo.m_listPlayer.Find(s=> s.m_PlayerBaseInfo.m_nRoleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID);
            for (int i = 0, len = player.m_spriteRole.spriteWarTeamInfo.Count; i < len; i++)
            {
                ClientData.SpriteWarTeamInfo info = player.m_spriteRole.spriteWarTeamInfo[len - 1 - i];
                // NGUITools.AddChild instantiates the prefab as a child of the grid; the copy is
                // activated in case the prefab itself is inactive.
                GameObject go = NGUITools.AddChild(m_Grid.gameObject, m_CellPrefab.gameObject);
                go.SetActive(true);
                go.name = info.m_nSkillID.ToString();
                UI_Cell_Spirit_Fight_Skill cellSkill = go.GetComponent<UI_Cell_Spirit_Fight_Skill>();
                cellSkill.SetInfo(info.m_nSkillID, info.m_nPos);
                listSkills.Add(cellSkill);
            }
            m_Grid.Reposition();
            
            anchorTL.SetActive(false);
            // Opens the UI_SpiritFightMainAutoSpeedWnd window alongside this one.
            UI_SpiritFightMainAutoSpeedWnd.Create();

            isFighting = true;
        }

        /// <summary>
        /// The start coroutine polls until BattleStartRes has stored its message, so it may begin
        /// before that message arrives.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            StartCoroutine(BeginToBattleStart());
        }

        /// <summary>
        /// The team info is not read; every team notice is treated as a possible teammate
        /// departure.
        /// </summary>
        void NotifyTeam(ClientData.SpriteTeamInfo teamInfo)
        {
            DestroyOtherCharacter();
        }

        /// <summary>
        /// Acts only mid-fight and only when a teammate model exists. It shows a tip, removes the
        /// teammate's top HP bar using the model's RoleId, and only then asks the room to destroy
        /// the model.
        /// </summary>
        void DestroyOtherCharacter()
        {
            if (isFighting)
            {
                if (spiritBattleRoom.otherCharacter != null)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("队友已离开本场战斗"));
                    m_Wnd_ShowHpBuff.Destroy(spiritBattleRoom.otherCharacter.RoleId);
                    spiritBattleRoom.DestroyOtherCharacter();
                }
            }
        }

        /// <summary>
        /// Ignored in auto mode. Otherwise the cell's skill and position go to the room only when
        /// the cell belongs to listSkills, so cells outside that list, such as the boss skill
        /// cells, never start a skill.
        /// </summary>
        public void OnClickSkill(UI_Cell_Spirit_Fight_Skill skillCell)
        {
            if (!CSingleton<ClientData.ClientSpirit>.Singleton.AutoGame)
            {
                foreach (var cellSkill in listSkills)
                {
                    if (cellSkill == skillCell)
                    {
                        spiritBattleRoom.OnClickSkill(skillCell.Skill, skillCell.pos);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the boss skill tip panel while pressed and hides it on release.
        /// </summary>
        public void OnPressBossSkill(bool show)
        {
            BossSkillTips.SetActive(show);
        }

        /// <summary>
        /// Handles damage dealt to the boss. It updates the boss HP first, turns every hurt entry
        /// into floating numbers over the boss, plays the hit shake effect when the stage exists,
        /// then picks attack animations, the show-time effect and the hurt sound.
        /// </summary>
        private void NPCDataUpdate(GameMsg_P2C_PVP_Sprite_SyncWarRankNpc npc)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            // A boss damage sync after game over is logged as an error and dropped.
            if (gameOver)
            {
                Debug.LogError("game over but NPCDataUpdate(GameMsg_P2C_PVP_Sprite_SyncWarRankNpc) receive");
                return;
            }

            UpdateBossHp(npc.m_nHp);

            //伤害值
            List<UI_Spirit_Battle_Num.BattleNumType> battleNumTypes = new List<UI_Spirit_Battle_Num.BattleNumType>();
            foreach (var v in npc.spriteRankInfo.m_listHurt)
            {
                battleNumTypes.AddRange(HurtType2NumTpye(v));
            }

            if (spiritBattleRoom != null && spiritBattleRoom.StageRoot != null)
            {
                //伤害震动
                spiritBattleRoom.battleEffectCtrl.PlayEffect("skillfx_player_attack_002", spiritBattleRoom.StageRoot
                    , spiritBattleRoom.bossCtrl.LocalCenterPos(), null, 0.7f);
            }
            UpdateNum(battleNumTypes, true);
            // Only for skill id 0 outside show time: the owner's model plays a single attack. That
            // is the local character when the owner id is the local role id, else the teammate
            // when the owner id is non-zero and a teammate exists.
            if (npc.spriteRankInfo.m_nSkillID == 0 && !showTimeIng && spiritBattleRoom.character!= null)
            {
                //强制触发== 伤害
                if (npc.spriteRankInfo.m_nOwerID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    //伤害===普通攻击的效果
                    spiritBattleRoom.character.ChangeStateMachine(NewPlayer.BattlePlayer.EStateMachine.SingleAtk, 0);
                }
                else
                {
                    if (npc.spriteRankInfo.m_nOwerID > 0 && spiritBattleRoom.otherCharacter != null)
                    {
                        spiritBattleRoom.otherCharacter.ChangeStateMachine(NewPlayer.BattlePlayer.EStateMachine.SingleAtk, 0);
                    }
                }
                
            }

            // During show time each hit also plays the show-time effect at the boss's local
            // position.
            if (showTimeIng && spiritBattleRoom.StageRoot != null)
            {
                //绝招效果
                spiritBattleRoom.battleEffectCtrl.PlayEffect("UIFX_zhandoushowtime_002", spiritBattleRoom.StageRoot
                    , spiritBattleRoom.bossCtrl.gameObject.transform.localPosition, 1, 4);
            }
            //受击声音
            spiritBattleRoom.battleSound.Play(BattleSound.SoundType.Hurt);
            // Once boss HP reaches zero, the show-time mini-game window is closed.
            if (npc.m_nHp <= 0)
            {
                m_PlayerShowTimeGame.Close();
            }
        }
        
        /// <summary>
        /// Splits one hurt entry into zero, one or two numbers: normal damage as simpleHit and
        /// blast damage as critHit, each skipped when zero. Normal 120 with blast 0 gives one
        /// simpleHit "120"; normal 120 with blast 300 gives simpleHit "120" then critHit "300".
        /// </summary>
        private List<UI_Spirit_Battle_Num.BattleNumType> HurtType2NumTpye(SpriteRankHurt hurt)
        {
            List<UI_Spirit_Battle_Num.BattleNumType> list = new List<UI_Spirit_Battle_Num.BattleNumType>();
            if (hurt.m_nHurt != 0)
            {
                UI_Spirit_Battle_Num.BattleNumType normal = new UI_Spirit_Battle_Num.BattleNumType();
                normal.num = hurt.m_nHurt.ToString();
                normal.battleNumType = UI_Spirit_Battle_Num.eBattleNumType.simpleHit;
                list.Add(normal);
            }

            if (hurt.m_nBlastHurt != 0)
            {
                UI_Spirit_Battle_Num.BattleNumType blast = new UI_Spirit_Battle_Num.BattleNumType();
                blast.num = hurt.m_nBlastHurt.ToString();
                blast.battleNumType = UI_Spirit_Battle_Num.eBattleNumType.critHit;
                list.Add(blast);
            }

            return list;
        }

        /// <summary>
        /// Handles the boss attacking the team. Member HP goes into the top bars first, so the
        /// GetHp checks below read the new values.
        /// </summary>
        private void SpriteSyncWarRank(GameMsg_P2C_PVP_Sprite_SyncWarRank res)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            UpdateHp(res.m_listMember);
            
            for (int i = 0, len = res.m_listMember.Count; i < len; i++)
            {
                // The local member at zero HP sets selfIsDie, broadcasts it and plays Die. This
                // repeats on every later rank sync that lists the local member while HP stays at
                // zero. Any other member at zero makes the teammate model play Die.
                if (res.m_listMember[i].m_nRoleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    if (m_Wnd_ShowHpBuff.GetHp(spiritBattleRoom.character.RoleId) <= 0)
                    {
                        selfIsDie = true;
                        Messenger<bool>.Broadcast("Str_OnSpriteFightIsSelfDie", selfIsDie);
                        spiritBattleRoom.character.ChangeStateMachine(NewPlayer.BattlePlayer.EStateMachine.Die, 0);
                    }
                }
                else
                {
                    if (spiritBattleRoom.otherCharacter != null && m_Wnd_ShowHpBuff.GetHp(spiritBattleRoom.otherCharacter.RoleId) <= 0)
                    {
                        spiritBattleRoom.otherCharacter.ChangeStateMachine(NewPlayer.BattlePlayer.EStateMachine.Die, 0);
                    }
                }
            }
            
            // These numbers go over the roles, not the boss, and the boss then plays its simple
            // attack.
            List<UI_Spirit_Battle_Num.BattleNumType> battleNumTypes = new List<UI_Spirit_Battle_Num.BattleNumType>();
            foreach (var v in res.m_nRankInfo.m_listHurt)
            {
                battleNumTypes.AddRange(HurtType2NumTpye(v));
            }
            UpdateNum(battleNumTypes, false);
            spiritBattleRoom.bossCtrl.SetBossState(SpriteBattle.BossCtrl.BossState.SimpleAtk);
            // Owner id 0 with a non-zero skill id means the boss cast a skill, so its skill effect
            // plays at the room's skill effect position.
            if (res.m_nRankInfo.m_nOwerID == 0 && res.m_nRankInfo.m_nSkillID != 0)
            {
                //0==boss先发技能攻击
                spiritBattleRoom.PlaySkillEffect(res.m_nRankInfo.m_nSkillID, spiritBattleRoom.skillfxLocPos);
            }
        }
        
        /// <summary>
        /// Places floating numbers. For the boss the anchor is the cached boss UI position plus
        /// m_BossTopUIOffset. For roles it is the local character's top HP bar plus
        /// m_RoleTopUIOffset, and the same numbers are repeated over the teammate's bar; each
        /// role's numbers appear only while its HP is above zero. Exactly one entry uses the
        /// single-number overload with numRandomDis; any other count uses the list overload.
        /// </summary>
        private void UpdateNum(List<UI_Spirit_Battle_Num.BattleNumType> battleNumTypes, bool isBoss)
        {
            // The role branch indexes listModelTopHp by the local role id, so it relies on
            // BeginToBattleStart having created the bars.
            Vector3 pos = isBoss ? GetBossUIPos() + m_BossTopUIOffset : m_Wnd_ShowHpBuff.listModelTopHp[spiritBattleRoom.character.RoleId].transform.localPosition + m_RoleTopUIOffset;
            if (battleNumTypes.Count == 1)
            {
                //自己掉血
                if (isBoss || m_Wnd_ShowHpBuff.GetHp(spiritBattleRoom.character.RoleId) >0)
                {
                    m_Wnd_FontNum.ShowNum(battleNumTypes[0].battleNumType, battleNumTypes[0].num, pos, numRandomDis);
                }

                //队友掉血
                if (!isBoss && spiritBattleRoom.otherCharacter != null && m_Wnd_ShowHpBuff.GetHp(spiritBattleRoom.otherCharacter.RoleId) >0)
                {
                    m_Wnd_FontNum.ShowNum(battleNumTypes[0].battleNumType, battleNumTypes[0].num, m_Wnd_ShowHpBuff.listModelTopHp[spiritBattleRoom.otherCharacter.RoleId].transform.localPosition + m_RoleTopUIOffset, numRandomDis);
                }
            }
            else
            {
                //自己掉血
                if (isBoss || m_Wnd_ShowHpBuff.GetHp(spiritBattleRoom.character.RoleId) >0)
                {
                    m_Wnd_FontNum.ShowNum(battleNumTypes, pos);
                }
                
                //队友掉血
                if (!isBoss && spiritBattleRoom.otherCharacter != null && m_Wnd_ShowHpBuff.GetHp(spiritBattleRoom.otherCharacter.RoleId) >0)
                {
                    m_Wnd_FontNum.ShowNum(battleNumTypes, m_Wnd_ShowHpBuff.listModelTopHp[spiritBattleRoom.otherCharacter.RoleId].transform.localPosition + m_RoleTopUIOffset);
                }
            }
        }

        /// <summary>
        /// Lazily created marker for the boss's UI position, parented under the HP and buff window.
        /// Parameters and locals named go elsewhere in this class hide this field.
        /// </summary>
        private GameObject go;

        /// <summary>
        /// The first call creates the marker and sets its world position from the boss. Later calls
        /// return that stored local position, so numbers keep appearing where the boss was at the
        /// first call.
        /// </summary>
        Vector3 GetBossUIPos()
        {
            if (go == null)
            {
                go = new GameObject();
                go.transform.parent = m_Wnd_ShowHpBuff.transform;
                go.transform.position = spiritBattleRoom.bossCtrl.UIPositon();
            }
            return go.transform.localPosition;
        }
        
        /// <summary>
        /// Pushes each member's HP into the top bar keyed by its role id.
        /// </summary>
        private void UpdateHp(List<SpriteTeamRole> listMember)
        {
            for (int i = 0, len = listMember.Count; i < len; i++)
            {
                m_Wnd_ShowHpBuff.ShowTopUI(listMember[i].m_nRoleID, listMember[i].m_nHp);
            }
        }

        /// <summary>
        /// A role id or skill id of 0 is ignored. For the local role, every cell whose skill id and
        /// position both match starts its cooldown and a stiffness lasting that cell's EffectTime,
        /// then the room animates the local character. Any other role id animates the teammate.
        /// </summary>
        void UpdateSkillCD(uint roleID, uint skillID, byte skillPos)
        {
            if (roleID == 0 || skillID == 0)
            {
                return;
            }
            if (roleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                //自己
                foreach (var cellSkill in listSkills)
                {
                    if (cellSkill.Skill.f_SkillID == skillID && cellSkill.pos == skillPos)
                    {
                        cellSkill.UpdateSkillCD();
                        StartCoroutine(UpdateSkillStiff(cellSkill.EffectTime));
                    }
                }
                spiritBattleRoom.SelfCharachterUseSkill(skillID);
            }
            else
            {
                //队友
                spiritBattleRoom.OtherCharachterUseSkill(skillID);
            }
            
        }

        /// <summary>
        /// Marks every skill cell stiff, waits the given seconds, then clears the mark on all
        /// cells.
        /// </summary>
        IEnumerator UpdateSkillStiff(float time)
        {
            foreach (var cellSkill in listSkills)
            {
                cellSkill.CdStiff(true);
            }
            yield return new WaitForSeconds(time);
            foreach (var cellSkill in listSkills)
            {
                cellSkill.CdStiff(false);
            }
        }

        /// <summary>
        /// Stores the value for SpriteBattleReward and fills the bar as a fraction of
        /// totalMonsterHP. For example, 2500 of 10000 shows "2500/10000" with a 0.25 slider.
        /// </summary>
        void UpdateBossHp(uint curHp)
        {
            bossHp = curHp;
            m_LblHp.text = string.Format("{0}/{1}", curHp, totalMonsterHP);
            m_SliderHp .value = curHp / (float)totalMonsterHP;
        }

        /// <summary>
        /// Boss MP is treated as 0 to 100: 45 shows "45" and a 0.45 slider.
        /// </summary>
        void UpdateBossMp(float curMp)
        {
            m_LblMp.text = curMp.ToString();
            m_SliderMp.value = curMp * 0.01f;
        }

        #region BossShowTime
        /// <summary>
        /// Starts the boss's show time by hiding controls, sounding a warning and playing the
        /// warning effect. When that effect finishes, the room runs the boss show time and, if
        /// still fighting, opens the catch-star game. Its star count is sent as the QTE result
        /// after the hit effect's callback. SyncBossShowTimeEnd brings the controls back.
        /// </summary>
        void BossShowTime()
        {
            InteractiveSwitch(false);
            spiritBattleRoom.battleSound.Play(BattleSound.SoundType.BoosAtkWarning);
            spiritBattleRoom.battleEffectCtrl.PlayEffect("uifx_warning_001", transform, Vector3.zero, () =>
            {
                spiritBattleRoom.BossShowTime();
                if (isFighting)
                {
                    UI_Spirit_Game_CatchStar.Create((byte count) =>
                    {
                        spiritBattleRoom.battleEffectCtrl.PlayEffect("skillfx_shoujixinxin_005",
                            spiritBattleRoom.StageRoot, spiritBattleRoom.skillfxLocPos, () =>
                            {
                                CSingleton<ClientData.ClientSpirit>.Singleton.PVPSpriteBossShowTimeQTE(
                                    CSingleton<ClientData.ClientSpirit>.Singleton.spriteTeamInfo.m_nID,
                                    CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID, count);
                            }, 3);
                    });   
                }
            }, 2);
        }

        /// <summary>
        /// Restores the controls that BossShowTime hid and ends the boss show time in the room.
        /// </summary>
        void SyncBossShowTimeEnd(GameMsg_P2C_PVP_Sprite_SyncBossShowTimeEnd res)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            InteractiveSwitch(true);
            spiritBattleRoom.BossShowTimeEnd();
        }
        
        /// <summary>
        /// Builds one heal number per member and shows them through UpdateNum before the bars are
        /// updated, so the alive checks there still see the HP from before the heal.
        /// </summary>
        void SyncRoleReplyBlood(GameMsg_P2C_PVP_Sprite_SyncRoleReplyBlood res)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            List<UI_Spirit_Battle_Num.BattleNumType> battleNumTypes = new List<UI_Spirit_Battle_Num.BattleNumType>();
            foreach (var hp in res.m_listMember)
            {
                UI_Spirit_Battle_Num.BattleNumType battleNumType = new UI_Spirit_Battle_Num.BattleNumType();
                battleNumType.battleNumType = UI_Spirit_Battle_Num.eBattleNumType.addHp;
                battleNumType.num = hp.m_nTreatValue.ToString();
                battleNumTypes.Add(battleNumType);
            }

            UpdateNum(battleNumTypes, false);
            UpdateHp(res.m_listMember);
        }

        void SyncAssistSkill(GameMsg_P2C_PVP_Sprite_SyncAssistSkill res)
        {
        }

        /// <summary>
        /// Sets the boss HP and shows the heal amount over the cached boss UI position.
        /// </summary>
        void SyncBossReplayBlood(GameMsg_P2C_PVP_Sprite_SyncBossReplayBlood res)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            UpdateBossHp(res.m_nHp);
            Vector3 pos = GetBossUIPos() + m_BossTopUIOffset;
            m_Wnd_FontNum.ShowNum(UI_Spirit_Battle_Num.eBattleNumType.addHp, res.m_nTreatValue.ToString(), pos);
            
            List<UI_Spirit_Battle_Num.BattleNumType> battleNumTypes = new List<UI_Spirit_Battle_Num.BattleNumType>();
            UI_Spirit_Battle_Num.BattleNumType battleNumType = new UI_Spirit_Battle_Num.BattleNumType();
            battleNumType.battleNumType = UI_Spirit_Battle_Num.eBattleNumType.addHp;
            battleNumType.num = res.m_nTreatValue.ToString();
            
            UpdateNum(battleNumTypes, true);
        }
        
        /// <summary>
        /// Hands the boss MP straight to UpdateBossMp.
        /// </summary>
        void SyncBossMpChange(GameMsg_P2C_PVP_Sprite_SyncBossMpChange res)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            UpdateBossMp(res.m_fMp);
        }

        /// <summary>
        /// Routes a skill cast to UpdateSkillCD, which splits between the local player and the
        /// teammate.
        /// </summary>
        void SyncRoleDoSkillAtk(GameMsg_P2C_PVP_Sprite_SyncRoleDoSkillAtk res)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            UpdateSkillCD(res.m_nRoleID, res.m_nSkillID, res.m_nPos);
        }
        #endregion

        #region ROLE
        //只更新mp，杀怪掉落单独处理
        void UpdateTeamRoleData(GameMsg_P2C_PVP_Sprite_SyncTeamRole res)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            UpdateEngery(res.m_fMp);
        }

        /// <summary>
        /// The label shows the truncated integer, so 99.7 reads "99". Only at exactly 100 is the
        /// label swapped for the show-time marker and the button effect started. The effect starts
        /// once and is not started again until CloseEffectEngery clears the handle.
        /// </summary>
        void UpdateEngery(float mp)
        {
            m_RoleEngery = mp;
            m_SliderEngery.value = mp * 0.01f;
            m_LblEngery.text = ((int)mp).ToString();

            m_ShowTime.SetActive(m_RoleEngery == 100);
            m_LblEngery.gameObject.SetActive(m_RoleEngery != 100);
            if (m_RoleEngery == 100 && bEffectEngery == null)
            {
                bEffectEngery = spiritBattleRoom.battleEffectCtrl.PlayEffect("UIFX_zhandoushowtime_003", m_BtnEngery.transform, new Vector3(0, 0, 0));
            }
        }

        /// <summary>
        /// Ends the fight. It closes message boxes, the catch-star window and the show-time game,
        /// then sets the boss to Die on success or None on failure. Both models move to the end
        /// state chosen by CharacterState.
        /// </summary>
        void SpriteBattleReward(GameMsg_S2C_PVP_Sprite_Reward res)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            UIMessageMgr.HideMessageBoxImmediate();
            if (UIManager.GetUIWnd(UIFlag.ui_battle_game_catchstar))
            {
                UIManager.HideUIWnd(UIFlag.ui_battle_game_catchstar);
            }
            m_PlayerShowTimeGame.Close();
            spiritBattleRoom.bossCtrl.SetBossState(res.m_bSuccess ? SpriteBattle.BossCtrl.BossState.Die : SpriteBattle.BossCtrl.BossState.None);
            if (spiritBattleRoom.character != null)
            {
                spiritBattleRoom.character.ChangeStateMachine(
                    CharacterState(res.m_bSuccess, spiritBattleRoom.character.StateMachine), 0);
            }
            if (spiritBattleRoom.otherCharacter != null)
            {
                spiritBattleRoom.otherCharacter.ChangeStateMachine(
                    CharacterState(res.m_bSuccess, spiritBattleRoom.otherCharacter.StateMachine), 0);
            }
            // A failure with the boss still alive opens the settlement at once. Otherwise the boss
            // death effect plays first and its callback opens the settlement. The boss controller
            // is disposed and the countdown stopped right after this branch, without waiting for
            // that callback.
            if (bossHp > 0 && !res.m_bSuccess)
            {
                StartCoroutine(ShowSettlementWnd(res));
            }
            else
            {
                spiritBattleRoom.battleEffectCtrl.PlayEffect("skillfx_boss_death_001", spiritBattleRoom.StageRoot
                    , spiritBattleRoom.bossCtrl.gameObject.transform.localPosition, () =>
                    {
                        StartCoroutine(ShowSettlementWnd(res));
                    }, 2);
            }
            spiritBattleRoom.bossCtrl.Dispose();
            m_CutDown.Stop();
            showTimeIng = false;
        }

        /// <summary>
        /// isFighting stays true until the end of this coroutine, so sync handlers keep running
        /// while the death effect plays. A failure after the countdown has run out first shows a
        /// tip and waits two seconds.
        /// </summary>
        IEnumerator ShowSettlementWnd(GameMsg_S2C_PVP_Sprite_Reward res)
        {
            if (isFighting && m_CutDown.LeftTime <= 0 && !res.m_bSuccess)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("战斗计时已结束"));
                yield return new WaitForSeconds(2f);
            }
            UI_Spirit_Fight_SettlementWnd.Create(res);
            isFighting = false;
        }

        /// <summary>
        /// On success, Die becomes DieIdle and every other state becomes None. On failure every
        /// model goes to DieIdle whatever its current state.
        /// </summary>
        NewPlayer.BattlePlayer.EStateMachine CharacterState(bool bSuccess, NewPlayer.BattlePlayer.EStateMachine characterState)
        {
            NewPlayer.BattlePlayer.EStateMachine eStateMachine = NewPlayer.BattlePlayer.EStateMachine.None;
            if (bSuccess)
            {
                //勝利播放死亡(胜利死亡待机)==&>胜利
                if (characterState == NewPlayer.BattlePlayer.EStateMachine.Die)
                {
                    eStateMachine = NewPlayer.BattlePlayer.EStateMachine.DieIdle;
                }
                else
                {
                    eStateMachine = NewPlayer.BattlePlayer.EStateMachine.None;
                }
            }
            else
            {
                eStateMachine = NewPlayer.BattlePlayer.EStateMachine.DieIdle;
            }
            
            return eStateMachine;
        }

        #endregion

        /// <summary>
        /// After hiding, listSkills is null until OnShowWnd rebuilds it.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            callStartToBattle = null;
            listSkills = null;
        }

        private void SyncAutoGame(bool auto)
        {
        }

        /// <summary>
        /// Game speed is forwarded only to the countdown here.
        /// </summary>
        private void SyncGameSpeed(byte speed)
        {
            m_CutDown.SetSpeed(speed);
        }

        /// <summary>
        /// Asks for confirmation. On OK, isFighting is cleared first so handlers for messages still
        /// in flight return early. The exit request is then sent, speed reset, and the room swapped
        /// for the spirit city room, whose stage comes from the scene config looked up by scene
        /// type.
        /// </summary>
        private void OnClickBack(GameObject go)
        {
            string tips = Localization.Get("是否直接离开战斗");
            UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OKAndCancel, "", tips, () =>
            {
                isFighting = false;
                CSingleton<ClientData.ClientSpirit>.Singleton.SendPVPSpriteExitGame();
                CSingleton<ClientData.ClientSpirit>.Singleton.ResetGameSpeed();
                Common.AppInterface.RoomModule.QuitRoom();
                Item_t_scene scene =Config_t_scene.Singleton.GetSceneByType(ClientData.SceneType.Spirit);
                RoomParam param = new RoomParam
                {
                    m_StageName = scene.f_Resources,
                    m_StageID = scene.f_SceneID,
                };
                Common.AppInterface.RoomModule.EnterRoom(eRoomModel.SpiritCity, param);
            });
        }

        /// <summary>
        /// 释放绝招
        /// </summary>
        /// <param name="go"></param>
        private void OnClickShowTime(GameObject go)
        {
            // All four must hold: alive, manual mode, energy at least 100, and no request pending.
            // The dead check is separate, so a dead player gets the tip whatever the other
            // conditions are.
            if (!selfIsDie 
                && !CSingleton<ClientData.ClientSpirit>.Singleton.AutoGame 
                && m_RoleEngery >= 100 
                && !clickShowTimeEd)
            {
                clickShowTimeEd = true;
                CSingleton<ClientData.ClientSpirit>.Singleton.PVPSpriteRoleShowTimeStart(
                    CSingleton<ClientData.ClientSpirit>.Singleton.spriteTeamInfo.m_nID,
                    CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID);
            }

            if (selfIsDie)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您已战败，无法进行操作"));
            }
        }

        /// <summary>
        /// 绝招开始响应
        /// </summary>
        void RoleShowTimeStartRes(GameMsg_P2C_PVP_Sprite_RoleShowTimeStartRes res)
        {
            // The manual start response here and the auto-play sync in SyncAutoGameShowtimeStart
            // both end in ShowTimeRes.
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            ShowTimeRes(res.m_nRoleID, res.m_fMp);
        }

        void SyncAutoGameShowtimeStart(GameMsg_P2C_PVP_Sprite_SyncAutoGameShowtimeStart res)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            ShowTimeRes(res.m_nRoleID, res.m_fMp);
        }

        /// <summary>
        /// Acts only for the local role and before game over, so a teammate's show-time start
        /// changes nothing here. It clears the pending-click flag, hides controls and plays the
        /// intro effect. The intro's callback sets animation states, applies the returned energy
        /// and opens the mini-game, whose tap and long-press callbacks send the attack requests.
        /// </summary>
        void ShowTimeRes(uint roleID, uint mp)
        {
            if (roleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID && !gameOver)
            {
                clickShowTimeEd = false;
                InteractiveSwitch(false);
                spiritBattleRoom.battleEffectCtrl.PlayEffect("UIFX_zhandoushowtime_001", transform, Vector3.zero, () =>
                {
                    ShowTimeMachine(roleID);
                    ShowTimeExpress(roleID, mp);
                    // With f_ShowTime 100 in the first constant row, leftTime is 10 and the
                    // mini-game gets 10 - 1.5 = 8.5.
                    float leftTime = Config_t_spirit_fight_constant.Singleton.Array[0].f_ShowTime * 0.1f; //绝招持续时间
                    m_PlayerShowTimeGame.StartShow(leftTime - playerSTBefTime, () =>
                    {
                        CSingleton<ClientData.ClientSpirit>.Singleton.PVPSpriteRoleShowTimeAttack(
                            CSingleton<ClientData.ClientSpirit>.Singleton.spriteTeamInfo.m_nID,
                            CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID);
                    }, (bool auto) =>
                    {
                        CSingleton<ClientData.ClientSpirit>.Singleton.PVPSpriteRoleShowTimeLongAtk(
                            CSingleton<ClientData.ClientSpirit>.Singleton.spriteTeamInfo.m_nID,
                            CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID, auto);
                    });
                }, playerSTBefTime);
            }
        }
        
        /// <summary>
        /// For the local role this stops the full-energy effect, sets the boss state to None and
        /// takes the server's energy. It then sets showTimeIng, which changes how NPCDataUpdate
        /// reacts to hits.
        /// </summary>
        void ShowTimeExpress(uint roleID, float fMp)
        {
            if (roleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                CloseEffectEngery();
                spiritBattleRoom.bossCtrl.SetBossState(SpriteBattle.BossCtrl.BossState.None);
                UpdateEngery(fMp);
                showTimeIng = true;
            }
        }
        
        /// <summary>
        /// Uses the local character when its RoleId matches, otherwise the teammate; ShowTimeRes
        /// only calls this with the local role id.
        /// </summary>
        void ShowTimeMachine(uint roleID)
        {
            if (spiritBattleRoom.character.RoleId == roleID)
            {
                spiritBattleRoom.character.ChangeStateMachine(NewPlayer.BattlePlayer.EStateMachine.ShowTime, 0);
            }
            else
            {
                spiritBattleRoom.otherCharacter.ChangeStateMachine(NewPlayer.BattlePlayer.EStateMachine.ShowTime, 0);
            }
        }

        /// <summary>
        /// Outside a fight it returns without touching the handle. Otherwise it disposes the effect
        /// under the same name it was started with and clears the handle, so UpdateEngery can start
        /// it again.
        /// </summary>
        void CloseEffectEngery()
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            if (bEffectEngery != null)
            {
                spiritBattleRoom.battleEffectCtrl.DisposeEffect("UIFX_zhandoushowtime_003", bEffectEngery);
            }
            
            bEffectEngery = null;
        }

        /// <summary>
        /// 绝招结束响应
        /// </summary>
        void RoleShowTimeEnd(uint roleId)
        {
            // For either role this restores controls, stops the energy effect and the mini-game,
            // and clears showTimeIng. Only for the local role are all skill cells reset.
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            InteractiveSwitch(true);
            CloseEffectEngery();
            m_PlayerShowTimeGame.Close();
            showTimeIng = false;
            if (roleId == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                for (int i = 0, len = listSkills.Count; i < len; i++)
                {
                    listSkills[i].ResetSkill();
                }
                spiritBattleRoom.character.ChangeStateMachine(NewPlayer.BattlePlayer.EStateMachine.ShowTimeEnd, 0);
            }
            else
            {
                if (spiritBattleRoom.otherCharacter != null)
                {
                    spiritBattleRoom.otherCharacter.ChangeStateMachine(NewPlayer.BattlePlayer.EStateMachine.ShowTimeEnd, 0);
                }
            }
        }
        
        /// <summary>
        /// Splits buffs by type, 1 for roles and 0 for the boss; other types are skipped. Every
        /// role buff is shown on every team player's bar and name label, with the current game
        /// speed passed to the label. Boss buffs go through ShowBossBuff, which skips ids already
        /// shown.
        /// </summary>
        private void SpriteSyncAddBuff(GameMsg_P2C_PVP_Sprite_SyncAddBuff buff)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            ClientData.SpriteTeamInfo teamInfo = CSingleton<ClientData.ClientSpirit>.Singleton.spriteTeamInfo;
            List<ClientData.SpriteBuff> listRoleBuff = new List<ClientData.SpriteBuff>();
            List<ClientData.SpriteBuff> listBossBuff = new List<ClientData.SpriteBuff>();
            List<ClientData.SpriteSkillBuffInfo> roleBuffs = buff.m_listBuff.FindAll(s => s.m_nType == 1);
            List<ClientData.SpriteSkillBuffInfo> bossBuffs = buff.m_listBuff.FindAll(s => s.m_nType == 0);
            
            for (int i = 0, len = roleBuffs.Count; i < len; i++)
            {
                listRoleBuff.AddRange(roleBuffs[i].m_listBuff);
            }
            
            for (int i = 0, len = bossBuffs.Count; i < len; i++)
            {
                listBossBuff.AddRange(bossBuffs[i].m_listBuff);
            }

            for (int i = 0, len = teamInfo.m_listPlayer.Count; i < len; i++)
            {
                for (int j = 0, jLen = listRoleBuff.Count; j < jLen; j++)
                {
                    m_Wnd_ShowHpBuff.ShowBuff(teamInfo.m_listPlayer[i].m_PlayerBaseInfo.m_nRoleID, listRoleBuff[j].m_nEffectID, true);
                    m_Wnd_ShowBuffName.ShowBuffInfo(
                        teamInfo.m_listPlayer[i].m_PlayerBaseInfo.m_nRoleID,
                        listRoleBuff[j].m_nEffectID, 
                        CSingleton<ClientData.ClientSpirit>.Singleton.GameSpeed);
                }
            }

            for (int i = 0, len = listBossBuff.Count; i < len; i++)
            {
                ShowBossBuff(listBossBuff[i].m_nEffectID, true);
            }
        }
        
        /// <summary>
        /// Expired buffs of type 1 are removed from every team player. Every other type, not only
        /// 0, is treated as a boss buff.
        /// </summary>
        private void SpriteSyncDelBuff(GameMsg_P2C_PVP_Sprite_SyncDelBuff buff)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            ClientData.SpriteTeamInfo teamInfo = CSingleton<ClientData.ClientSpirit>.Singleton.spriteTeamInfo;
            List<uint> listBossSkillEfec = new List<uint>();
            List<uint> listRoleSkillEfec = new List<uint>();
            for (int i = 0, len = buff.spriteExpireBuffInfo.Count; i < len; i++)
            {
                if (buff.spriteExpireBuffInfo[i].m_nType == 1)
                {
                    listRoleSkillEfec.AddRange(buff.spriteExpireBuffInfo[i].m_listBuffID);
                }
                else
                {
                    listBossSkillEfec.AddRange(buff.spriteExpireBuffInfo[i].m_listBuffID);
                }
            }
            
            for (int i = 0, len = listRoleSkillEfec.Count; i < len; i++)
            {
                for (int j = 0, jLen = teamInfo.m_listPlayer.Count; j < jLen; j++)
                {
                    m_Wnd_ShowHpBuff.ShowBuff(teamInfo.m_listPlayer[j].m_PlayerBaseInfo.m_nRoleID, listRoleSkillEfec[i],false);
                }
            }

            for (int i = 0, len = listBossSkillEfec.Count; i < len; i++)
            {
                ShowBossBuff(listBossSkillEfec[i], false);
            }
        }
        
        /// <summary>
        /// Keeps one cell per effect id: adding an id already shown does nothing, and removing an
        /// id that is not shown does nothing. New cells take their icon from the skill effect
        /// config. Removed cells are hidden and destroyed immediately, before the grid is
        /// repositioned.
        /// </summary>
        public void ShowBossBuff(uint skillId, bool isAdd)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            int index = BossBuffList.FindIndex(s => s.skillId == skillId);
            if (isAdd)
            {
                if (index == -1)
                {
                    GameObject go = NGUITools.AddChild(m_BossBuffGrid.gameObject, m_BossBuffCell.gameObject);
                    go.name = skillId.ToString();
                    UI_Cell_Character_Buff cellBuff = go.GetComponent<UI_Cell_Character_Buff>();
                    Item_t_spirit_skill_effect skill = Config_t_spirit_skill_effect.Singleton.GetConfig(skillId);
                    cellBuff.ShowBuff(skillId, skill.f_BuffIcon);
                    BossBuffList.Add(cellBuff);
                }
            }
            else
            {
                if (index >= 0 && BossBuffList.Count > index)
                {
                    BossBuffList[index].Hide();
                    DestroyImmediate(BossBuffList[index].gameObject);
                    BossBuffList.RemoveAt(index);
                }
            }
        
            m_BossBuffGrid.Reposition();
        }
        
        /// <summary>
        /// Shows or hides the bottom, bottom-left, bottom-right and top-right groups together. They
        /// are hidden during the start intro and during boss and player show time.
        /// </summary>
        private void InteractiveSwitch(bool open)
        {
            m_Bottom.SetActive(open);
            m_BottomLeft.SetActive(open);
            m_BottomRight.SetActive(open);
            m_TopRight.SetActive(open);
        }

        /// <summary>
        /// Opens the chat window.
        /// </summary>
        void OnClickChat(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world);
        }
        
        
        /// <summary>
        /// Plays the chapter's configured sound and copies each member's attack speed onto the
        /// matching model. Storing the message releases the wait in BeginToBattleStart.
        /// </summary>
        private void BattleStartRes(GameMsg_P2C_PVP_Sprite_StartToBattle onReturn)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            Item_t_spirit_fight_chapter chapter = Config_t_spirit_fight_chapter.Singleton.GetConfig(CSingleton<ClientData.ClientSpirit>.Singleton.spriteTeamInfo.m_set.m_nChapterID);
            // The chapter's f_Sound value is cast straight to the sound enum.
            spiritBattleRoom.battleSound.Play((BattleSound.SoundType)chapter.f_Sound);
            foreach (var member in onReturn.m_listMember)
            {
                if (member.m_nRoleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    spiritBattleRoom.character.SimpleSpeed = member.m_nAtkSpeed;
                }
                else
                {
                    if (spiritBattleRoom.otherCharacter != null)
                    {
                        spiritBattleRoom.otherCharacter.SimpleSpeed = member.m_nAtkSpeed;
                    }
                }
            }
            callStartToBattle = onReturn;
            spiritBattleRoom.battleSound.Play(BattleSound.SoundType.BattleStart);
        }

        /// <summary>
        /// Waits for the start message, then keeps controls hidden for five seconds of frame time
        /// and shows the room's start banner after the first second. Afterwards it restores
        /// controls, shows the top-left anchor and creates a top HP bar and buff label for each
        /// member. Each bar gets the member's HP as both current and maximum, and the message is
        /// cleared at the end.
        /// </summary>
        IEnumerator BeginToBattleStart()
        {
            while (callStartToBattle == null)
            {
                yield return null;
            }

            InteractiveSwitch(false);
            float leftTime = 5;
            float begin = 0;
            // At 60 frames per second, the banner appears around frame 61 and the loop ends after
            // about 300 frames.
            while (leftTime>0)
            {
                leftTime -= Time.deltaTime;
                begin += Time.deltaTime;
                if (begin > 1 && !spiritBattleRoom.startBattleGo.activeSelf)
                {
                    spiritBattleRoom.startBattleGo.SetActive(true);
                }
                yield return null;
            }
            spiritBattleRoom.startBattleGo.gameObject.SetActive(false);
            InteractiveSwitch(true);
            spiritBattleRoom.DestroyGameobject();
            
            m_StartBattleTime.SetActive(false);
            anchorTL.SetActive(true);
            for (int i = 0, len = callStartToBattle.m_listMember.Count; i < len; i++)
            {
                uint roleId = 0;
                Vector3 localPostion = Vector3.zero;
                // Every member that is not the local role maps to otherCharacter, so the teammate
                // model must exist by this point.
                if (callStartToBattle.m_listMember[i].m_nRoleID ==
                    CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    roleId = spiritBattleRoom.character.RoleId;
                    localPostion = spiritBattleRoom.character.UIPositon;
                }
                else
                {
                    //另一个角色
                    roleId = spiritBattleRoom.otherCharacter.RoleId;
                    localPostion = spiritBattleRoom.otherCharacter.UIPositon;
                }
                
                m_Wnd_ShowHpBuff.CreateTopHp(roleId, localPostion, callStartToBattle.m_listMember[i].m_nHp, callStartToBattle.m_listMember[i].m_nHp);
                // The buff label is anchored at the HP bar just created, so these two calls must
                // stay in this order.
                m_Wnd_ShowBuffName.CreateBuffLabel(roleId, m_Wnd_ShowHpBuff.listModelTopHp[roleId].transform.localPosition);
            }
            callStartToBattle = null;
        }
        
        /// <summary>
        /// Starts the countdown from the chapter's time limit minus one at the current game speed;
        /// a limit of 180 starts it at 179.
        /// </summary>
        private void SyncStartAtk(GameMsg_P2C_PVP_Sprite_SyncStartAtk msg)
        {
            if (!isFighting)    
            {
                Debug.Log("isFighting is false");
                return;
            }
            Item_t_spirit_fight_chapter chapter = Config_t_spirit_fight_chapter.Singleton.GetConfig(CSingleton<ClientData.ClientSpirit>.Singleton.spriteTeamInfo.m_set.m_nChapterID);
            m_CutDown.Show("{0}:{1}", (int)chapter.f_chapterLimitTime-1, false, false, CSingleton<ClientData.ClientSpirit>.Singleton.GameSpeed);
        }

        /// <summary>
        /// Resets speed, stops the full-energy effect and sets gameOver, which stops boss damage
        /// updates and new show times. isFighting is left as it is.
        /// </summary>
        void GmaeOver()
        {
            CSingleton<ClientData.ClientSpirit>.Singleton.ResetGameSpeed();
            Debug.Log("is game over=====");
            CloseEffectEngery();
            gameOver = true;
        }

        /// <summary>
        /// The local player's exit is treated as game over; anyone else's exit removes the teammate
        /// model.
        /// </summary>
        private void SyncExitGame(GameMsg_P2C_PVP_Sprite_SyncExitGame msg)
        {
            if (msg.m_nRoleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                GmaeOver();
            }
            else
            {
                DestroyOtherCharacter();
            }
        }
    }
}
