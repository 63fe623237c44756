using System;
using UnityEngine;
using Common;

/// <summary>
/// Gift rows keep the throw points and the timetable as raw strings for the caller to parse.
/// </summary>
[Serializable]
public class Item_t_partyisland_gift
{
	///<summary>
	///奖励Id
	///</summary>
	public uint f_GiftID;

	///<summary>
	///单次刷新时间间隔
	///</summary>
	public uint f_GiftRefreshTimeInterval;

	///<summary>
	///单次刷新数量
	///</summary>
	public uint f_GiftRefreshNum;

	///<summary>
	///一次性获取限制
	///</summary>
	public uint f_GetGiftLimt;

	///<summary>
	///投掷点
	///</summary>
	public string f_GiftCoordinates;

	///<summary>
	///时间表
	///</summary>
	public string f_GiftRefreshTime;
}
