/*
 * Serializable monster row of model, show-time and combat stats; f_SpiritName translates
 * f_SpiritName_old through Localization.Get on each read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_fight_monster
{
	public uint f_SpiritID;
	public string f_SpiritName_old;  //tag_多语言
	public uint f_SpiritLevel;
	public uint f_Spiritype;
	public uint f_SpiritModelID;
	/// <summary>
	/// f_SpiritModel is a string kept next to the numeric f_SpiritModelID, and nothing here keeps
	/// the two in step.
	/// </summary>
	public string f_SpiritModel;
	public uint f_SpiritSkill;
	public uint f_SpiritShowTime;
	public uint f_SpiritShowTimeEffects;
	public string f_SpiritShowTimeStarTime;
	public uint f_SpiritShowTimeQTE;
	public uint f_SpiritAtc;
	public uint f_SpiritHP;
	public uint f_SpiritCrit;
	public uint f_SpiritCritDem;
	public uint f_SpiritMPSpeed;
	   
	   //得到多语言对应字段
    public string f_SpiritName{  
        get{
            return Localization.Get(f_SpiritName_old);
        }
    }
}
