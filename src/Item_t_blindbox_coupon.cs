/*
 * Describes one serialized coupon row: currency, satisfy and reduction amounts, and begin and end
 * date strings.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_blindbox_coupon
{
	public uint f_CouponID;
	public ushort f_Currency;
	public uint f_SatisfyAmount;
	public uint f_ReductionAmount;
	public string f_BeginDate;
	public string f_EndDate;
}
