/*
 * Holds attribute rows whose name and tip are stored as localization keys, and loads the table
 * into a static Singleton once the bundle load callback in LoadFromBundle runs.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_spirit_attribute
{
	///<summary>
	///属性ID
	///</summary>
	public uint f_AttributeID;

	///<summary>
	///属性名称
	///</summary>
	public string f_AttributeName_old;

	/// <summary>
	/// Calls Localization.Get with the stored key on each access, so repeated reads repeat the
	/// lookup.
	/// </summary>
	public string f_AttributeName
	{
		get
		{
			return Localization.Get(f_AttributeName_old);
		}
	}

	///<summary>
	///属性描述
	///</summary>
	public string f_AttributeTips_old;

	public string f_AttributeTips
	{
		get
		{
			return Localization.Get(f_AttributeTips_old);
		}
	}
}

public class Config_t_spirit_attribute : ScriptableObject
{
	public Item_t_spirit_attribute[] Array;

	public static Config_t_spirit_attribute Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_spirit_attribute.u");
		assetItem.Load(delegate
		{
			Singleton = (assetItem.AssetObj as Config_t_spirit_attribute);
			assetItem.Release();
		});
	}
}
