/*
 * Serves VIP animation rows from an asset bundle, keyed by f_Index. It also translates a row's
 * numeric f_Type into the beautify setting category it belongs to. Singleton stays null until the
 * load callback assigns it and releases the bundle item.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa;

public class Config_t_vip_animation : ScriptableObject
{
    private Dictionary<uint, Item_t_vip_animation> m_configDic = null;
    public Dictionary<uint, Item_t_vip_animation> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_vip_animation>();
                foreach (var i in Array)
                {
                    // A repeated f_Index keeps the last row in Array.
                    m_configDic[i.f_Index] = i;                
                }
            }
            return m_configDic;  
        }  
    }
    /// <summary>
    /// 通过key查询一条记录
    /// </summary>
    public Item_t_vip_animation GetConfig(uint key)
    {
        if (configDic.ContainsKey(key)) 
            return configDic[key];
        return null;
    }

    public EBeautifySetting GetType(Item_t_vip_animation item)
    {
        // Types 0, 1 and 2 map to room action, show action and show effect. Any other value falls
        // through to EBeautifySetting.Max.
        switch (item.f_Type)
        {
            case 0:
                return EBeautifySetting.VIPRoomAction;
                
            case 1:
                return EBeautifySetting.VIPShowAction;
            case 2:
                return EBeautifySetting.VIPShowEffect;
        }
        return EBeautifySetting.Max;
    }

    public Item_t_vip_animation[] Array;
    public static Config_t_vip_animation Singleton {get; private set;}
    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem(@"data/t_vip_animation.u");      
        item.Load(()=>
        {
            Singleton = item.AssetObj as Config_t_vip_animation;
            item.Release();
        });
    }
}
