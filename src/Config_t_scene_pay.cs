/*
 * Indexes scene payment rows by f_SceneID through a dictionary built lazily from Array. The table
 * asset is loaded into Singleton through a bundle callback that also releases the bundle.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Common;

public class Config_t_scene_pay : ScriptableObject
{
    Dictionary<uint, Item_t_scene_pay> m_configDict;
    /// <summary>
    /// Keyed by f_SceneID; for duplicate scene IDs the last row in Array wins.
    /// </summary>
    public Dictionary<uint, Item_t_scene_pay> ConfigDict
    {
        get
        {
            if (m_configDict == null)
            {
                m_configDict = new Dictionary<uint, Item_t_scene_pay>();
                foreach (Item_t_scene_pay data in Array)
                {
                    m_configDict[data.f_SceneID] = data;
                }
            }
            return m_configDict;
        }
    }

    public Item_t_scene_pay[] Array = null;
    /// <summary>
    /// A runtime value kept on the loaded instance, starting at 0; nothing in this class reads it.
    /// </summary>
    public uint CurSceneID { get; set; } = 0;

    /// <summary>
    /// Returns null for a scene with no row.
    /// </summary>
    public Item_t_scene_pay GetConfig(uint sceneID)
    {
        if (ConfigDict.ContainsKey(sceneID))
        {
            return ConfigDict[sceneID];
        }

        return null;
    }

    public static Config_t_scene_pay Singleton { get; private set; }
    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var bundle = new NormalAssetItem("data/t_scene_pay.u");
        bundle.Load(() =>
        {
            Singleton = bundle.AssetObj as Config_t_scene_pay;
            bundle.Release();
        });
    }
}
