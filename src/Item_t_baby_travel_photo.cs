/*
 * Partial serializable row whose f_PhotoID keys Config_t_baby_travel_photo lookups.
 */
using UnityEngine;

[System.Serializable]
public partial class Item_t_baby_travel_photo { 
	public uint f_PhotoID;
}
