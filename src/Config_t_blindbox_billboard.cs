/*
 * Holds billboard rows with a picture name, a link value and up/down time strings; they land in
 * Singleton when the load callback in Init runs.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_blindbox_billboard
{
	public uint f_BillboardID;
	public string f_AdvertisingPicture;
	/// <summary>
	/// Stored as ushort, so values range from 0 to 65535.
	/// </summary>
	public ushort f_Link;
	public string f_UpTime;
	public string f_DownTime;
}
public class Config_t_blindbox_billboard : ScriptableObject {
	public Item_t_blindbox_billboard[] Array;

	public static Config_t_blindbox_billboard Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_blindbox_billboard.u");
		item.Load (() => {
			Singleton = item.AssetObj as Config_t_blindbox_billboard;
			item.Release ();
		});
	}
}
