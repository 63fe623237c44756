/*
 * Four global settings held in a ScriptableObject read from an asset bundle; Singleton stays null
 * until the Load callback runs, and also if the asset is another type.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Config_t_game_config : ScriptableObject
{
	public uint SpiritCityGuide_SpiritID;
	public string SpiritCityGuide_Reward;
	public uint DanceGuide_SceneID;
	public uint DanceGuide_MusicID;

	static public Config_t_game_config Singleton { get; private set; }
    
	static public void Init()
	{
		LoadFromBundle();
	}

	//从AssetBundle中读取数据
	static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_game_config.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_game_config;
			item.Release();
		});
	}
}
