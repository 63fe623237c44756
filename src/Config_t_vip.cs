/*
 * Serves VIP level rows from an asset bundle, keyed by f_VIP, and maps a growth-value total to a
 * level by scanning Array in order. A repeated level keeps the last row in the dictionary.
 * Singleton stays null until the load callback assigns it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_vip : ScriptableObject
{
    private Dictionary<uint, Item_t_vip> m_configDic = null;
    public Dictionary<uint, Item_t_vip> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_vip>();
                foreach (var i in Array)
                {
                    m_configDic[i.f_VIP] = i;                
                }
            }
            return m_configDic;  
        }  
    }
    /// <summary>
    /// 通过key查询一条记录
    /// </summary>
    public Item_t_vip GetConfig(uint id)
    {
        if (configDic.ContainsKey(id)) 
            return configDic[id];
        return null;
    }
    public uint GetVipLevelByExp(uint exp)
    {
        // Expects Array sorted by rising f_GrowthValue. It returns the level of the first row
        // whose range [own value, next value) holds exp, and otherwise the last row's level. With
        // thresholds 0, 100 and 300, exp 150 gives the second row and 500 gives the third.
        for (int i = 0, imax = Array.Length - 1; i < imax; ++i)
        {
            if (exp >= Array[i].f_GrowthValue && exp < Array[i + 1].f_GrowthValue)
            {
                return Array[i].f_VIP;
            }
        }
        return Array[Array.Length - 1].f_VIP;
    }

    public Item_t_vip[] Array;
    public static Config_t_vip Singleton {get; private set;}
    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem(@"data/t_vip.u");      
        item.Load(()=>
        {
            Singleton = item.AssetObj as Config_t_vip;
            item.Release();
        });
    }
}
