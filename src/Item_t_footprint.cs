/*
 * Describes one serialized footprint row with currency, style, male and female groups, walk and
 * fly gaps, and a node path.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_footprint
{
	public uint f_ItemID;
	public ushort f_Currency;
	public ushort f_Style;
	public uint f_Group_Male;
	public uint f_Group_Female;
	public ushort f_Gap_Walk;
	public ushort f_Gap_Fly;
	public string f_Node_Path;
}
