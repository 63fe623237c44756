using UnityEngine;


[System.Serializable]
public class Item_t_baby_travel_handbook
{
	public uint f_ItemID;
	public string f_RewardOfLight;
	public string f_RewardOfGive;
}
