/*
 * Defines a row with activity and ID numbers plus string fields for consumes, item IDs and reward
 * weights for each gender, drop notices, reset and show items. Init loads the table asset holding
 * these rows into Singleton.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_liuxinyu
{
    public uint f_activity;
    public uint f_ID;
    public string f_ConsumeID;
    public string f_Consumes;
    /// <summary>
    /// Item IDs and reward weights for each gender are kept as unparsed strings, and nothing here
    /// splits or matches them.
    /// </summary>
    public string f_ItemIdM;
    public string f_RewardWeightM;
    public string f_ItemIdF;
    public string f_RewardWeightF;
    public string f_DropNoticeM;
    public string f_DropNoticeF;
    public string f_Reset;
    public string f_MaleShowItem;
    public string f_FeMaleShowItem;
}
public class Config_t_activity_liuxinyu: ScriptableObject
{
    public Item_t_activity_liuxinyu[] Array;

    public static Config_t_activity_liuxinyu Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_liuxinyu.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activity_liuxinyu;
            asset.Release();
        });
    }
}
