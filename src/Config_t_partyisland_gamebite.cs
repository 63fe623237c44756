/*
 * Describes rows of the bite game table and loads them into a static Singleton through Init. Init
 * starts the bundle load, and the callback assigns the cast asset and then releases the asset
 * item.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_partyisland_gamebite
{
	///<summary>
	///游戏Id
	///</summary>
	public uint f_GameId;

	///<summary>
	///游戏人数限制
	///</summary>
	public uint f_PeopleLimt;

	///<summary>
	///牙齿数量
	///</summary>
	public uint f_TeethNum;

	///<summary>
	///掉落权重
	///</summary>
	public string f_BiteWeight;

	///<summary>
	///宠物状态
	///</summary>
	public string f_PullTxet_old;

	/// <summary>
	/// Passes the stored key to Localization.Get on every read; the result is not cached.
	/// </summary>
	public string f_PullTxet
	{
		get
		{
			return Localization.Get(f_PullTxet_old);
		}
	}

	///<summary>
	///玩家状态
	///</summary>
	public string f_BiteTxet_old;

	/// <summary>
	/// Same lookup as f_PullTxet, keyed by f_BiteTxet_old.
	/// </summary>
	public string f_BiteTxet
	{
		get
		{
			return Localization.Get(f_BiteTxet_old);
		}
	}
}

public class Config_t_partyisland_gamebite : ScriptableObject
{
	public Item_t_partyisland_gamebite[] Array;

	public static Config_t_partyisland_gamebite Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_partyisland_gamebite.u");
		assetItem.Load(delegate
		{
			Singleton = (assetItem.AssetObj as Config_t_partyisland_gamebite);
			assetItem.Release();
		});
	}
}
