using System;
using UnityEngine;
using Common;

/// <summary>
/// First-top-up rows. f_id and f_type are bytes, so values stay within 0..255, and f_price is in
/// cents.
/// </summary>
[Serializable]
public class Item_t_RechargeFirst
{
	///<summary>
	///物品ID
	///</summary>
	public byte f_id;

	///<summary>
	///充值方式
	///</summary>
	public byte f_type;

	///<summary>
	///背景
	///</summary>
	public string f_BackgroundPicture;

	///<summary>
	///男性奖励
	///</summary>
	public string f_MaleRewardItem;

	///<summary>
	///女性奖励
	///</summary>
	public string f_FeMaleRewardItem;

	///<summary>
	///充值档位ID
	///</summary>
	public uint f_chargeID;

	///<summary>
	///图标提示开关
	///</summary>
	public byte f_switch;

	///<summary>
	///原价（分）
	///</summary>
	public uint f_price;

	///<summary>
	///礼包描述
	///</summary>
	public string f_description_old;

	/// <summary>
	/// The package description is localized on every access.
	/// </summary>
	public string f_description
	{
		get
		{
			return Localization.Get(f_description_old);
		}
	}
}

/// <summary>
/// Bundle-loaded first-top-up table; Singleton is null until it has loaded.
/// </summary>
public class Config_t_RechargeFirst : ScriptableObject
{
	public Item_t_RechargeFirst[] Array;

	public static Config_t_RechargeFirst Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_RechargeFirst.u");
		assetItem.Load(delegate
		{
			Singleton = (assetItem.AssetObj as Config_t_RechargeFirst);
			assetItem.Release();
		});
	}
}
