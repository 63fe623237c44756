/*
 * Defines a welfare item row that links an item and use count to male and female rewards, and the
 * table asset that Init loads.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_welfare_item
{
    public uint f_Index;
    public uint f_ItemID;
    public uint f_UseNum;
    public string f_RewardMale;
    public string f_RewardFemale;
}
public class Config_t_activity_welfare_item: ScriptableObject
{
    public Item_t_activity_welfare_item[] Array;

    public static Config_t_activity_welfare_item Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_welfare_item.u");

        asset.Load(() => {
            // Singleton is set from the loaded object here and is null before this callback runs.
            Singleton = asset.AssetObj as Config_t_activity_welfare_item;
        });
    }
}
