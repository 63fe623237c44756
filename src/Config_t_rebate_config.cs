using System;
using UnityEngine;
using Common;

/// <summary>
/// Rebate settings; f_Reward and f_TypeLaw are strings that the caller parses.
/// </summary>
[Serializable]
public class Item_t_rebate_config
{
	///<summary>
	///点赞上限
	///</summary>
	public uint f_DefendMag;

	///<summary>
	///该接口防刷次数
	///</summary>
	public uint f_DefendNum;

	///<summary>
	///多长时间重置防刷次数
	///</summary>
	public uint f_DefendTime;

	///<summary>
	///点赞提示
	///</summary>
	public uint f_MagNotice;

	///<summary>
	///返利领取计数充值档
	///</summary>
	public uint f_RechargeID;

	///<summary>
	///分享广告的cd
	///</summary>
	public uint f_AdvertCD;

	///<summary>
	///单日最大累计领取
	///</summary>
	public uint f_KeyLimit;

	///<summary>
	///累计充值的消耗，决定重置上限
	///</summary>
	public uint f_ItemID;

	///<summary>
	///返利档位
	///</summary>
	public string f_Reward;

	///<summary>
	///返利计算领取的次数上线
	///</summary>
	public uint f_Count;

	///<summary>
	///提示比例配置
	///</summary>
	public string f_TypeLaw;
}

/// <summary>
/// Bundle-loaded rebate table; Singleton is null until the asynchronous callback runs.
/// </summary>
public class Config_t_rebate_config : ScriptableObject
{
	public Item_t_rebate_config[] Array;

	public static Config_t_rebate_config Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_rebate_config.u");
		assetItem.Load(delegate
		{
			// The asset reference is taken before Release, so the order of these two lines
			// matters.
			Singleton = (assetItem.AssetObj as Config_t_rebate_config);
			assetItem.Release();
		});
	}
}
