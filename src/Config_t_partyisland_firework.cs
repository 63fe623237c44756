/*
 * Loads the firework table asset from the bundle and sets it as Singleton once the Load callback
 * runs; until then Singleton is null.
 */
using System;
using UnityEngine;
using Common;

public class Config_t_partyisland_firework : ScriptableObject
{
	public Item_t_partyisland_firework[] Array;

	public static Config_t_partyisland_firework Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_partyisland_firework.u");
		assetItem.Load(delegate
		{
			Singleton = (assetItem.AssetObj as Config_t_partyisland_firework);
			assetItem.Release();
		});
	}
}
