/*
 * Describes one serialized row that maps a catwalk item ID to an item score string.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_catwalk_part
{
	public uint f_ItemID;
	public string f_ItemScore;
}
