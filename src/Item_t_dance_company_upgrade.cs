/*
 * Describes one serialized dance company upgrade row: base level, build value, upper limit and
 * added positions.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dance_company_upgrade
{
	public uint f_BaseLevel;
	public uint f_BuildValue;
	public uint f_UpperLimit;
	public uint f_AddPosition;
}
