/*
 * Loads a ScriptableObject of Item_t_gain_quest_obtain rows from an asset bundle and exposes it
 * through a static Singleton, which stays null until the load callback assigns it.
 */
using UnityEngine;
using Common;

public class Config_t_gain_quest_obtain : ScriptableObject
{
    public Item_t_gain_quest_obtain[] Array;

    static public Config_t_gain_quest_obtain Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_gain_quest_obtain.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_gain_quest_obtain;
            item.Release();
        });
    }
}
