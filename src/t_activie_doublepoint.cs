/*
 * Defines the double point row, a date range with a times value, and the table asset that Init
 * loads into Singleton.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activie_doublepoint
{
    public uint f_ID;
    public string f_BeginDate;
    public string f_EndDate;
    public uint f_Times;
}
public class Config_t_activie_doublepoint: ScriptableObject
{
    public Item_t_activie_doublepoint[] Array;

    public static Config_t_activie_doublepoint Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activie_doublepoint.u");

        // Singleton is assigned first and then the handle is released. Readers of Singleton see
        // null until this callback runs.
        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activie_doublepoint;
            asset.Release();
        });
    }
}
