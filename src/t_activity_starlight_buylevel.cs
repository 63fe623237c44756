/*
 * Defines a row for buying starlight levels and the asset that Init loads. The row holds a
 * currency type and value, the levels gained, rewards, a level limit and the experience per level.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_starlight_buylevel
{
    public uint f_Index;
    public uint f_CurrencyType;
    public uint f_CurrencyValue;
    public uint f_LevelUp;
    public string f_Reward;
    public string f_StarReward;
    /// <summary>
    /// The level limit and the experience per level are ushort, so each holds 0 to 65535.
    /// </summary>
    public ushort f_LevelLimit;
    public ushort f_OneLevelExp;
}
public class Config_t_activity_starlight_buylevel: ScriptableObject
{
    public Item_t_activity_starlight_buylevel[] Array;

    public static Config_t_activity_starlight_buylevel Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_starlight_buylevel.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activity_starlight_buylevel;
            asset.Release();
        });
    }
}
