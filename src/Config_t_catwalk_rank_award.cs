/*
 * Keeps catwalk rank reward rows with separate male and female reward strings for each ranking;
 * Init loads them into the Singleton table.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_catwalk_rank_award
{
	public uint f_RewardID;
	public string f_Ranking;
	public string f_RewardMale;
	public string f_RewardFemale;
}
public class Config_t_catwalk_rank_award : ScriptableObject {
	public Item_t_catwalk_rank_award[] Array;

	public static Config_t_catwalk_rank_award Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_catwalk_rank_award.u");
		item.Load (() => {
			// Left null if the loaded object is not a Config_t_catwalk_rank_award.
			Singleton = item.AssetObj as Config_t_catwalk_rank_award;
			item.Release ();
		});
	}
}
