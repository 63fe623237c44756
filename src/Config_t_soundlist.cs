/*
 * Indexes sound rows by f_SoundID in a dictionary built from Array on first use, and loads the
 * table asset into Singleton from a bundle callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
public class Config_t_soundlist : ScriptableObject
{
    Dictionary<uint, Item_t_soundlist> m_configDic;

    public Dictionary<uint, Item_t_soundlist> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_soundlist>();
                foreach (Item_t_soundlist item in Array)
                {
                    m_configDic[item.f_SoundID] = item;
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// TryGetValue leaves temp null when id is missing, so an unknown id returns null after a
    /// single lookup.
    /// </summary>
    public Item_t_soundlist GetBattleSound(uint id)
    {
        Item_t_soundlist temp = null;
        configDic.TryGetValue(id, out temp);
        return temp;
    }

    public Item_t_soundlist[] Array = null;
    public static Config_t_soundlist Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_soundlist.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_soundlist;
            bundle.Release();
        });
    }
}
