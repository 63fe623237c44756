/*
 * Describes one serialized row that maps a rarity value to a score string.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_equip_score_constant
{
	public uint f_Rarity;
	public string f_Score;
}
