/*
 * Diary rows with a frequency and a value, held in a ScriptableObject that is read from an asset
 * bundle when Init is called.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_lovers_diary
{
    //日记ID
	public uint f_ID;					
    //频率 
    public uint f_Frequency;					
    //获得好感度天数 
    public uint f_LoversValue;					
}
public class Config_t_lovers_diary : ScriptableObject
{
    public Item_t_lovers_diary[] Array;

    static public Config_t_lovers_diary Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_lovers_diary.u");
        // Singleton is assigned inside the callback, so it is null until Load invokes it.
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_lovers_diary;
            item.Release();
        });
    }
}
