/*
 * Holds a task ID and a localized hint key per row, and loads the hint table into Singleton after
 * Init's bundle load finishes; Singleton is null before that.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_quest_hint
{
	///<summary>
	///任务      ID
	///</summary>
	public uint f_TaskID;

	///<summary>
	///任务提示
	///</summary>
	public string f_TaskHint_old;

	public string f_TaskHint
	{
		get
		{
			// Looks the hint up again on each read, using f_TaskHint_old as the key.
			return Localization.Get(f_TaskHint_old);
		}
	}
}

public class Config_t_quest_hint : ScriptableObject
{
	public Item_t_quest_hint[] Array;

	public static Config_t_quest_hint Singleton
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
		NormalAssetItem assetItem = new NormalAssetItem("data/t_quest_hint.u");
		assetItem.Load(delegate
		{
			Singleton = (assetItem.AssetObj as Config_t_quest_hint);
			assetItem.Release();
		});
	}
}
