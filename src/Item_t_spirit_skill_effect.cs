/*
 * Serializable skill effect row; f_SkillName and f_Description are read-only and call
 * Localization.Get with their _old keys on each access, so no translated text is cached.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_skill_effect
{
	public uint f_ID;
	public uint f_LevelTypeID;
	public string f_SkillName_old;  //tag_多语言
	public string f_SkillType;
	public string f_Num;
	public string f_Description_old;  //tag_多语言
	public uint f_SkillCompany;
	public string f_BuffIcon;
	   
	   //得到多语言对应字段
    public string f_SkillName{  
        get{
            return Localization.Get(f_SkillName_old);
        }
    }
    public string f_Description{  
        get{
            return Localization.Get(f_Description_old);
        }
    }
}
