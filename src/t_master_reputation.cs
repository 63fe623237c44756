/*
 * Reputation tiers with a value threshold, male and female reward strings and a localized name,
 * held in a ScriptableObject that Init loads from an asset bundle.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_master_reputation
{
    //声望ID
	public uint f_ReputationId;					
    //声望名称
    public string f_ReputationName_old;
    /// <summary>
    /// Calls Localization.Get on every access; the stored key is f_ReputationName_old.
    /// </summary>
    public string f_ReputationName { get { return Localization.Get(f_ReputationName_old); } }
    //声望值
    public uint f_ReputationVal;					
    //师长奖励
    public string f_MaleReward;					
    //师尊奖励
    public string f_FemaleReward;					
}
public class Config_t_master_reputation : ScriptableObject
{
    public Item_t_master_reputation[] Array;

    static public Config_t_master_reputation Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_master_reputation.u");
        item.Load(() =>
        {
            // The as cast returns null on a type mismatch, leaving Singleton null.
            Singleton = item.AssetObj as Config_t_master_reputation;
            item.Release();
        });
    }
}
