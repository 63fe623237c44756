/*
 * Describes one serialized row giving the upgrade success rate for a level.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_equip_upgrade_success_rate
{
	public uint f_Level;
	public uint f_SuccessRate;
}
