/*
 * Serializable row of per-level spirit stats, one uint per stat, so every value is whole and
 * non-negative; f_SpiritName translates f_SpiritName_old through Localization.Get when read.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_spirit_fight_monsterlevel
{
	public uint f_SpiritID;
	public string f_SpiritName_old;  //tag_多语言
	public uint f_Level;
	public uint f_HP;
	public uint f_Attack;
	public uint f_MagicPoint;
	public uint f_AtkSpeed;
	public uint f_Crit;
	public uint f_CritDamage;
	public uint f_ForestAtk;
	public uint f_WaterAtk;
	public uint f_DevilAtk;
	public uint f_FantasyAtk;
	public uint f_FlyAtk;
	   
	   //得到多语言对应字段
    public string f_SpiritName{  
        get{
            return Localization.Get(f_SpiritName_old);
        }
    }
}
