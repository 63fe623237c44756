using System;
using UnityEngine;
using Common;

/// <summary>
/// Ranking rows; the start time and the maximum rank are strings, and f_DataClear is a uint flag.
/// </summary>
[Serializable]
public class Item_t_ranktime
{
	///<summary>
	///排行榜ID
	///</summary>
	public uint f_RankTimeID;

	///<summary>
	///排行榜名
	///</summary>
	public string f_RankName_old;

	public string f_RankName
	{
		get
		{
			return Localization.Get(f_RankName_old);
		}
	}

	///<summary>
	///排行类型
	///</summary>
	public uint f_RanType;

	///<summary>
	///排行榜开服周数
	///</summary>
	public uint f_Week;

	///<summary>
	///排行榜开始时间
	///</summary>
	public string f_Time;

	///<summary>
	///排行榜 维持相应的最大名次
	///</summary>
	public string f_RankMax;

	///<summary>
	///是否清空无名次玩家
	///</summary>
	public uint f_DataClear;
}
