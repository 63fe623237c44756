/*
 * Loads the limited-time gift pack table from its bundle and looks packs up by f_Id through a
 * dictionary built from Array the first time configDic is read. GetConfig returns null for unknown
 * IDs instead of throwing.
 */
using Common;
using System;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using JallaRa;
using HybridCLR;
using UnityEngine.UI;

//限时礼包
public class Config_t_activity_Limitedtimepurchase : ScriptableObject
{

    Dictionary<uint, Item_t_activity_Limitedtimepurchase> m_configDic;

    public static Config_t_activity_Limitedtimepurchase Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_activity_Limitedtimepurchase> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_activity_Limitedtimepurchase>();

                // A repeated f_Id leaves only the last row with that ID in the dictionary, while
                // Array still holds all of them.
                for (int i = 0, length = Array.Length; i < length; i++)
                {
                    m_configDic[Array[i].f_Id] = Array[i];
                }

            }

            return m_configDic;
        }

    }
    public Item_t_activity_Limitedtimepurchase[] Array;


    public Item_t_activity_Limitedtimepurchase GetConfig(uint id)
    {
        if (!configDic.ContainsKey(id))
        {
            return null;
        }
        return configDic[id];
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        // Singleton remains null until this callback fires, so reading it right after Init can
        // give null.
        var tmp = new NormalAssetItem("data/t_activity_Limitedtimepurchase.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activity_Limitedtimepurchase;
            tmp.Release();
        });
    }
}
