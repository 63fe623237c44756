/*
 * Holds rows of three unsigned IDs per entry and loads them into a static Singleton. Init starts
 * the bundle load, and the callback assigns the cast asset.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_personal_name
{
	///<summary>
	///唯一ID
	///</summary>
	public uint f_ItemID;

	///<summary>
	///背景排位
	///</summary>
	public uint f_FirstOrder;

	///<summary>
	///信息栏
	///</summary>
	public uint f_NameID;
}

public class Config_t_personal_name : ScriptableObject
{
	public Item_t_personal_name[] Array;

	public static Config_t_personal_name Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_personal_name.u");
		assetItem.Load(delegate
		{
			// Reading Singleton before this callback runs gives null.
			Singleton = (assetItem.AssetObj as Config_t_personal_name);
			assetItem.Release();
		});
	}
}
