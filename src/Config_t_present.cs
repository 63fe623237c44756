using System;
using UnityEngine;
using Common;

/// <summary>
/// Present rows giving the popularity, wealth and pet values a gift adds.
/// </summary>
[Serializable]
public class Item_t_present
{
	///<summary>
	///ID 编号
	///</summary>
	public uint f_PresentId;

	///<summary>
	///物品名称
	///</summary>
	public string f_Name_old;

	public string f_Name
	{
		get
		{
			return Localization.Get(f_Name_old);
		}
	}

	///<summary>
	///对应的物品ID
	///</summary>
	public uint f_ItemID;

	///<summary>
	///图标
	///</summary>
	public string f_Icon;

	///<summary>
	///类型
	///</summary>
	public ushort f_Type;

	///<summary>
	///人气
	///</summary>
	public uint f_PopularityValue;

	///<summary>
	///财气
	///</summary>
	public uint f_WealthValue;

	///<summary>
	///宠气
	///</summary>
	public uint f_LoveValue;

	///<summary>
	///影响视野
	///</summary>
	public ushort f_EffectRange;

	///<summary>
	///特效表现
	///</summary>
	public string f_EffectsResources;

	///<summary>
	///赠送后亲密度增加
	///</summary>
	public uint f_BondVal;
}

/// <summary>
/// Bundle-loaded present table; Singleton stays null until the load callback has run.
/// </summary>
public class Config_t_present : ScriptableObject
{
	public Item_t_present[] Array;

	public static Config_t_present Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_present.u");
		assetItem.Load(delegate
		{
			// If the asset type does not match, the cast leaves Singleton null even after a
			// successful load.
			Singleton = (assetItem.AssetObj as Config_t_present);
			assetItem.Release();
		});
	}
}
