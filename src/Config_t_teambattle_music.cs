/*
 * Serves team battle music rows from an asset bundle in a dictionary keyed by f_MusicID. The
 * dictionary is built from Array on first access, and later duplicates replace earlier ones.
 * GetConfig returns null for an unknown ID. Singleton stays null until the load callback assigns
 * it and releases the bundle item.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_teambattle_music : ScriptableObject
{
    private Dictionary<uint, Item_t_teambattle_music> m_configDic = null;
    public Dictionary<uint, Item_t_teambattle_music> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_teambattle_music>();
                foreach (var i in Array)
                {
                    m_configDic[i.f_MusicID] = i;                
                }
            }
            return m_configDic;  
        }  
    }
    /// <summary>
    /// 通过key查询一条记录
    /// </summary>
    public Item_t_teambattle_music GetConfig(uint id)
    {
        if (configDic.ContainsKey(id)) 
            return configDic[id];
        return null;
    }
    
    public Item_t_teambattle_music[] Array;
    public static Config_t_teambattle_music Singleton {get; private set;}
    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem(@"data/t_teambattle_music.u");      
        item.Load(()=>
        {
            Singleton = item.AssetObj as Config_t_teambattle_music;
            item.Release();
        });
    }
}
