/*
 * Holds mystic shop rows and turns each row's male and female reward strings into RewardItem lists
 * through GameHelper.ParseRewards. That parsing happens only while configDic is first built.
 * m_MaleItems and m_FemaleItems are therefore filled only after configDic or GetConfig has been
 * used once. Singleton is set by the bundle load callback started from Init.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using UnityEngine;
using Common;

[Serializable]

public class Item_t_shop_mystic
{
	public uint f_ShopID ;
	public string f_ShopName_old ;
	public string f_ShopName {
get{ return Localization.Get(f_ShopName_old);}
}
	public uint f_ShopType ;
	public string f_Value ;
	public uint f_Times ;
	public uint f_OldPrice ;
	public uint f_NewPrice ;
	public string f_MaleReward ;
	public string f_FemaleReward ;
	/// <summary>
	/// Filled from f_MaleReward and f_FemaleReward when the owning table first builds configDic.
	/// </summary>
	public List<GameHelper.RewardItem> m_MaleItems;
	public List<GameHelper.RewardItem> m_FemaleItems;
}

public class Config_t_shop_mystic : ScriptableObject
{
    Dictionary<uint, Item_t_shop_mystic> m_configDic;

    public Dictionary<uint, Item_t_shop_mystic> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_shop_mystic>();
                // Each row is parsed and indexed in the same pass. A row with a duplicate f_ShopID
                // still gets its rewards parsed, but only the last such row stays in the
                // dictionary.
                foreach (Item_t_shop_mystic item in Array)
                {
                    item.m_MaleItems = GameHelper.ParseRewards(item.f_MaleReward);
                    item.m_FemaleItems = GameHelper.ParseRewards(item.f_FemaleReward);
                    m_configDic[item.f_ShopID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_shop_mystic GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
    
	public Item_t_shop_mystic[] Array = null;
    public static Config_t_shop_mystic Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_shop_mystic.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_shop_mystic;
            bundle.Release();
        });
    }
}
