/*
 * Serializable aquarium constants row keyed by f_Index, with unsigned capacity, quantity and
 * timing values plus a material item string.
 */
using UnityEngine;

[System.Serializable]
public class Item_t_aquarium_constant { 
	public uint f_Index;
	public uint f_Starting_Capacity_of_Aquarium;
	public uint f_Starting_Quantity_of_Fish;
	public uint f_Cleaning_time;
	public uint f_Consume_xingqiu_Reward_Time;
	public string f_Material_Item;
                public uint f_Time_period;
    public uint f_Begin_time;
}
