/*
 * Serializable title row of display resources, sorting and quality values; f_TitleName and
 * f_HowToObtain translate their _old keys through Localization.Get on each read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_title
{
	public uint f_TitleID;
	public string f_TitleName_old;  //tag_多语言
	public uint f_TitleType;
	public uint f_TitleTime;
	public string f_TextBG;
	public string f_StaticPicOfSpecialEffects;
	public string f_SpecialEffects;
	public string f_TitleScale;
	public string f_HowToObtain_old;  //tag_多语言
	public uint f_SortWeight;
	public uint f_TitleQuality;
	public uint f_SeriesTitle;
	public uint f_CoverTitle;
	public string f_TitleColor;
	/// <summary>
	/// t_ItemID lacks the f_ prefix; Unity binds serialized data by field name, so it must keep
	/// this exact name.
	/// </summary>
	public uint t_ItemID;
	   
	   //得到多语言对应字段
    public string f_TitleName{  
        get{
            return Localization.Get(f_TitleName_old);
        }
    }
    public string f_HowToObtain{  
        get{
            return Localization.Get(f_HowToObtain_old);
        }
    }
}
