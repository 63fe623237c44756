/*
 * Describes one baby row with an index, a baby ID and a fashion string, and a ScriptableObject
 * that holds those rows; Singleton is filled in by the callback passed to Load in Init.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_baby_friend
{
	public uint f_Index;
	public uint f_BabyID;
	public string f_BabyFashion;
}
public class Config_t_baby_friend : ScriptableObject {
	public Item_t_baby_friend[] Array;

	public static Config_t_baby_friend Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_baby_friend.u");
		item.Load (() => {
			Singleton = item.AssetObj as Config_t_baby_friend;
			item.Release ();
		});
	}
}
