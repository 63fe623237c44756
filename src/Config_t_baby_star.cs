/*
 * Defines a star row with two start/end time windows plus name and display texts that are
 * localized on read; Init loads the rows into Singleton like the other tables.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_baby_star
{
	public uint f_StarID;
	public string f_StarName_old;
	public string f_Time1_Start;
	public string f_Time1_End;
	public string f_Time2_Start;
	public string f_Time2_End;
	public string f_Time1_Show_old;
	public string f_Time2_Show_old;
	/// <summary>
	/// Each read calls Localization.Get with the raw key from the _old field and caches nothing;
	/// Unity serializes only the fields, not these properties.
	/// </summary>
	public string f_StarName { get { return Localization.Get(f_StarName_old); } }
	public string f_Time1_Show { get { return Localization.Get(f_Time1_Show_old); } }
	public string f_Time2_Show { get { return Localization.Get(f_Time2_Show_old); } }
}
public class Config_t_baby_star : ScriptableObject {
	public Item_t_baby_star[] Array;

	public static Config_t_baby_star Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_baby_star.u");
		item.Load (() => {
			Singleton = item.AssetObj as Config_t_baby_star;
			item.Release ();
		});
	}
}
