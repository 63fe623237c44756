/*
 * Serves VIP gift rows from an asset bundle, keyed by f_VIPLevel rather than a row ID, so
 * GetConfig takes a VIP level and returns null for a level with no row. The dictionary is built
 * from Array on first access, and a repeated level keeps the last row. Singleton stays null until
 * the load callback runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_VIPgift : ScriptableObject
{
    private Dictionary<uint, Item_t_VIPgift> m_configDic = null;
    public Dictionary<uint, Item_t_VIPgift> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_VIPgift>();
                foreach (var i in Array)
                {
                    m_configDic[i.f_VIPLevel] = i;                
                }
            }
            return m_configDic;  
        }  
    }
    /// <summary>
    /// 通过key查询一条记录
    /// </summary>
    public Item_t_VIPgift GetConfig(uint id)
    {
        if (configDic.ContainsKey(id)) 
            return configDic[id];
        return null;
    }
    
    public Item_t_VIPgift[] Array;
    public static Config_t_VIPgift Singleton {get; private set;}
    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem(@"data/t_VIPgift.u");      
        item.Load(()=>
        {
            Singleton = item.AssetObj as Config_t_VIPgift;
            item.Release();
        });
    }
}
