/*
 * Defines a row linking a behavior ID to an intimacy amount and a share value, plus a
 * ScriptableObject table that Init loads into Singleton.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_baby_intimacy
{
	public uint f_BehaviorID;
	public uint f_AddIntimacy;
	public uint f_Share_Baby;
}
public class Config_t_baby_intimacy : ScriptableObject {
	public Item_t_baby_intimacy[] Array;

	public static Config_t_baby_intimacy Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_baby_intimacy.u");
		item.Load (() => {
			// The as cast leaves Singleton null if the loaded asset is not this type.
			Singleton = item.AssetObj as Config_t_baby_intimacy;
			item.Release ();
		});
	}
}
