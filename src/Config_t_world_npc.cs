/*
 * Loads the world NPC table into Singleton and answers lookups by NPC ID and by scene. Both
 * queries go through configDic, which is built from Array on first read and keyed by f_NpcID.
 */
#pragma warning disable
using UnityEngine;
using System.Collections.Generic;
public class Config_t_world_npc: ScriptableObject
{
    public Item_t_world_npc[] Array;

    private Dictionary<uint, Item_t_world_npc> m_configDic;
    public Dictionary<uint, Item_t_world_npc> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_world_npc>();
                foreach (var config in Array)
                {
                    // Add throws on a repeated f_NpcID.
                    m_configDic.Add(config.f_NpcID, config);
                }
            }
            return m_configDic;
        }
    }

    public Item_t_world_npc GetWorldNpc(uint npcId)
    {
        if(!configDic.ContainsKey(npcId))
        {
            return null;
        }

        return configDic[npcId];
    }

    /// <summary>
    /// Scans every row on each call and returns a new list. The list is empty when no NPC has the
    /// given f_SceneID, and its order follows dictionary enumeration.
    /// </summary>
    public List<Item_t_world_npc> GetWorldNpcListByScene(uint sceneId)
    {
        var npcList = new List<Item_t_world_npc>();
        foreach (var kv in configDic)
        {
			if (kv.Value.f_SceneID != sceneId)
			{
                continue;
			}

			npcList.Add(kv.Value);
		}

        return npcList;
    }

    public static Config_t_world_npc Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_world_npc.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_world_npc;
            asset.Release();
        });
    }
}
