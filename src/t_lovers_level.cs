/*
 * Level thresholds as uint pairs, loaded from an asset bundle into a static Singleton
 * ScriptableObject.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_lovers_level
{
    //情侣等级
    public uint f_LoversLevel;					
    //情侣值 
    public uint f_LoversValue;					
}
public class Config_t_lovers_level : ScriptableObject
{
    public Item_t_lovers_level[] Array;

    /// <summary>
    /// Only LoadFromBundle can set this; readers see null before the load completes or if the cast
    /// fails.
    /// </summary>
    static public Config_t_lovers_level Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_lovers_level.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_lovers_level;
            item.Release();
        });
    }
}
