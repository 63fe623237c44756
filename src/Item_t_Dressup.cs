/*
 * Describes one serialized dressup row: item ID, order, type, resources, effect, and unlock and
 * default values.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_Dressup
{
	public uint f_ItemID;
	public uint f_FirstOrder;
	public uint f_Type;
	public string f_Resources;
	public string f_Effect;
	public uint f_Unlock;
	public uint f_Default;
}
