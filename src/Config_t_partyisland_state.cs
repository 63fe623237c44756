/*
 * Holds state rows with a localized name, an icon name and a special flag, and loads the table
 * into a static Singleton when Init's bundle load completes.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_partyisland_state
{
	///<summary>
	///序号
	///</summary>
	public uint f_OrderId;

	///<summary>
	///状态文字
	///</summary>
	public string f_StateName_old;

	public string f_StateName
	{
		get
		{
			return Localization.Get(f_StateName_old);
		}
	}

	///<summary>
	///状态图标
	///</summary>
	public string f_StateIcon;

	///<summary>
	///特殊状态
	///</summary>
	public uint f_IsSpecial;
}

public class Config_t_partyisland_state : ScriptableObject
{
	public Item_t_partyisland_state[] Array;

	public static Config_t_partyisland_state Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_partyisland_state.u");
		assetItem.Load(delegate
		{
			// Only this callback sets Singleton, because the setter is private; a failed cast
			// leaves it null.
			Singleton = (assetItem.AssetObj as Config_t_partyisland_state);
			assetItem.Release();
		});
	}
}
