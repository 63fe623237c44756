/*
 * Defines a row that maps an item ID to its recovery reward string, and the table asset that Init
 * loads. Singleton is filled in the load callback, so reads before it runs return null.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_idolroad_recycle
{
    public uint f_ItemID;
    public string f_Recovery_Reward;
}
public class Config_t_activity_idolroad_recycle: ScriptableObject
{
    public Item_t_activity_idolroad_recycle[] Array;

    public static Config_t_activity_idolroad_recycle Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_idolroad_recycle.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activity_idolroad_recycle;
            asset.Release();
			
        });
    }
}
