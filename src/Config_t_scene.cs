/*
 * Holds the scene table keyed by f_SceneID and answers scene questions from it: whether a scene is
 * of type AreaGarden, which scenes share a type, and one scene of a given SceneType.
 * GetRoomDatasByType also adds a synthetic entry for the Dance type and filters its result by the
 * player's unlock level. It therefore needs Config_t_levellock and ClientPlayer to be loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Common;

public class Config_t_scene : ScriptableObject
{
    private static Config_t_scene instance;
    public static Config_t_scene Singleton { get { return instance; } private set { instance = value; } }
    Dictionary<uint, Item_t_scene> m_configDic;
    public Item_t_scene[] Array;
    public Dictionary<uint, Item_t_scene> configDic
    {
        get
        {
            if (null == m_configDic)
            {
                m_configDic = new Dictionary<uint, Item_t_scene>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_SceneID] = item;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_scene GetConfig(uint sceneId)
    {
        if (configDic.ContainsKey(sceneId))
        {
            return configDic[sceneId];
        }
        return null;
    }

    public bool IsHomeSceneById(uint sceneId)
    {
        Item_t_scene t_Scene_config;
        // An unknown scene id counts as not a home scene rather than as an error.
        if (configDic.TryGetValue(sceneId, out t_Scene_config))
        {
            return t_Scene_config.f_SceneType == (int)SceneType.AreaGarden;
        }
        return false;
    }

    public List<Item_t_scene> GetHomeRoomDatas()
    {
        return GetRoomDatasByType((int)ClientData.SceneType.AreaGarden);
    }

    /**
    *  得到房间类型的房间信息列表
    */
    public List<Item_t_scene> GetRoomDatasByType(int tp)
    {
        List<Item_t_scene> datas = new List<Item_t_scene>();
        datas.Clear();
        if (null != configDic)
        {

            if ((int)ClientData.SceneType.Dance == tp)
            {
                // The synthetic entry has scene id 0 and no resources. It comes first in the list
                // and exists only in the returned list, never in configDic.
                Item_t_scene randomScene = new Item_t_scene();
                randomScene.f_SceneID = 0;


                randomScene.f_SceneType = 2;
                randomScene.f_Resources = "";
                randomScene.f_Icon = "suiji";
                datas.Add(randomScene);
            }
            foreach (var item in configDic.Values)
            {
                if (tp == item.f_SceneType)
                {
                    datas.Add(item);
                }
            }
        }

        //解锁 204 自定义房间 屏蔽随机串门功能
        if (Config_t_levellock.Singleton.GetConfig(204).f_UnlockLevel > ClientData.ClientPlayer.Singleton.RoleInfo.Level)
        {
            datas.RemoveAll((x) => x.f_SceneID == 100004);
        }
        return datas;
    }

    public Item_t_scene GetSceneByType(SceneType type)
    {
        Item_t_scene config = null;
        // The loop does not stop at a match, so it returns the last matching row in enumeration
        // order, or null if no row matches.
        foreach (var item in configDic)
        {
            if (item.Value.f_SceneType == (int)type)
            {
                config = item.Value;
            }
        }
        return config;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_scene.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_scene;
            item.Release();
        });
    }
}
