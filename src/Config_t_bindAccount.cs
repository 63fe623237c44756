/*
 * Holds rows of an announcement text key and a reward item string; Init loads them as a
 * ScriptableObject into Singleton.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_bindAccount
{
	public string f_AnnContent_old;
	public string f_RewardItem;
	/// <summary>
	/// Looks up the text through Localization.Get on every read, using f_AnnContent_old as the key.
	/// </summary>
	public string f_AnnContent { get { return Localization.Get(f_AnnContent_old); } }
}
public class Config_t_bindAccount : ScriptableObject {
	public Item_t_bindAccount[] Array;

	public static Config_t_bindAccount Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_bindAccount.u");
		item.Load (() => {
			Singleton = item.AssetObj as Config_t_bindAccount;
			item.Release ();
		});
	}
}
