/*
 * Holds per-part rows with an upgrade consume index string and a coefficient in a ScriptableObject
 * that Init loads into Singleton.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_equip_part_constant
{
	public uint f_Part;
	public string f_UpgradeConsumeIndex;
	public uint f_Coefficient;
}
public class Config_t_equip_part_constant : ScriptableObject {
	public Item_t_equip_part_constant[] Array;

	public static Config_t_equip_part_constant Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_equip_part_constant.u");
		item.Load (() => {
			// The reference is copied out before Release is called on the loader.
			Singleton = item.AssetObj as Config_t_equip_part_constant;
			item.Release ();
		});
	}
}
