/*
 * Describes one serialized row mapping a total kinship value to a head frame ID.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_family_head_frame
{
	public uint f_Total_Kinship;
	public uint f_Head_Frame;
}
