using System;
using UnityEngine;
using Common;

/// <summary>
/// Random-quest rows; the refresh quality and weight lists are strings for the caller to parse.
/// </summary>
[Serializable]
public class Item_t_quest_cp_random
{
	///<summary>
	///任务等级
	///</summary>
	public uint f_Quality;

	///<summary>
	///一级任务ID
	///</summary>
	public string f_TaskID;

	///<summary>
	///宝石任务产出的至高级别
	///</summary>
	public uint f_GemOfHighestQuality;

	///<summary>
	///花费积分执行价格
	///</summary>
	public uint f_PointOfRefresh;

	///<summary>
	///花费积分更换任务品级产出
	///</summary>
	public string f_QualityOfRefresh;

	///<summary>
	///花费积分更换任务品级权重
	///</summary>
	public string f_WeightOfRefresh;
}
