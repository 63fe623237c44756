/*
 * A team-edit cell shows a spirit's battle skill icon and skill level, plus the spirit's current
 * level. It also keeps cell selection in step with the other cells through one broadcast message.
 * A click broadcasts this cell's group and position, and every live cell compares that pair with
 * its own. The matching cell opens a chooser if it is empty, or toggles its choose marker if it
 * holds a spirit, while all other cells hide their marker. The listener is added in Start and
 * removed in OnDestroy.
 */
namespace Modules.UI
{
    using UnityEngine;
    using JallaRa.Network.Utility;
    using ClientData;
    using Common.Messenger;

    public class UI_Spirit_Team_Edit_GroupCell : UI_Spirit_Trainer_Team_TeamEditCell
    {
        [SerializeField] private UITextureEx m_Tex_Skill;
        [SerializeField] private UILabel m_Label_Skill;
        [SerializeField] private UILabel m_Label_OvLevel;
        [SerializeField] private GameObject m_Obj_ChooseCell;

        protected override void Start()
        {
            base.Start();
            UIEventListener.Get(m_Tex_Skill.gameObject).onClick = OnClickSkill;

            // Every cell subscribes, so a single broadcast reaches all of them and each can clear
            // its own marker.
            Messenger<int, int>.AddListener("Str_TrainerEditorClickCell", OnClickCell);
        }

        public override void Init(int pos, JallaRa.SpriteTeam teams, byte groupId = 1, JallaRa.SpriteBase spriteBase = null)
        {
            base.Init(pos, teams, groupId, spriteBase);
            m_Obj_ChooseCell.SetActive(false);
            // Stored after base Init because DoCellClick and OnClickCell compare broadcasts
            // against this value.
            groupID = groupId;

            // An empty slot hides the skill widgets and returns early, so the skill lookup below
            // only runs when a spirit is present.
            if (isNoSpirit)
            {
                m_Tex_Skill.gameObject.SetActive(false);
                m_Label_Skill.gameObject.SetActive(false);
                return;
            }
            else
            {
                m_Tex_Skill.gameObject.SetActive(true);
                m_Label_Skill.gameObject.SetActive(true);
            }

            var skillData = Config_t_spirit_skill.Singleton.GetConfig( data.BattleSkill.m_nSkillID);
            // When no config matches the skill id, SetMainTexture is not called and the icon keeps
            // whatever texture it already had.
            if (skillData != null)
            {
                m_Tex_Skill.SetMainTexture("SpriteBattleSkillIcon/", skillData.f_SkillIcon, true, false, false);
            }

            m_Label_Skill.text = string.Format("Lv.{0}", data.BattleSkill.m_nSkillLevel);
            m_Label_OvLevel.text = string.Format("Lv.{0}", data.CurrentLevel);
        }


        public override void DoCellClick()
        {
            // The click is not handled here but through the messenger, so that every other cell
            // also receives it and resets its marker.
            Messenger<int, int>.Broadcast("Str_TrainerEditorClickCell", groupID, cellPos);
        }

        private void OnClickSkill(GameObject go)
        {
            if (!isNoSpirit)
            {
                UI_Spirit_BattleSkill_DetailWnd.Create(data.BattleSkill);
            }
        }

        private void OnClickCell(int _Group, int _CellPos)
        {
            if (_Group == groupID && _CellPos == cellPos)
            {
                if (isNoSpirit)
                {
                    // Clicking an empty slot opens the spirit chooser for this team and group.
                    UI_Spirit_Team_Edit_Choose.Create(team, (byte)_Group);
                }
                else
                {
                    // Clicking the same filled cell again hides the marker, so repeated clicks
                    // alternate it on and off.
                    m_Obj_ChooseCell.SetActive(!m_Obj_ChooseCell.activeSelf);
                }
            }
            else
            {
                m_Obj_ChooseCell.SetActive(false);
            }
        }
        private void OnDestroy()
        {
            Messenger<int, int>.RemoveListener("Str_TrainerEditorClickCell", OnClickCell);
        }
    }
}
