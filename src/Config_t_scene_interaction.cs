/*
 * Holds the scene interaction table keyed by f_Index and finds rows by scene combined with a
 * furniture index, a privacy voice id or a close action id. Every lookup is a linear scan over
 * configDic. The two list lookups return null for an empty key but an empty list when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;


public class Config_t_scene_interaction : ScriptableObject
{
	private static Config_t_scene_interaction instance;
	public static Config_t_scene_interaction Singleton { get { return instance; } private set { instance = value; } }

    Dictionary<uint, Item_t_scene_interaction> m_configDic;
    public Item_t_scene_interaction[] Array;
	public Dictionary<uint, Item_t_scene_interaction> configDic
    {
        get
        {
            if (null == m_configDic)
            {
                m_configDic = new Dictionary<uint, Item_t_scene_interaction>();
                for (int i = 0; i < Array.Length; ++i)
                {
                    Item_t_scene_interaction element = Array[i];
                    m_configDic[element.f_Index] = element;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_scene_interaction GetConfig(uint sceneId, uint index)
	{
		// Scene 100002 is looked up as 100001, so both scenes share the same interaction rows.
		if (sceneId == 100002)
        {
            sceneId = 100001;
        }
        // Returns the first row in enumeration order whose scene and furniture index both match,
        // or null.
        foreach (KeyValuePair<uint, Item_t_scene_interaction> item in configDic)
        {
            if (item.Value.f_SceneID == sceneId && item.Value.f_FurnitureIndex == index)
            {
                return item.Value;
            }
        }
        return null;
    }

    public List<Item_t_scene_interaction> GetConfigByPrivacyVoiceId(uint sceneId, string privacyVoiceID)
    {
        if (string.IsNullOrEmpty(privacyVoiceID))
        {
            return null;
        }
        List<Item_t_scene_interaction> list = new List<Item_t_scene_interaction>();
        foreach (KeyValuePair<uint, Item_t_scene_interaction> item in configDic)
        {
            // string.Equals is an ordinal comparison, so the characters and case must match
            // exactly, and a row with a null f_PrivacyVoiceID never matches.
            if (item.Value.f_SceneID == sceneId && privacyVoiceID.Equals(item.Value.f_PrivacyVoiceID))
            {
                list.Add(item.Value);
            }
        }
        return list;
    }

    
    public List<Item_t_scene_interaction> GetConfigByCloseActID(uint sceneId, string anim)
    {
        if (string.IsNullOrEmpty(anim))
        {
            return null;
        }
        List<Item_t_scene_interaction> list = new List<Item_t_scene_interaction>();
        foreach (KeyValuePair<uint, Item_t_scene_interaction> item in configDic)
        {
            // Uses the same matching as the privacy voice lookup: the same scene and an exact
            // ordinal match on f_CloseActID.
            if (item.Value.f_SceneID == sceneId && anim.Equals(item.Value.f_CloseActID))
            {
                list.Add(item.Value);
            }
        }
        return list;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_scene_interaction.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_scene_interaction;
            item.Release();
        });
    }
}
