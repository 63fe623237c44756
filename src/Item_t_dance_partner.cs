/*
 * Describes one serialized dance partner row with an index, a fashion string and sex.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dance_partner
{
	public uint f_Index;
	public string f_Fashion;
	public uint f_Sex;
}
