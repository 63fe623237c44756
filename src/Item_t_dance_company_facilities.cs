/*
 * Describes one serialized dance company facility row; for building, clean, culture and stage it
 * stores a count, a ushort currency, a value and a reward string.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dance_company_facilities
{
	public uint f_Files;
	public uint f_BuildingNum;
	public ushort f_BuildingCurrency;
	public uint f_BuildingValue;
	public string f_BuildingReward;
	public uint f_CleanNum;
	public ushort f_CleanCurrency;
	public uint f_BubbleValue;
	public string f_CleanReward;
	public uint f_CultureNum;
	public ushort f_CultureCurrency;
	public uint f_CultureValue;
	public string f_CultureReward;
	public uint f_StageNum;
	public ushort f_StageCurrency;
	public uint f_StageValue;
	public string f_StageReward;
}
