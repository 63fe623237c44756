/*
 * Tab rows pairing a tab ID with a level lock, stored in a ScriptableObject that Init loads from
 * an asset bundle into Singleton.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_gain_quest_obtain_tab
{
    //特权页签ID
	public uint f_Tab;                                     
    //旗团等级
    public uint f_LevelLock;                               
}
public class Config_t_gain_quest_obtain_tab : ScriptableObject
{
    public Item_t_gain_quest_obtain_tab[] Array;

    static public Config_t_gain_quest_obtain_tab Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_gain_quest_obtain_tab.u");
        item.Load(() =>
        {
            // The as cast yields null if the asset is not this type, so Singleton can remain null.
            Singleton = item.AssetObj as Config_t_gain_quest_obtain_tab;
            item.Release();
        });
    }
}
