/*
 * Serves wish pool exchange rows from an asset bundle, keyed by f_ExchangeID. Building the
 * dictionary on first access also parses each row's item and material strings into reward items.
 * Singleton stays null until the load callback assigns it.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;

[System.Serializable]
public class Item_t_wish_pool_exchange
{
    /// <summary>
    /// These are filled only when Config_t_wish_pool_exchange.configDic is first built. Rows
    /// reached through Array before that have them unset.
    /// </summary>
    public GameHelper.RewardItem ExchangeItem;
    public GameHelper.RewardItem MaterialItem;
    public uint f_ExchangeID;
    public string f_ItemID;
    public string f_ItemName_old;
    public string f_MaterialItem;
    public ushort f_Gender;
    public uint f_RepeatBrushing;
    public string f_ItemName
    {
        get
        {
            return Localization.Get(f_ItemName_old);
        }
    }
}
public class Config_t_wish_pool_exchange : ScriptableObject
{
    private Dictionary<uint, Item_t_wish_pool_exchange> m_configDic = null;
    public Dictionary<uint, Item_t_wish_pool_exchange> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_wish_pool_exchange>();
                foreach (var i in Array)
                {
                    m_configDic[i.f_ExchangeID] = i;
                    // Only the first reward parsed from each string is kept, and any further
                    // entries are dropped. An empty parse result makes the [0] index throw.
                    i.ExchangeItem = GameHelper.ParseRewards(i.f_ItemID)[0];
                    i.MaterialItem = GameHelper.ParseRewards(i.f_MaterialItem)[0];
                }
            }
            return m_configDic;  
        }  
    }
    /// <summary>
    /// 通过key查询一条记录
    /// </summary>
    public Item_t_wish_pool_exchange GetConfig(uint key)
    {
        if (configDic.ContainsKey(key)) 
            return configDic[key];
        return null;
    }
    
    public Item_t_wish_pool_exchange[] Array;
    public static Config_t_wish_pool_exchange Singleton {get; private set;}
    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem(@"data/t_wish_pool_exchange.u");      
        item.Load(()=>
        {
            Singleton = item.AssetObj as Config_t_wish_pool_exchange;
            item.Release();
        });
    }
}
