/*
 * Partial serializable row whose f_ItemID keys Config_t_baby_travel_handbook lookups.
 */
using UnityEngine;

[System.Serializable]
public partial class Item_t_baby_travel_handbook { 
	public uint f_ItemID;
}
