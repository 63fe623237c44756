/*
 * Holds the summit duel table loaded from an asset bundle and indexes rows by id. It also splits a
 * row's '|' separated song IDs and song pattern values into number lists, building a new list on
 * each call.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;


public class Config_t_summit_duel : UnityEngine.ScriptableObject
{
    private Dictionary<uint, Item_t_summit_duel> m_configDic = new Dictionary<uint, Item_t_summit_duel>();

    public Dictionary<uint, Item_t_summit_duel> configDic
    {
        get
        {
            // The dictionary is created empty with the object, and an empty count marks it as
            // unbuilt, so an empty Array is rescanned on every read.
            if (m_configDic.Count <= 0)
            {
                for (int i = 0; i < Array.Length; i++)
                {
                    // Add throws on a repeated id, so every id in Array must be unique.
                    m_configDic.Add(Array[i].id, Array[i]);
                }
            }
            return m_configDic;
        }
    }

    public List<uint> GetMusicIdLst(Item_t_summit_duel item)
    {
        List<uint> idLst = new List<uint>();
        // The split drops empty entries, so 3|5| gives {3, 5}, while a non-numeric entry makes
        // uint.Parse throw.
        string[] ids = item.f_SongId.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string id in ids)
        {
            idLst.Add(uint.Parse(id));
        }
        return idLst;
    }

    public List<int> GetMusicModeLst(Item_t_summit_duel item)
    {
        List<int> modeLst = new List<int>();
        // Parses f_SongPattern the same way, but into ints.
        string[] ids = item.f_SongPattern.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string id in ids)
        {
            modeLst.Add(int.Parse(id));
        }
        return modeLst;
    }


    public Item_t_summit_duel[] Array;


    public static Config_t_summit_duel Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_summit_duel.u");
		loading.Load(() => 
		{
			
                Singleton = loading.AssetObj as Config_t_summit_duel;
                loading.Release();

					}
		);
	}
}
