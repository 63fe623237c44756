/*
 * Holds line rows of an ID and a name string in a ScriptableObject that Init loads from
 * data/t_change_line.u into Singleton.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_change_line
{
	public uint f_LineID;
	/// <summary>
	/// Unlike the localized fields elsewhere, this name has no Localization lookup.
	/// </summary>
	public string f_LineName;
}
public class Config_t_change_line : ScriptableObject {
	public Item_t_change_line[] Array;

	public static Config_t_change_line Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_change_line.u");
		item.Load (() => {
			Singleton = item.AssetObj as Config_t_change_line;
			item.Release ();
		});
	}
}
