/*
 * Serializable boss row holding many string columns and paired frequency and probability uints for
 * the BB, AU, Dynamic and GJ cases; four read-only properties translate the guard, hobby,
 * character and language keys through Localization.Get.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_star_sign_boss
{
	public uint f_BossID;
	/// <summary>
	/// f_BossName is used as stored, unlike the _old fields, which only become display text through
	/// their properties.
	/// </summary>
	public string f_BossName;
	public string f_Guard_old;  //tag_多语言
	public string f_BloodType;
	public string f_Hobby_old;  //tag_多语言
	public string f_Character_old;  //tag_多语言
	public string f_BossEquipM;
	/// <summary>
	/// Unity binds serialized values by field name, so renaming this field, f_f_BossEquipF, loses
	/// the data already stored under it.
	/// </summary>
	public string f_f_BossEquipF;
	public string f_BossLanguage_old;  //tag_多语言
	public string f_DetermineWeight;
	public string f_ScoreCoefficient;
	public uint f_RandomFrequencyBB;
	public uint f_SkillTriggerProbabilityBB;
	public uint f_RandomFrequencyAU;
	public uint f_SkillTriggerProbabilityAU;
	public uint f_RandomFrequencyDynamic;
	public uint f_SkillTriggerProbabilityDynamic;
	public string f_SkillID;
	public string f_DanceType_Weight;
	public string f_MusicDifficulty;
	public string f_Fight_Boss_DropID_M;
	public string f_Fight_Boss_DropID_F;
	public string f_Reward_Num;
	public string f_Reward_Weight;
	public string f_ReferenceItemID_M;
	public string f_ReplaceItemID_M;
	public string f_ReferenceItemID_F;
	public string f_ReplaceItemID_F;
	public uint f_RandomFrequencyGJ;
	public uint f_SkillTriggerProbabilityGJ;
	   
	   //得到多语言对应字段
    public string f_Guard{  
        get{
            return Localization.Get(f_Guard_old);
        }
    }
    public string f_Hobby{  
        get{
            return Localization.Get(f_Hobby_old);
        }
    }
    public string f_Character{  
        get{
            return Localization.Get(f_Character_old);
        }
    }
    public string f_BossLanguage{  
        get{
            return Localization.Get(f_BossLanguage_old);
        }
    }
}
