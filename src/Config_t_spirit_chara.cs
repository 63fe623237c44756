using System;
using UnityEngine;
using Common;

/// <summary>
/// Spirit rows linking a localized name to a spirit id and its skill data.
/// </summary>
[Serializable]
public class Item_t_spirit_chara
{
	///<summary>
	///id
	///</summary>
	public uint f_ID;

	///<summary>
	///配置对应御灵名字
	///</summary>
	public string f_SpiritName_old;

	public string f_SpiritName
	{
		get
		{
			return Localization.Get(f_SpiritName_old);
		}
	}

	///<summary>
	///配置对应御灵ID
	///</summary>
	public uint f_SpiritID;

	///<summary>
	///御灵种族
	///</summary>
	public uint f_SpiritClan;

	///<summary>
	///御灵技能条数
	///</summary>
	public uint f_SkillNum;

	///<summary>
	///技能升级等级
	///</summary>
	public uint f_SkillLevel;

	///<summary>
	///御灵技能
	///</summary>
	public uint f_SpiritSkill;

	///<summary>
	///突破对应材料
	///</summary>
	public string f_MaterialItem;

	///<summary>
	///技能突破对应金币费用
	///</summary>
	public string f_CoinPriceCurrency;

	///<summary>
	///技能突破对应金币对应数量
	///</summary>
	public string f_CoinPriceNum;

	///<summary>
	///目标突破技能
	///</summary>
	public uint f_BreakSkill;
}

/// <summary>
/// Bundle-loaded spirit table, used through Singleton once the load has finished.
/// </summary>
public class Config_t_spirit_chara : ScriptableObject
{
	public Item_t_spirit_chara[] Array;

	public static Config_t_spirit_chara Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_spirit_chara.u");
		assetItem.Load(delegate
		{
			// The cast yields null on a type mismatch; the handle is released once the reference
			// has been kept.
			Singleton = (assetItem.AssetObj as Config_t_spirit_chara);
			assetItem.Release();
		});
	}
}
