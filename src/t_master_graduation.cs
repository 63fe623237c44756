/*
 * Graduation certificate rows with a contribution value, male and female reward strings and a
 * localized description, loaded from an asset bundle into Singleton.
 */
using System;
using UnityEngine;
using Common;

[Serializable]
public class Item_t_master_graduation
{
    //出师证书ID
	public uint f_GraId;					
    //师长贡献值
    public uint f_ContributionVal;					
    //师长奖励
    public string f_MaleReward;					
    //师尊奖励
    public string f_FemaleReward;					
    //描述
    public string f_Desc_old;
    /// <summary>
    /// Looked up from f_Desc_old on each read; only the key is serialized, not the property.
    /// </summary>
    public string f_Desc { get { return Localization.Get(f_Desc_old); } }
}
public class Config_t_master_graduation : ScriptableObject
{
    public Item_t_master_graduation[] Array;

    static public Config_t_master_graduation Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }

    //从AssetBundle中读取数据
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_master_graduation.u");
        item.Load(() =>
        {
            // Singleton is null until this runs.
            Singleton = item.AssetObj as Config_t_master_graduation;
            item.Release();
        });
    }
}
