/*
 * Reward rows keyed by group and cumulative count, exposed through a Singleton ScriptableObject
 * that Init loads from an asset bundle.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_luckyroulette_reward
{
    //奖励组
	public uint f_QuestGroup;					
    //累计次数 
    public uint f_CumulativeNum;					
    //奖励
    public string f_Reward;					
}
public class Config_t_luckyroulette_reward : ScriptableObject
{
    public Item_t_luckyroulette_reward[] Array;

    static public Config_t_luckyroulette_reward Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_luckyroulette_reward.u");
        item.Load(() =>
        {
            // The as cast gives null rather than throwing when the asset has another type, and
            // Singleton then stays null.
            Singleton = item.AssetObj as Config_t_luckyroulette_reward;
            item.Release();
        });
    }
}
