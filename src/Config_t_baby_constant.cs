/*
 * Keeps an array of Item_t_baby_constant rows in a ScriptableObject; Init loads it from
 * data/t_baby_constant.u, and Singleton stays null until the load callback assigns it.
 */
using UnityEngine;


public class Config_t_baby_constant : ScriptableObject {
	public Item_t_baby_constant[] Array;

	public static Config_t_baby_constant Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_baby_constant.u");
		item.Load (() => {
			Singleton = item.AssetObj as Config_t_baby_constant;
			item.Release ();
		});
	}
}
