/*
 * Keeps one row per VIP level with a picture, male and female rewards and male and female icons;
 * Init loads the rows into Singleton.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_customerservice
{
	public uint f_VipLevel;
	public string f_PicName;
	public string f_RewardMale;
	public string f_RewardFemale;
	public string f_MaleIcon;
	public string f_FemaleIcon;
}
public class Config_t_customerservice : ScriptableObject {
	public Item_t_customerservice[] Array;

	public static Config_t_customerservice Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_customerservice.u");
		item.Load (() => {
			// Singleton keeps its previous value until this runs, and it becomes null if the asset
			// type does not match.
			Singleton = item.AssetObj as Config_t_customerservice;
			item.Release ();
		});
	}
}
