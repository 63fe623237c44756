using System;
using UnityEngine;
using Common;

/// <summary>
/// Drop rows with item ids for male and female players; the portal and slot lists are strings.
/// </summary>
[Serializable]
public class Item_t_spirit_catch_drop
{
	///<summary>
	///序号
	///</summary>
	public uint f_CatchDropID;

	///<summary>
	///探险掉落道具m
	///</summary>
	public uint f_AngelDropM;

	///<summary>
	///探险掉落道具F
	///</summary>
	public uint f_AngelDropF;

	///<summary>
	///挑战掉落m
	///</summary>
	public uint f_DemonDropM;

	///<summary>
	///挑战掉落F
	///</summary>
	public uint f_DemonDropF;

	///<summary>
	///击破掉落M
	///</summary>
	public uint f_TestDropM;

	///<summary>
	///击破掉落F
	///</summary>
	public uint f_TestDropF;

	///<summary>
	///传送门掉落道具M
	///</summary>
	public string f_SportsMeetingDropM;

	///<summary>
	///传送门掉落道具F
	///</summary>
	public string f_SportsMeetingDropF;

	///<summary>
	///传送门对应掏出次数
	///</summary>
	public string f_SportsRateNum;

	///<summary>
	///传送门花费价格
	///</summary>
	public string f_SportsRatePrice;

	///<summary>
	///弹射机掉落几率表
	///</summary>
	public string f_SlotMachineWeight;

	///<summary>
	///弹射机掉落M
	///</summary>
	public string f_SlotMachineDropM;

	///<summary>
	///弹射机掉落F
	///</summary>
	public string f_SlotMachineDropF;

	///<summary>
	///玉兔月掉落
	///</summary>
	public uint f_SpecialDrop;

	///<summary>
	///玉兔月掉落时间节点开始时间
	///</summary>
	public string f_SpecialDropStart;

	///<summary>
	///玉兔月掉落时间节点结束时间
	///</summary>
	public string f_SpecialDropEnd;
}
