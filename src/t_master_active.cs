/*
 * Activity thresholds with male and female reward strings, held in a ScriptableObject loaded from
 * an asset bundle and reached through Singleton.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_master_active
{
    //师徒活跃数
	public uint f_ActiveValue;					
    //师长恭贺奖励
    public string f_RewardMale;					
    //师尊恭贺奖励
    public string f_RewardFemale;					
}
public class Config_t_master_active : ScriptableObject
{
    public Item_t_master_active[] Array;

    static public Config_t_master_active Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_master_active.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_master_active;
            // Release is called only after the asset is cast and stored in Singleton.
            item.Release();
        });
    }
}
