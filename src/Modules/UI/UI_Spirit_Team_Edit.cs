/*
 * Drives the spirit team editing window: it builds one group view per team slot, lets the player
 * move between teams by centering the grid, the arrow buttons or the numbered check boxes, and
 * shows either the team's summed stats or one selected spirit's stats and battle skill. Team data
 * comes from ClientSpirit.MapTeams and is reread whenever Str_OnUpdateSpiritTeam arrives.
 * nowIndex, the 1-based team number on screen, is the shared state; the group list and check box
 * array are indexed by nowIndex - 1. Cell clicks arrive as Str_TrainerEditorClickCell messages and
 * toggle curChooseIndex. Confirming sends the chosen team and closes the window.
 */
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common.Messenger;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Spirit_Team_Edit : UIWndBase
    {
        [SerializeField] private UITextureEx       m_Tex_BG;

        [SerializeField] private UITextureEx       m_Tex_BG_SignL;

        [SerializeField] private UITextureEx       m_Tex_BG_SignR;

        [SerializeField] private GameObject        m_Btn_Close;

        [SerializeField] private UICenterOnChild   centerOnChild;

        [SerializeField] private UILabel           m_Label_CurTeamID;

        [SerializeField] private UILabel           m_Label_CurTeamNum;

        /// <summary>
        /// One check box per team; each box's object name must parse as its team number, because
        /// OnCheckBoxChange reads the team from box.name.
        /// </summary>
        [SerializeField] private UICheckBox[]      m_CheckBoxs = new UICheckBox[6];

        [SerializeField] private GameObject        m_Btn_LeftArrow;

        [SerializeField] private GameObject        m_Btn_RightArrow;

        [SerializeField] private GameObject        m_Btn_Sure;

        [SerializeField] private GameObject        m_Btn_Edit;

        [SerializeField] private UI_Spirit_Team_Edit_Group m_Pre_CellGroup;

        /// <summary>
        /// Number of teams; it sets how many groups InitData builds, the wrap point of the arrow
        /// buttons and the "n/6" counter.
        /// </summary>
        private byte                               maxCount = 6;

        /// <summary>
        /// Created lazily by InitData and reused on later refreshes, so index i always holds team i
        /// + 1.
        /// </summary>
        private List<UI_Spirit_Team_Edit_Group>    groups   = new List<UI_Spirit_Team_Edit_Group>();

        /// <summary>
        /// Zero-based cell of the selected spirit in the current team, or -1 when nothing is
        /// selected and the team totals are shown.
        /// </summary>
        private int                                curChooseIndex = -1;

        /// <summary>
        /// Target team of the last arrow click; nowIndex itself is not changed by the arrow
        /// handlers.
        /// </summary>
        private byte                               nextIndex = 1;

        private byte                               nowIndex;

        /// <summary>
        /// Keyed by team number 1..maxCount; a team without an entry has no saved lineup and is
        /// shown as empty.
        /// </summary>
        private Dictionary<byte, SpriteTeam>       mapTeams;

        /// <summary>
        /// Set from the window's extra data in OnShowWnd; when true, confirming also sends the PVP
        /// preset change.
        /// </summary>
        private bool                               m_IsBattleTeam;

        #region 精灵单元信息

        [Header("精灵单个信息")]
        [SerializeField] private GameObject        m_Obj_SpiritInfoRoot;

        [SerializeField] private UILabel           m_Label_Info_SpiritName;

        [SerializeField] private UILabel           m_Label_Property_Atk;

        [SerializeField] private UILabel           m_Label_Property_HP;

        [SerializeField] private UILabel           m_Label_Property_MP;

        [SerializeField] private UILabel           m_Label_Property_CritPro;

        [SerializeField] private UILabel           m_Label_Property_CritValue;

        [SerializeField] private UILabel           m_Label_Property_AtkSpeed;

        [SerializeField] private UILabel           m_Label_Property_PropertyAtk;

        [SerializeField] private UISprite          m_Spr_Property_AtkIcon;

        [SerializeField] private UITextureEx       m_Tex_Property_SkillIcon;

        [SerializeField] private UILabel           m_Label_Property_SkillLevel;

        [SerializeField] private UILabel           m_Label_Property_SkillName;

        [SerializeField] private UILabel           m_Label_Property_SkillLCD;

        [SerializeField] private UILabel           m_Label_Property_SkillStar;

        [SerializeField] private UILabel           m_Label_Property_SkillInfo;

        #endregion

        #region 编队信息

        [Header("精灵编队信息")]
        [SerializeField] private GameObject        m_Obj_TeamInfoRoot;

        [SerializeField] private UILabel           m_Label_Team_Atk;

        [SerializeField] private UILabel           m_Label_Team_HP;

        [SerializeField] private UILabel           m_Label_Team_MP;

        [SerializeField] private UILabel           m_Label_Team_CritPro;

        [SerializeField] private UILabel           m_Label_Team_CritValue;

        [SerializeField] private UILabel           m_Label_Team_AtkSpeed;

        /// <summary>
        /// Five labels in the same order as team_atk_property in ShowCurTeamPropertyInfo: forest,
        /// water, devil, fantasy, fly.
        /// </summary>
        [SerializeField] private UILabel[]         m_Label_TeamPropertyAtks = new UILabel[5];

        #endregion

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_team_edit;
        }

        public static void Create(bool isBattleTeam)
        {
            // isBattleTeam travels as the window's extra data and is unboxed back to bool in
            // OnShowWnd, so the cast there relies on this call.
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_team_edit, UIFlag.none, false, isBattleTeam, UIFlag.none);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_Btn_Close).onClick         = x => { Close(); };
            UIEventListener.Get(m_Btn_Sure).onClick          = OnClickConsumeEdit;
            UIEventListener.Get(m_Btn_Edit).onClick          = OnClickEdit;
            UIEventListener.Get(m_Btn_LeftArrow).onClick     = OnClickLeftArrow;
            UIEventListener.Get(m_Btn_RightArrow).onClick    = OnClickRightArrow;
            UIEventListener.Get(m_Tex_Property_SkillIcon.gameObject).onClick = OnClickSkill;

            // Centering a group reports it through OnCenter, which is what actually updates
            // nowIndex and the header labels after a swipe or CenterOn call.
            centerOnChild.onCenter = OnCenter;
            for (int i = 0; i < m_CheckBoxs.Length; i++)
            {
                m_CheckBoxs[i].onChange = OnCheckBoxChange;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // InitData runs on every show, so the team list reflects the latest MapTeams each time
            // the window opens.
            m_IsBattleTeam = (bool) wndData.ExData;
            InitData();

            m_Tex_BG.SetMainTexture("CommonTex/", "panel_bg_new", true, false, false);
            m_Tex_BG_SignL.SetMainTexture("SpiritImage/", "bg_panelsign_2", true, false, false);
            m_Tex_BG_SignR.SetMainTexture("SpiritImage/", "bg_panelsign_2", true, false, false);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger.AddListener("Str_OnUpdateSpiritTeam", OnUpdateTeam);
            Messenger<int, int>.AddListener("Str_TrainerEditorClickCell", OnClickCell);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            // Must match RegisterMessage exactly, otherwise a hidden window would keep receiving
            // team updates and cell clicks.
            Messenger.RemoveListener("Str_OnUpdateSpiritTeam", OnUpdateTeam);
            Messenger<int, int>.RemoveListener("Str_TrainerEditorClickCell", OnClickCell);
        }

        private void OnUpdateTeam()
        {
            InitData();
        }

        private void InitData()
        {
            mapTeams = CSingleton<ClientSpirit>.Singleton.MapTeams;
            // Walks team numbers 1..maxCount; a group is instantiated only the first time a slot
            // is reached, later calls just refresh it with Show.
            for (int i = 0; i < maxCount; i++)
            {
                byte team = (byte) (i + 1);
                if (groups.Count < i + 1)
                {
                    GameObject go = Instantiate(m_Pre_CellGroup.gameObject, centerOnChild.transform);
                    go.SetActive(true);
                    // The object name is the team number; OnCenter parses it back to learn which
                    // team is centered.
                    go.name = team.ToString();
                    UI_Spirit_Team_Edit_Group group = go.GetComponent<UI_Spirit_Team_Edit_Group>();
                    groups.Add(group);
                }

                // Teams missing from mapTeams are passed as null so the group can draw an empty
                // lineup.
                groups[i].Show(mapTeams.ContainsKey(team) ? mapTeams[team] : null, team);
            }

            // Lays out any newly created groups before centering on one.
            centerOnChild.GetComponent<UIGrid>().Reposition();

            // Default team 1; SetDefaultPos may replace it with the equipped team once it runs.
            nowIndex = 1;
            Invoke("SetDefaultPos", 0.2f);
        }

        private void SetDefaultPos()
        {
            // Takes the first team flagged m_bEquip in dictionary order; if none is equipped
            // nowIndex stays 1.
            foreach (var kv in mapTeams)
            {
                if (kv.Value.m_bEquip)
                {
                    nowIndex = kv.Key;
                    break;
                }
            }

            centerOnChild.CenterOn(groups[nowIndex - 1].transform);
            // Ticks the matching check box so the tab row agrees with the centered group.
            m_CheckBoxs[nowIndex - 1].Set(true, false);
        }

        private void OnCenter(GameObject go)
        {
            // Non-numeric names are ignored and leave the labels untouched; a parsed name also
            // clears any spirit selection and shows the team totals.
            if (byte.TryParse(go.name, out nowIndex))
            {
                m_Label_CurTeamID.text  = string.Format(Localization.Get("队伍{0}"), nowIndex);
                m_Label_CurTeamNum.text = $"{nowIndex}/{maxCount}";
                curChooseIndex          = -1;
                ShowCurTeamPropertyInfo();
            }
        }

        private void OnCheckBoxChange(UICheckBox box)
        {
            if (box.value)
            {
                // Only a box switching on is handled, and only when it names a different team, so
                // ticking the already current team does nothing.
                byte team = byte.Parse(box.name);
                if (nowIndex != team)
                {
                    nowIndex = team;
                    centerOnChild.CenterOn(groups[nowIndex - 1].transform);
                    curChooseIndex = -1;
                    // Broadcasting cell (0, 0) after curChooseIndex = -1 lands in OnClickCell with
                    // _cellPos 0 != -1 and _group 0, so the team totals panel is shown.
                    Messenger<int, int>.Broadcast("Str_TrainerEditorClickCell", 0, 0);
                }
            }
        }

        private void OnClickLeftArrow(GameObject go)
        {
            // Wraps around: from team 1 the left arrow goes to team 6 (maxCount); from team 3 it
            // goes to team 2.
            nextIndex = nowIndex > 1 ? (byte) (nowIndex - 1) : maxCount;
            centerOnChild.CenterOn(groups[nextIndex - 1].transform);
            m_CheckBoxs[nextIndex - 1].Set(true, false);
            curChooseIndex = -1;
        }

        private void OnClickRightArrow(GameObject go)
        {
            // Wraps around: from team 6 the right arrow goes to team 1; from team 2 it goes to
            // team 3.
            nextIndex = nowIndex < maxCount ? (byte) (nowIndex + 1) : (byte) 1;
            centerOnChild.CenterOn(groups[nextIndex - 1].transform);
            m_CheckBoxs[nextIndex - 1].Set(true, false);
            curChooseIndex = -1;
        }

        private void OnClickConsumeEdit(GameObject go)
        {
            // The currently shown team is sent as the chosen one; in battle-team mode the same
            // number is also sent as the PVP preset before the window closes.
            CSingleton<ClientSpirit>.Singleton.SendChooseSpiritTeam(nowIndex);
            if (m_IsBattleTeam)
            {
                CSingleton<ClientSpirit>.Singleton.SendMsgPVPSpriteChangePreset(nowIndex);
            }

            Close();
        }

        private void OnClickEdit(GameObject go)
        {
            // A team with no saved lineup opens the choose window with null so it starts empty for
            // this team number.
            if (!mapTeams.ContainsKey(nowIndex))
            {
                UI_Spirit_Team_Edit_Choose.Create(null, nowIndex);
                return;
            }

            UI_Spirit_Team_Edit_Choose.Create(mapTeams[nowIndex], nowIndex);
        }

        // 精灵 技能点击
        private void OnClickSkill(GameObject go)
        {
            // Needs a selected cell; curChooseIndex is zero-based while m_nPos is 1-based, so cell
            // 0 matches position 1.
            if (curChooseIndex >= 0 && mapTeams.ContainsKey(nowIndex))
            {
                var data = mapTeams[nowIndex].m_listSprite.Find(x => x.m_nPos == curChooseIndex + 1);
                if (data != null)
                {
                    UI_Spirit_BattleSkill_DetailWnd.Create(CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(data.m_strSpriteID).BattleSkill);
                }
            }
        }

        // 显示精灵属性面板
        private void ShowSpiritPropertyInfo(byte _group, int _cellPos)
        {
            // The team lookup uses nowIndex, not _group, so the spirit shown always belongs to the
            // centered team.
            if (!mapTeams.ContainsKey(nowIndex))
            {
                m_Obj_SpiritInfoRoot.SetActive(false);
                m_Obj_TeamInfoRoot.SetActive(true);
                return;
            }

            // Cell 2 matches the spirit with m_nPos 3; an empty cell falls back to the team panel.
            var data = mapTeams[nowIndex].m_listSprite.Find(x => x.m_nPos == _cellPos + 1);
            if (data != null)
            {
                m_Obj_SpiritInfoRoot.SetActive(true);
                m_Obj_TeamInfoRoot.SetActive(false);
                ShowSinglePropertyInfo(data);
            }
            else
            {
                m_Obj_SpiritInfoRoot.SetActive(false);
                m_Obj_TeamInfoRoot.SetActive(true);
            }
        }

        private void ShowSinglePropertyInfo(SpriteTeamBase spriteTeam)
        {
            ClientSpiritData spiritData = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(spriteTeam.m_strSpriteID);

            m_Label_Info_SpiritName.text = spiritData.SpiritName;

            // Stats come from the fight level table keyed by the spirit's config group and current
            // level; with no row, only the name is updated.
            Item_t_spirit_fight_monsterlevel mLevelData = Config_t_spirit_fight_monsterlevel.Singleton.GetConfig(spiritData.Config.f_Group, spiritData.CurrentLevel);
            if (mLevelData == null)
            {
                return;
            }

            m_Label_Property_Atk.text = mLevelData.f_Attack.ToString();
            m_Label_Property_HP.text = mLevelData.f_HP.ToString();
            // Percent values are stored in hundredths of a percent and divided by 100 for display,
            // e.g. 2550 shows as 25% when the field is an integer.
            m_Label_Property_MP.text = $"{mLevelData.f_MagicPoint / 100}%";
            m_Label_Property_CritPro.text = $"{mLevelData.f_Crit / 100}%";
            m_Label_Property_CritValue.text = $"{mLevelData.f_CritDamage / 100}%";
            m_Label_Property_AtkSpeed.text = $"{mLevelData.f_AtkSpeed / 100}%";
            m_Label_Property_PropertyAtk.text = $"{CSingleton<ClientSpirit>.Singleton.GetSpiritAttribute(spiritData) / 100}%";
            m_Spr_Property_AtkIcon.spriteName = CSingleton<ClientSpirit>.Singleton.GetSpiritAttributeIconName(spiritData);
            // The attribute icon may carry a click component that shows attribute details; it is
            // refreshed only when present.
            UI_OnClickPropertyInfoShow prop_OnClickPropertyInfoShow = m_Spr_Property_AtkIcon.GetComponent<UI_OnClickPropertyInfoShow>();
            if (prop_OnClickPropertyInfoShow != null)
            {
                prop_OnClickPropertyInfoShow.SetPropertyType(spiritData);
            }

            // The skill block is filled only after every stat label, so a missing skill config
            // still leaves the stats visible.
            Item_t_spirit_skill skillData = Config_t_spirit_skill.Singleton.GetConfig(spiritData.BattleSkill.m_nSkillID);
            if (skillData == null)
            {
                Debug.LogError("SkillConfigError:" + spiritData.BattleSkill.m_nSkillID);
                return;
            }

            m_Tex_Property_SkillIcon.SetMainTexture("SpriteBattleSkillIcon/", skillData.f_SkillIcon, true, false, false);
            m_Label_Property_SkillLevel.text = $"Lv.{spiritData.BattleSkill.m_nSkillLevel}";
            m_Label_Property_SkillLCD.text = skillData.f_CDTime.ToString();
            m_Label_Property_SkillStar.text = $"{skillData.f_STEnergy / 100}%";
            m_Label_Property_SkillName.text = skillData.f_SkillName;
            m_Label_Property_SkillInfo.text = $"Lv.{skillData.f_LevelText}:{skillData.f_SkillDescription}";
        }

        public void OnClickCell(int _group, int _cellPos)
        {
            // Clicking the selected cell again clears the selection and returns to team totals.
            if (_cellPos == curChooseIndex)
            {
                curChooseIndex = -1;
                ShowCurTeamPropertyInfo();
            }
            else if (_group > 0)
            {
                curChooseIndex = _cellPos;
                ShowSpiritPropertyInfo((byte) _group, _cellPos);
            }
            else
            {
                ShowCurTeamPropertyInfo();
            }
        }

        // 显示编队属性面板
        private void ShowCurTeamPropertyInfo()
        {
            m_Obj_SpiritInfoRoot.SetActive(false);
            m_Obj_TeamInfoRoot.SetActive(true);

            // Running totals start at zero, so a team with no entry in mapTeams ends up showing
            // only the trainer's bonus.
            uint team_atk = 0;
            uint team_hp = 0;
            uint team_mp = 0;
            uint team_crit_pro = 0;
            uint team_crpt_value = 0;
            uint team_as = 0;
            uint[] team_atk_property = new uint[5];

            if (!mapTeams.ContainsKey(nowIndex))
            {
                m_Obj_SpiritInfoRoot.SetActive(false);
                Debug.Log("NoTeam:" + nowIndex);
            }
            else
            {
                var data = mapTeams[nowIndex];
                // Adds each member's level-table stats; if any member or its level row is missing,
                // the method returns before any label is written.
                for (int j = 0; j < data.m_listSprite.Count; j++)
                {
                    var spiritData = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(data.m_listSprite[j].m_strSpriteID);
                    if (spiritData == null)
                    {
                        Debug.LogError("GetOwnedSpiritData not find " + data.m_listSprite[j].m_strSpriteID);
                        return;
                    }

                    Item_t_spirit_fight_monsterlevel mLevelData = Config_t_spirit_fight_monsterlevel.Singleton.GetConfig(spiritData.Config.f_Group, spiritData.CurrentLevel);
                    if (mLevelData == null)
                    {
                        return;
                    }

                    team_atk += mLevelData.f_Attack;
                    team_hp += mLevelData.f_HP;
                    team_mp += mLevelData.f_MagicPoint;
                    team_crit_pro += mLevelData.f_Crit;
                    team_crpt_value += mLevelData.f_CritDamage;
                    team_as += mLevelData.f_AtkSpeed;

                    // Elemental attack totals keep a fixed order that matches
                    // m_Label_TeamPropertyAtks.
                    team_atk_property[0] += mLevelData.f_ForestAtk;
                    team_atk_property[1] += mLevelData.f_WaterAtk;
                    team_atk_property[2] += mLevelData.f_DevilAtk;
                    team_atk_property[3] += mLevelData.f_FantasyAtk;
                    team_atk_property[4] += mLevelData.f_FlyAtk;
                }
            }

            if (CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo != null)
            {
                // The trainer bonus row is the master level entry whose f_RoleLevel equals the
                // trainer's level; with no match nothing is added.
                Item_t_master_level masterLevel = Config_t_master_level.Singleton.Array.FirstOrDefault(x => x.f_RoleLevel == CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo.m_nLevel);
                if (masterLevel != null)
                {
                    team_atk += masterLevel.f_Attack;
                    team_hp += masterLevel.f_HitPoint;
                    team_mp += masterLevel.f_MagicPoint;
                    team_crit_pro += masterLevel.f_Crit;
                    team_crpt_value += masterLevel.f_CritDamage;
                    team_as += masterLevel.f_AtkSpeed;
                }
            }

            m_Label_Team_Atk.text = team_atk.ToString();
            m_Label_Team_HP.text = team_hp.ToString();
            // Sums are uint, so the division truncates: members with crit 1000 and 1500 plus a
            // trainer bonus of 575 give 3075, shown as 30%.
            m_Label_Team_MP.text = $"{team_mp / 100}%";
            m_Label_Team_CritPro.text = $"{team_crit_pro / 100}%";
            m_Label_Team_CritValue.text = $"{team_crpt_value / 100}%";
            m_Label_Team_AtkSpeed.text = $"{team_as / 100}%";
            for (int i = 0; i < m_Label_TeamPropertyAtks.Length; i++)
            {
                m_Label_TeamPropertyAtks[i].text = $"{team_atk_property[i] / 100}%";
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
    }
}
