/*
 * Serializable spirit skill row mixing numeric settings with string columns; f_SkillName and
 * f_SkillDescription translate their _old keys through Localization.Get every time they are read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_skill
{
	public uint f_SkillID;
	public uint f_GroupID;
	public string f_SkillName_old;  //tag_多语言
	public uint f_SkillType;
	public string f_SkillType1;
	public uint f_LevelText;
	public string f_LevelType;
	public string f_SkillAttribute;
	public string f_FixedDamage;
	public string f_Value;
	public string f_effectNum;
	public string f_effectIntervalTime;
	public uint f_STMonster;
	public uint f_CDTime;
	public uint f_STEnergy;
	/// <summary>
	/// f_LevelLimited is a ushort, so it holds 0 to 65535, a narrower range than the uint fields
	/// around it.
	/// </summary>
	public ushort f_LevelLimited;
	public string f_SkillDescription_old;  //tag_多语言
	public string f_SkillIcon;
	public string f_Skilleffect;
	public uint f_SkilleffectTime;
	public uint f_SkillStiff;
	   
	   //得到多语言对应字段
    public string f_SkillName{  
        get{
            return Localization.Get(f_SkillName_old);
        }
    }
    public string f_SkillDescription{  
        get{
            return Localization.Get(f_SkillDescription_old);
        }
    }
}
