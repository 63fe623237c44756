/*
 * Describes one serialized handbook row with a fish ID, a reward, a resource and a can-give value.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_fishing_handbook
{
	public uint f_FishID;
	public string f_Reward;
	public string f_Fish_Res;
	public uint f_Can_Give;
}
