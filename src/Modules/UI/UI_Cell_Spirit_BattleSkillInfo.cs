/*
 * Fills one battle skill row: both labels take the given color, the level label shows "Lv" plus
 * the level, and the info label shows the skill's description from the spirit skill config.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_BattleSkillInfo : MonoBehaviour
    {
        [SerializeField]
        private UILabel lbl_Info;
        [SerializeField]
        private UILabel lbl_Level;

        public void LoadInfo(uint battleSkillLevel, uint battleSkillID, Color color)
        {
            lbl_Level.color = color;
            lbl_Info.color = color;
            // Level 3 gives "Lv3: ".
            lbl_Level.text = string.Format("Lv{0}: ", battleSkillLevel.ToString());
            var skill = Config_t_spirit_skill.Singleton.GetConfig(battleSkillID);
            lbl_Info.text = skill.f_SkillDescription;
        }
    }
}
