/*
 * Describes one serialized fishing row pairing a second count with a probability.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_fishing
{
	public uint f_Second;
	public uint f_Probability;
}
