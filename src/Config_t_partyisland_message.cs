/*
 * Holds ordered message rows whose text is stored as a localization key, and loads the table into
 * Singleton through Init and the bundle callback.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_partyisland_message
{
	///<summary>
	///序号
	///</summary>
	public uint f_OrderId;

	///<summary>
	///消息文字
	///</summary>
	public string f_MsgText_old;

	public string f_MsgText
	{
		get
		{
			// Resolved on every read from f_MsgText_old, while the serialized field keeps the raw
			// key.
			return Localization.Get(f_MsgText_old);
		}
	}
}

public class Config_t_partyisland_message : ScriptableObject
{
	public Item_t_partyisland_message[] Array;

	public static Config_t_partyisland_message Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_partyisland_message.u");
		assetItem.Load(delegate
		{
			Singleton = (assetItem.AssetObj as Config_t_partyisland_message);
			assetItem.Release();
		});
	}
}
