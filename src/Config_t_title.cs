/*
 * Serves title rows from an asset bundle in a dictionary keyed by f_TitleID. The dictionary is
 * built from Array on first access, so a repeated ID keeps the last row. GetConfig returns null
 * for an unknown ID. Singleton stays null until the load callback sets it and releases the bundle
 * item.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_title : ScriptableObject
{
    private Dictionary<uint, Item_t_title> m_configDic = null;
    public Dictionary<uint, Item_t_title> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_title>();
                foreach (var i in Array)
                {
                    m_configDic[i.f_TitleID] = i;                
                }
            }
            return m_configDic;  
        }  
    }
    /// <summary>
    /// 通过key查询一条记录
    /// </summary>
    public Item_t_title GetConfig(uint key)
    {
        if (configDic.ContainsKey(key)) 
            return configDic[key];
        return null;
    }
    
    public Item_t_title[] Array;
    public static Config_t_title Singleton {get; private set;}
    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem(@"data/t_title.u");      
        item.Load(()=>
        {
            Singleton = item.AssetObj as Config_t_title;
            item.Release();
        });
    }
}
