/*
 * Serializable row of skill effect, sound and shake settings; f_SkillName resolves f_SkillName_old
 * through Localization.Get each time it is read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_skill_effectlist
{
	public uint f_SkillID;
	public string f_SkillName_old;  //tag_多语言
	public string f_Skilleffect;
	public uint f_SkillCompany;
	public string f_EffectPositon;
	public string f_SkillSound;
	public uint f_Shock;
	public uint f_ShockDelay;
	public uint f_Shock_Time;
	public uint f_Shock_level;
	public uint f_Shock_Dire;
	   
	   //得到多语言对应字段
    public string f_SkillName{  
        get{
            return Localization.Get(f_SkillName_old);
        }
    }
}
