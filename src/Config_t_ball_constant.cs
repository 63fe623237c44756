/*
 * Loads ball constant rows from "data/t_ball_constant.u" into a static Singleton via Init. Rows
 * are read straight from Array with no lookup table, and Singleton is null until the load callback
 * runs.
 */
using UnityEngine;

public class Config_t_ball_constant : ScriptableObject
{
    public Item_t_ball_constant[] Array;

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var config_Item = new Common.NormalAssetItem("data/t_ball_constant.u");
        config_Item.Load(()
            =>
        {
            Singleton = config_Item.AssetObj as Config_t_ball_constant;
            config_Item.Release();
        });
    }

    public static Config_t_ball_constant Singleton { get; private set; }
}
