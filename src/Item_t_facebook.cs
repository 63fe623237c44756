/*
 * Describes one serialized row pairing an index with a reward ID string.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_facebook
{
	public uint f_Index;
	public string f_RewardID;
}
