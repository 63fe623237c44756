/*
 * Shows the detail window for one spirit battle skill: its icon, name, level, cooldown and energy
 * cost, plus every level in the skill's group. Create opens the window through UIManager and
 * passes the skill as extra data. OnShowWnd reads the skill back and calls
 * LoadAllLevelBattleSkill, which rebuilds the level rows from Config_t_spirit_skill. The group's
 * entries are sorted by skill ID; all but the last become grid rows, and the last gets its own
 * cell under root_battleSkill_Break. Closing goes through OnHideWnd, which also asks UIManager to
 * hide the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using UnityEngine.AI;
using System.Linq;

namespace Modules.UI
{
    public class UI_Spirit_BattleSkill_DetailWnd : UI_AutoSortDepthWnd
    {
        #region property
        [SerializeField]
        GameObject btn_Close;
        [SerializeField]
        UITextureEx bg;
        /// <summary>
        /// 技能详情
        /// </summary>
        [SerializeField]
        UITextureEx m_BattleSkill_Icon;
        [SerializeField]
        UILabel lbl_BattleSkill_Name;
        [SerializeField]
        UILabel lbl_BattleSkill_Level;
        [SerializeField]
        UILabel lbl_BattleSkill_ColdDown;
        [SerializeField]
        UILabel lbl_BattleSkill_STEnergy;
        [SerializeField]
        GameObject icon_BattleSkill_ColdDown;
        [SerializeField]
        GameObject icon_BattleSkill_STEnergy;
        [SerializeField]
        UILabel lbl_BattleSkill_ColdDown_Hint;
       
        [SerializeField]
        UILabel lbl_BattleSkill_STEnergy_Hint;
        /// <summary>
        /// 技能进化
        /// </summary>
        [SerializeField]
        GameObject cell_BattleSkillInfo;
        [SerializeField]
        GameObject root_battleSkill_Break;

        [SerializeField]
        UIScrollView m_ScrollView;
        [SerializeField]
        UIGrid m_Grid;

        /// <summary>
        /// The skill being shown, set again from the window data each time OnShowWnd runs.
        /// </summary>
        JallaRa.SpriteSkill battleSkill;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_spirit_battleskill_detailwnd; }
        }
        #endregion
        #region method
        public static void Create(JallaRa.SpriteSkill battleSkill)
        {
            // A null skill opens nothing, because the window needs a skill to fill its labels.
            if (battleSkill == null)
            {
                return;
            }
            //精灵显示时再请求
            UIManager.ShowUISync(UIFlag.ui_spirit,
                                 UIFlag.ui_spirit_battleskill_detailwnd,
                                 UIFlag.none,
                                 false,
                                 battleSkill);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btn_Close).onClick = OnCloseWnd;
            UIEventListener.Get(icon_BattleSkill_ColdDown).onPress = OnPressIcon;
            UIEventListener.Get(icon_BattleSkill_STEnergy).onPress = OnPressIcon;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null)
            {
                bg.SetMainTexture("CommonTex/", "panel_bg_new");
                // ExData is the skill passed to Create; the 'as' cast gives null for any other
                // type.
                battleSkill = wndData.ExData as JallaRa.SpriteSkill;
                lbl_BattleSkill_ColdDown_Hint.text = Config_t_spirit_attribute.Singleton.Array.FirstOrDefault(x => x.f_AttributeID == 12).f_AttributeTips;
                lbl_BattleSkill_STEnergy_Hint.text = Config_t_spirit_attribute.Singleton.Array.FirstOrDefault(x => x.f_AttributeID == 13).f_AttributeTips;
                LoadAllLevelBattleSkill(battleSkill);
            }
        }

        /// <summary>
        /// Rows left by earlier calls are removed before this call's rows are added.
        /// </summary>
        void LoadAllLevelBattleSkill(JallaRa.SpriteSkill battleSkill)
        {
            ClearChildren(m_Grid.gameObject);
            ClearChildren(root_battleSkill_Break);
            // Flags the grid for layout; Reposition is also called once the new rows exist.
            m_Grid.repositionNow = true;
            m_BattleSkill_Icon.SetMainTexture("SpriteBattleSkillIcon/",
                  CSingleton<ClientData.ClientSpirit>.Singleton.GetSpiritBattleSkillSpriteName(battleSkill.m_nSkillID));
            lbl_BattleSkill_Name.text = CSingleton<ClientData.ClientSpirit>.Singleton.GetSpiritBattleSkillName(battleSkill.m_nSkillID);

            // cnt counts every config entry in the skill's group, i.e. its levels. The label shows
            // cnt-1 as the top level, so a group of 5 entries reads e.g. "Lv2/4".
            int cnt = Config_t_spirit_skill.Singleton.Array.Count(x => x.f_GroupID == battleSkill.m_nGroupID);
            lbl_BattleSkill_Level.text = string.Format("Lv{0}/{1}", battleSkill.m_nSkillLevel,(cnt-1).ToString());
            lbl_BattleSkill_ColdDown.text = Config_t_spirit_skill.Singleton.GetConfig(battleSkill.m_nSkillID).f_CDTime.ToString();
            // The configured energy value is shown divided by 100.
            lbl_BattleSkill_STEnergy.text = (Config_t_spirit_skill.Singleton.GetConfig(battleSkill.m_nSkillID).f_STEnergy/100).ToString();

            // An empty group stops here, after the header labels are set and before any rows are
            // built.
            if (cnt == 0)
            {
                Debug.Log("sth wrong with skill info");
                return;
            }
            //继承树
            List<Item_t_spirit_skill> inheritList = Config_t_spirit_skill.Singleton.Array.Where(x => x.f_GroupID == battleSkill.m_nGroupID).OrderBy(x => x.f_SkillID)
                .ToList();
            // Row colours: gray for levels below the current skill, dark blue for the current one,
            // light gray for those above it.
            Color32 grayColor = new Color32(80, 80, 81, 255);
            Color32 darkBlueColor = new Color32(76, 107, 180, 255);
            Color32 lightGrayColor = new Color32(157, 158, 160, 255);
            // Only the first cnt-1 entries become grid rows. Example: with 4 entries and the
            // current skill second by ID, rows 1, 2 and 3 are gray, dark blue and light gray, and
            // the 4th entry goes into the separate cell below.
            for (int i = 0; i < cnt-1; i++)
            {
                GameObject itemObj = NGUITools.AddChild(m_Grid.gameObject, cell_BattleSkillInfo.gameObject);
                itemObj.SetActive(true);
                var iterm = inheritList[i];
                // Levels are compared by skill ID, so the colours follow level order only while
                // IDs rise with level inside a group.
                if (iterm.f_SkillID < battleSkill.m_nSkillID)
                {
                    itemObj.GetComponent<UI_Cell_Spirit_BattleSkillInfo>().LoadInfo((uint)(i+1),inheritList[i].f_SkillID, grayColor);
                }
                else if (iterm.f_SkillID == battleSkill.m_nSkillID)
                {
                    itemObj.GetComponent<UI_Cell_Spirit_BattleSkillInfo>().LoadInfo((uint)(i+1), inheritList[i].f_SkillID, darkBlueColor);
                }
                else
                {
                    itemObj.GetComponent<UI_Cell_Spirit_BattleSkillInfo>().LoadInfo((uint)(i+1), inheritList[i].f_SkillID, lightGrayColor);
                }
            }
            m_Grid.Reposition();
            // The current skill is at max level when it has the group's highest skill ID.
            bool isMaxLv = battleSkill.m_nSkillID == inheritList.LastOrDefault().f_SkillID;

            //断裂的技能
            GameObject battleSkill_Break = NGUITools.AddChild(root_battleSkill_Break, cell_BattleSkillInfo.gameObject);
            battleSkill_Break.SetActive(true);
            // The last level sits at a fixed local position under its own root rather than in the
            // grid. It is numbered cnt-1, the same number as the last grid row.
            battleSkill_Break.transform.localPosition = new Vector3(-300, -230,0);
            battleSkill_Break.GetComponent<UI_Cell_Spirit_BattleSkillInfo>().LoadInfo((uint)(cnt-1), inheritList.LastOrDefault().f_SkillID , isMaxLv ? darkBlueColor : lightGrayColor);

        }
        

        private void ClearChildren(GameObject root)
        {
            // Walks backwards so that removing a child does not shift the indices still to be
            // visited.
            for (int i = root.transform.childCount - 1; i >= 0; i--)
            {
                Transform child = root.transform.GetChild(i);
                // The template row is left in place, since every new row is copied from it.
                if (child.gameObject == cell_BattleSkillInfo)
                {
                    continue;
                }
                // Detaching first matters because Destroy only takes effect at the end of the
                // frame. Without it, the dying rows would still count as grid children when
                // Reposition runs later in the same call.
                child.SetParent(null, false);
                GameObject.Destroy(child.gameObject);
            }
        }

        void OnCloseWnd(GameObject go)
        {
            OnHideWnd();
        }
        void OnPressIcon(GameObject go,bool isPress)
        {
            // The pressed icon's first child is shown while the press lasts and hidden on release.
            go.transform.GetChild(0).gameObject.SetActive(isPress);
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            UIManager.HideUIWnd(UIID);
        }
        #endregion
    }

}
