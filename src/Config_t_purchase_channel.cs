/*
 * Maps a give-item ID to a string of item IDs for each row, and loads the table into Singleton
 * through Init's bundle load callback.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_purchase_channel
{
	///<summary>
	///购买物品id
	///</summary>
	public uint f_GiveItemID;

	///<summary>
	///缺乏物品id
	///</summary>
	public string f_BuyItemID;
}

public class Config_t_purchase_channel : ScriptableObject
{
	public Item_t_purchase_channel[] Array;

	public static Config_t_purchase_channel Singleton
	{
		get;
		// Because the setter is private, only LoadFromBundle's callback changes Singleton.
		private set;
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem assetItem = new NormalAssetItem("data/t_purchase_channel.u");
		assetItem.Load(delegate
		{
			Singleton = (assetItem.AssetObj as Config_t_purchase_channel);
			assetItem.Release();
		});
	}
}
