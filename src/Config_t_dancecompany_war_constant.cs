/*
 * Holds dance company war constants in a ScriptableObject that Init loads into Singleton: IDs,
 * atmosphere value caps, stages and buffs, a base point and several coefficients.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dancecompany_war_constant
{
	/// <summary>
	/// The ushort fields here hold 0 to 65535, so larger table values cannot be represented in
	/// them.
	/// </summary>
	public ushort f_PerformId;
	public ushort f_AtmosphereId;
	public ushort f_NTimesNeedItem;
	public uint f_QuestAtmValueMax;
	public uint f_ItemAtmValueMax;
	public uint f_AtmValueMax;
	public string f_AtmValueStage;
	public string f_AtmValueBuff;
	public ushort f_BasePoint;
	public ushort f_LuxuryCoefficient;
	public ushort f_NotDCMateCoefficient;
	public ushort f_IsDCMateCoefficient;
}
public class Config_t_dancecompany_war_constant : ScriptableObject {
	public Item_t_dancecompany_war_constant[] Array;

	public static Config_t_dancecompany_war_constant Singleton { get; private set; }

	public static void Init ()
	{
		LoadFromBundle ();
	}

	static void LoadFromBundle ()
	{
		Common.NormalAssetItem item = new Common.NormalAssetItem (@"data/t_dancecompany_war_constant.u");
		item.Load (() => {
			Singleton = item.AssetObj as Config_t_dancecompany_war_constant;
			item.Release ();
		});
	}
}
