/*
 * Serializable hunger row keyed by hunger value, with speed, hostility and increase.
 */
using UnityEngine;

[System.Serializable]
public class Item_t_aquarium_hunger { 
	public uint f_Fish_Hunger;
	public float f_Fish_Speed_of_Movement;
	public uint f_Hostility_Value;
	public uint f_Increase_Amount;
}
