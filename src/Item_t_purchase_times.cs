using System;
using UnityEngine;
using Common;

/// <summary>
/// Rows pricing purchase counts; the money quantity is a raw string.
/// </summary>
[Serializable]
public class Item_t_purchase_times
{
	///<summary>
	///购买次数ID
	///</summary>
	public uint f_PurchaseTimesID;

	///<summary>
	///次数
	///</summary>
	public uint f_Value;

	///<summary>
	///数量
	///</summary>
	public uint f_Times;

	///<summary>
	///所需货币数量
	///</summary>
	public string f_MoneyQuantity;

	///<summary>
	///货币类型
	///</summary>
	public ushort f_CurrencyType;
}
