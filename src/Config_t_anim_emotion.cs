/*
 * Loads emotion animation rows from "data/t_anim_emotion.u" into the static Singleton once the
 * asset item's load callback runs. The f_id lookup is built from Array on the first read of
 * configDic and then reused. GetConfig returns null for an id that is not in it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_anim_emotion : ScriptableObject
{
    Dictionary<uint, Item_t_anim_emotion> m_configDic = null;
    public Item_t_anim_emotion[] Array;
    public Dictionary<uint, Item_t_anim_emotion> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_anim_emotion>();
                foreach (var config in Array)
                {
                    // Indexer assignment lets a repeated f_id replace the earlier row instead of
                    // throwing.
                    m_configDic[config.f_id] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_anim_emotion GetConfig(uint id)
    {
        if (configDic.ContainsKey(id))
        {
            return configDic[id];
        }
        return null;
    }


    public static void Init()
    {
        LoadFromBundle();
    }

     static void LoadFromBundle()
    {
        var config_Item = new Common.NormalAssetItem("data/t_anim_emotion.u");
        config_Item.Load(()
            =>
        {
            // The as cast leaves Singleton null when the loaded asset is not this type.
            Singleton = config_Item.AssetObj as Config_t_anim_emotion;
            config_Item.Release();
        });
    }

    public static Config_t_anim_emotion Singleton { get; private set; }
}
