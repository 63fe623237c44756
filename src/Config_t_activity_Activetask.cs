/*
 * Loads the activity task table and offers two lookups: by task ID over the whole table, and by
 * task ID within the subset whose f_ActivityId is 45. Both the dictionary and the subset list are
 * built lazily from Array on first access and are then cached on the asset object.
 */
using Common;
using System;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using JallaRa;
using HybridCLR;
using UnityEngine.UI;

//活跃度任务配置
public class Config_t_activity_Activetask : ScriptableObject
{

    Dictionary<uint, Item_t_activity_Activetask> m_configDic;

    public static Config_t_activity_Activetask Singleton
    {
        get;
        private set;
    }
    public Dictionary<uint, Item_t_activity_Activetask> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_activity_Activetask>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_TaskId] = item;
                }

            }

            return m_configDic;
        }

    }
    public Item_t_activity_Activetask[] Array;

    [NonSerialized]
    private List<Item_t_activity_Activetask> m_StarLightQuest;
    /// <summary>
    /// 清单回忆任务
    /// </summary>
    public List<Item_t_activity_Activetask> configDic_StarLight
    {
        get
        {
            if (m_StarLightQuest == null)
            {
                m_StarLightQuest = new List<Item_t_activity_Activetask>();
                foreach (var item in Array)
                {
                    // Only rows with f_ActivityId equal to 45 enter this list. It keeps Array
                    // order and may hold repeated task IDs.
                    if(item.f_ActivityId == 45)
                    {
                        m_StarLightQuest.Add(item);
                    }
                }
            }
            return m_StarLightQuest;
        }
    }
    /// <summary>
    /// 清单回忆任务
    /// </summary>
    public Item_t_activity_Activetask GetStarLightConfig(uint taskId)
    {
        // Linear search over the subset. Reading configDic_StarLight first fills m_StarLightQuest,
        // which is why indexing the backing field afterwards works. A task ID outside the subset
        // returns null even when GetConfig would find it.
        for(int i = 0; i < configDic_StarLight.Count; ++i)
        {
            if(configDic_StarLight[i].f_TaskId == taskId)
            {
                return m_StarLightQuest[i];
            }
        }
        return null;
    }

    public Item_t_activity_Activetask GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }
    public static void Init()
    {        
        LoadFromBundle();
    }
    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_activity_Activetask.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activity_Activetask;
            tmp.Release();
        });
    }
}
