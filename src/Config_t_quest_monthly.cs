using System;
using UnityEngine;
using Common;

/// <summary>
/// Monthly-card rows; the gold and double-card rewards are strings, kept separately for male and
/// female.
/// </summary>
[Serializable]
public class Item_t_quest_monthly
{
	///<summary>
	///月卡配置ID
	///</summary>
	public uint f_ActivityNum;

	///<summary>
	///该月卡是玩家第几个活动
	///</summary>
	public uint f_ActivityStage;

	///<summary>
	///男性付费奖励
	///</summary>
	public string f_RewardM;

	///<summary>
	///男性直接获得金币数
	///</summary>
	public string f_GoldRewardM;

	///<summary>
	///男性直接拥有双倍卡数
	///</summary>
	public string f_DoubleCardRewardM;

	///<summary>
	///男性模型准备好展示标记 0-无  1-主驱动 2-第二驱动
	///</summary>
	public uint f_DisplayM;

	///<summary>
	///男性模型展示部件类型
	///</summary>
	public string f_DisplayPartM;

	///<summary>
	///女性付费奖励
	///</summary>
	public string f_RewardWM;

	///<summary>
	///女性直接获得金币数
	///</summary>
	public string f_GoldRewardWM;

	///<summary>
	///女性直接拥有双倍卡数
	///</summary>
	public string f_DoubleCardRewardWM;

	///<summary>
	///女性模型准备好展示标记 0-无  1-主驱动 2-第二驱动
	///</summary>
	public uint f_DisplayWM;

	///<summary>
	///女性模型展示部件类型
	///</summary>
	public string f_DisplayPartWM;
}

/// <summary>
/// Bundle-loaded monthly-card table. Readers must handle a null Singleton while the load is
/// pending.
/// </summary>
public class Config_t_quest_monthly : ScriptableObject
{
	public Item_t_quest_monthly[] Array;

	public static Config_t_quest_monthly Singleton
	{
		get;
		private set;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem assetItem = new NormalAssetItem("data/t_quest_monthly.u");
		assetItem.Load(delegate
		{
			// A failed cast stores null, and that cannot be told apart from "not loaded yet".
			Singleton = (assetItem.AssetObj as Config_t_quest_monthly);
			assetItem.Release();
		});
	}
}
