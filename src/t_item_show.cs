/*
 * Item display schemes of up to three item IDs, kept in a ScriptableObject loaded from a bundle
 * and exposed as Singleton.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_item_show
{
    //道具展示方案ID 
	public uint f_ItemShowID;					
    //道具ID
    public uint f_ItemIDOne;					
    //道具ID2 
    public uint f_ItemIDTwo;					
    //道具ID3 
    public uint f_ItemIDThree;					
}
public class Config_t_item_show : ScriptableObject
{
    public Item_t_item_show[] Array;

    static public Config_t_item_show Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_item_show.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_item_show;
            // Release runs only after Singleton holds its own reference to the asset object.
            item.Release();
        });
    }
}
