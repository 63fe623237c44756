/*
 * Loads emotion frame rows from "data/t_anim_emotion_frame.u" into the static Singleton after the
 * asset load completes. The first read of configDic indexes Array by f_id and keeps that
 * dictionary for later calls. GetConfig gives null for ids that are absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config_t_anim_emotion_frame : ScriptableObject
{
    Dictionary<uint, Item_t_anim_emotion_frame> m_configDic = null;
    public Item_t_anim_emotion_frame[] Array;
    public Dictionary<uint, Item_t_anim_emotion_frame> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_anim_emotion_frame>();
                foreach (var config in Array)
                {
                    // A duplicate f_id overwrites the earlier entry, so the last row in Array
                    // wins.
                    m_configDic[config.f_id] = config;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_anim_emotion_frame GetConfig(uint id)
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
        var config_Item = new Common.NormalAssetItem("data/t_anim_emotion_frame.u");
        config_Item.Load(()
            =>
        {
            // Until this callback runs, Singleton is null, and it stays null if the cast fails.
            Singleton = config_Item.AssetObj as Config_t_anim_emotion_frame;
            config_Item.Release();
        });
    }

    public static Config_t_anim_emotion_frame Singleton { get; private set; }
}
