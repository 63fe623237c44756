/*
 * Describes one serialized blind box series row with currency, price, discount, a date range,
 * several ushort category values, a badge, and lucky and recovery price values.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_blindbox_series
{
	public uint f_BlindBoxSeriesID;
	public string f_BlindBoxSeriesName_old;
	public ushort f_Currency;
	public uint f_Price;
	public string f_IconID;
	public uint f_Discount;
	public string f_BeginDate;
	public string f_EndDate;
	public ushort f_NewHot;
	public ushort f_Gender;
	public ushort f_Classification;
	public ushort f_Recommend;
	public uint f_BadgeID;
	public ushort f_Baby;
	public uint f_Lucky;
	public uint f_RecoveryPrice;
	/// <summary>
	/// Only the series name passes through Localization.Get here; the other string fields get no
	/// lookup in this class.
	/// </summary>
	public string f_BlindBoxSeriesName { get { return Localization.Get(f_BlindBoxSeriesName_old); } }
}
