/*
 * Maps each row's f_activity to its f_gailv string. The map is built on first access of ConfigDic
 * and then cached. Singleton is assigned in the load callback.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_gailu : ScriptableObject
{
	private Dictionary<uint, string> configDic;
	public Dictionary<uint, string> ConfigDic
	{
		get { if (this.configDic == null)InitConfig(); return this.configDic; }
	}
	public Item_t_gailu[] Array;
	private void InitConfig()
	{
		this.configDic = new Dictionary<uint, string>();
		for (int i = 0; i < this.Array.Length; i++)
		{
			// Add throws ArgumentException if two rows share an f_activity value.
			this.configDic.Add(Array[i].f_activity, Array[i].f_gailv);
		}
	}

	public static Config_t_gailu Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_gailu.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_gailu;
			config.Release();
		});
	}
}
