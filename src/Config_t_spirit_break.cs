using System;
using UnityEngine;
using Common;

/// <summary>
/// Breakthrough rows for each spirit and level. Role type 0 is test, 1 is the male lead and 2 is
/// the female lead.
/// </summary>
[Serializable]
public class Item_t_spirit_break
{
	///<summary>
	///ID
	///</summary>
	public uint f_ID;

	///<summary>
	///角色名字
	///</summary>
	public string f_BreakRole_old;

	public string f_BreakRole
	{
		get
		{
			return Localization.Get(f_BreakRole_old);
		}
	}

	///<summary>
	///角色对应ID(0-测试，1-男主，2-女主)
	///</summary>
	public ushort f_RoleType;

	///<summary>
	///御灵唯一ID
	///</summary>
	public uint f_SpiritID;

	///<summary>
	///此次突破对应等级
	///</summary>
	public uint f_Level;

	///<summary>
	///突破对应星级
	///</summary>
	public uint f_SpiritStar;

	///<summary>
	///突破对应材料
	///</summary>
	public string f_MaterialItem;

	///<summary>
	///突破对应金币费用
	///</summary>
	public uint f_CoinPrice;

	///<summary>
	///金币对应数量
	///</summary>
	public uint f_CoinPriceNum;

	///<summary>
	///大师称号
	///</summary>
	public string f_MasterTitle_old;

	/// <summary>
	/// The master title is looked up from its key on every read.
	/// </summary>
	public string f_MasterTitle
	{
		get
		{
			return Localization.Get(f_MasterTitle_old);
		}
	}

	///<summary>
	///称号对应数值
	///</summary>
	public uint f_TitleID;

	///<summary>
	///当前等级等级上限
	///</summary>
	public uint f_FinishLevelLock;

	///<summary>
	///下级突破对应材料
	///</summary>
	public string f_NextMaterialItem;

	///<summary>
	///突破对应金币费用
	///</summary>
	public uint f_NextCoinPrice;

	///<summary>
	///下级金币对应数量
	///</summary>
	public uint f_NextCoinPriceNum;

	///<summary>
	///下级的等级上限
	///</summary>
	public uint f_NextLevelLock;

	///<summary>
	///本级文字描述
	///</summary>
	public string f_LevelText_old;

	/// <summary>
	/// The level and skill texts are localized, but f_LookText is returned raw without a lookup.
	/// </summary>
	public string f_LevelText
	{
		get
		{
			return Localization.Get(f_LevelText_old);
		}
	}

	///<summary>
	///技能描述
	///</summary>
	public string f_SkillText_old;

	public string f_SkillText
	{
		get
		{
			return Localization.Get(f_SkillText_old);
		}
	}

	///<summary>
	///突破预览文字
	///</summary>
	public string f_LookText;
}

/// <summary>
/// Bundle-loaded breakthrough table; Singleton is null before the load callback.
/// </summary>
public class Config_t_spirit_break : ScriptableObject
{
	public Item_t_spirit_break[] Array;

	public static Config_t_spirit_break Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_spirit_break.u");
		assetItem.Load(delegate
		{
			Singleton = (assetItem.AssetObj as Config_t_spirit_break);
			assetItem.Release();
		});
	}
}
