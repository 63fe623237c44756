/*
 * Indexes ring effect rows by f_EffectID on the first read of configDic and caches the result.
 * GetConfig gives the matching row or null, and a repeated ID keeps the last row.
 */
using Common;
using System;
using System.Collections.Generic;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.Int32;
using TUInt = System.UInt32;
using UnityEngine;

public class Config_t_marry_ring_effect : ScriptableObject
{
    Dictionary<TUInt, Item_t_marry_ring_effect> m_configDic;
    public Item_t_marry_ring_effect[] Array;

    public Dictionary<TUInt, Item_t_marry_ring_effect> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_marry_ring_effect>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_EffectID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_marry_ring_effect GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
            return configDic[key];
        return null;
    }


    public static Config_t_marry_ring_effect Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    /// <summary>
    /// The load completes asynchronously, so Singleton is null until the callback runs. The as cast
    /// also leaves it null if the asset is of another type.
    /// </summary>
    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem( "data/t_marry_ring_effect.u" );

        item.Load( () =>
        {
            Singleton = item.AssetObj as Config_t_marry_ring_effect;
            item.Release();
        } );
    }
}
