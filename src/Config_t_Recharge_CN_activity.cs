/*
 * Holds recharge activity rows in a serializable item type and loads the whole table from a bundle
 * asset into a static Singleton. Callers must call Init and wait for the load callback before
 * reading Singleton.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_Recharge_CN_activity
{
	///<summary>
	///充值ids(这里的TYPE8为参数）
	///</summary>
	public uint f_ID;

	///<summary>
	///开始日期
	///</summary>
	public string f_BeginDate;

	///<summary>
	///结束日期
	///</summary>
	public string f_EndDate;

	///<summary>
	///折扣率
	///</summary>
	public uint f_Discount;

	///<summary>
	///实际显示价格
	///</summary>
	public string f_RealShowPrice;

	///<summary>
	///购买上限
	///</summary>
	public uint f_Buyfrequency;
}

public class Config_t_Recharge_CN_activity : ScriptableObject
{
	public Item_t_Recharge_CN_activity[] Array;

	public static Config_t_Recharge_CN_activity Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_Recharge_CN_activity.u");
		assetItem.Load(delegate
		{
			// An as cast gives null rather than an exception when the loaded asset is another
			// type, so Singleton can stay null.
			Singleton = (assetItem.AssetObj as Config_t_Recharge_CN_activity);
			assetItem.Release();
		});
	}
}
