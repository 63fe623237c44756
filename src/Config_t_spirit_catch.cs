/*
 * Indexes spirit catch rows by f_CatchID in a dictionary built from Array on first access; for a
 * repeated ID the last row wins. Init starts the bundle load, whose callback sets Singleton and
 * releases the bundle, and GetConfig returns null for a missing ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Common;
   
public class Config_t_spirit_catch : ScriptableObject
{
    Dictionary<uint, Item_t_spirit_catch> m_configDic;

    public Dictionary<uint, Item_t_spirit_catch> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_spirit_catch>();
                foreach (Item_t_spirit_catch item in Array)
                {
                    m_configDic[item.f_CatchID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_spirit_catch GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
    
	public Item_t_spirit_catch[] Array = null;
    public static Config_t_spirit_catch Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_spirit_catch.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_spirit_catch;
            bundle.Release();
        });
    }
}
