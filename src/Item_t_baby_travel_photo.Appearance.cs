/*
 * Appearance columns of this row type; the position is two separate integers.
 */
using UnityEngine;


public partial class Item_t_baby_travel_photo
{
	public uint f_Quality;
	public string f_Resource;
	public float f_Scale;
	public int f_Position_X;
	public int f_Position_Y;
	public string f_Action;
}
