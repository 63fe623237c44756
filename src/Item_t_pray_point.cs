/*
 * One serialized pray point row, grouped by f_PreyID in Config_t_pray_point.
 */
using System;
using UnityEngine;


[Serializable]
public class Item_t_pray_point
{
	public uint f_Index;
	public uint f_PreyID;
	public uint f_Number;
	public string f_MaleReward;
	public string f_FemaleReward;
}
