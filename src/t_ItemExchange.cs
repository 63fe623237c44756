/*
 * Defines a row type for exchangeable items and a ScriptableObject holding an array of them,
 * loaded from an asset bundle into a static Singleton. Init must be called before Singleton is
 * read; Singleton stays null until the load callback runs.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_ItemExchange
{
    //道具ID
	public uint f_ItemID;
    //名称
    public string f_Name_old;
    public string f_Name { get { return Localization.Get(f_Name_old); } }
    //持有上限
    public uint f_HoldLimit;
    public string f_ExchangeItem;
}
public class Config_t_ItemExchange : ScriptableObject
{
    public Item_t_ItemExchange[] Array;

    static public Config_t_ItemExchange Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_ItemExchange.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_ItemExchange;
            item.Release();
        });
    }
}
