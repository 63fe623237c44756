/*
 * Describes one serialized dance skill row with a ushort ID, type, level, icon, effect and
 * level-up requirement; the name and illustration are localized on every read.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dance_skill
{
	public ushort f_SkillID;
	public ushort f_SkillType;
	public ushort f_SkillLevel;
	public string f_SkillName_old;
	public string f_SkillIcon;
	public ushort f_SkillEffect;
	public string f_SkillIllustration_old;
	public string f_LevelUpNeed;
	public string f_SkillName { get { return Localization.Get(f_SkillName_old); } }
	public string f_SkillIllustration { get { return Localization.Get(f_SkillIllustration_old); } }
}
