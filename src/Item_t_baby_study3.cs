/*
 * Partial serializable row holding the f_AbilityLevel key used by Config_t_baby_study3.
 */
using UnityEngine;

[System.Serializable]
public partial class Item_t_baby_study3 { 
	public uint f_AbilityLevel;
}
