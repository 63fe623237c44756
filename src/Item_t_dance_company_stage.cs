/*
 * Describes one serialized dance company stage row: stage level, level-up value and war points.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dance_company_stage
{
	public uint f_StageLevel;
	public uint f_LevelUpValue;
	public uint f_WarPoint;
}
