/*
 * Holds travel item rows that pair an item with a drop ID, a photo drop chance, photo ID and
 * weight strings, and a travel time reduction; Init loads them into Singleton.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_baby_travel_item
{
	public uint f_ItemID;
	public uint f_DropID;
	public uint f_DropChance_Photo;
	public string f_PhotoID;
	public string f_PhotoWeight;
	public uint f_ShortenTravelTime;
}
public class Config_t_baby_travel_item : ScriptableObject {
	public Item_t_baby_travel_item[] Array;

	public static Config_t_baby_travel_item Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_baby_travel_item.u");
		item.Load (() => {
			Singleton = item.AssetObj as Config_t_baby_travel_item;
			item.Release ();
		});
	}
}
