/*
 * Loads the NPC function table from a bundle and publishes it through Singleton once the load
 * callback runs.
 */
using UnityEngine;
using System;
using Common;

public class Config_t_world_npc_function : ScriptableObject
{
    public Item_t_world_npc_function[] Array;

    public static Config_t_world_npc_function Singleton { get; private set; }

    static public void Init()
    {
        LoadFromBundle();
    }
    static private void LoadFromBundle()
    {
        NormalAssetItem loadItem = new NormalAssetItem("data/t_world_npc_function.u");
        loadItem.Load(() =>
        {
            // Singleton stays null until this callback runs, and the as-cast gives null for an
            // asset of another type.
            Singleton = loadItem.AssetObj as Config_t_world_npc_function;
            //释放bundle
            loadItem.Release();
        });
    }
}
