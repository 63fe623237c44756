/*
 * Describes one serialized hot spring row: level, clean value and experience amount.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dance_company_hot_spring
{
	public uint f_HotSpringLevel;
	public uint f_CleanValue;
	public uint f_HotSpringExp;
}
