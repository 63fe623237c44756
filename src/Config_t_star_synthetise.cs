/*
 * Holds the t_star_synthetise table loaded from an asset bundle. It indexes rows by
 * f_IdentificationID in a dictionary built on first access and can also filter them by
 * f_StarTypeID.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;



//@CodeExpEnd

public class Config_t_star_synthetise : UnityEngine.ScriptableObject
{
	public  Item_t_star_synthetise[] Array;
    private Dictionary<uint, Item_t_star_synthetise> m_configDic;

    public Dictionary<uint, Item_t_star_synthetise> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_star_synthetise>();
                foreach (var value in Array)
                {
                    // A repeated f_IdentificationID keeps the last row.
                    m_configDic[value.f_IdentificationID] = value;
                }
            }
            return m_configDic;
        }
    }
    public List<Item_t_star_synthetise> GetByStarSign(int starSignId)
    {
        // Scans Array in order and keeps every row whose f_StarTypeID equals starSignId. Each call
        // returns a new list, which is empty when nothing matches.
        List<Item_t_star_synthetise> item_t_star_synthetises = new List<Item_t_star_synthetise>();
        for (int i = 0; i < Array.Length; i++)
        {
            if (Array[i].f_StarTypeID == starSignId)
            {
                item_t_star_synthetises.Add(Array[i]);
            }
        }
        return item_t_star_synthetises;
    }

    public static Config_t_star_synthetise Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_star_synthetise.u");
		loading.Load(() => 
		{
			
                // Singleton is null until this callback runs.
                Singleton = loading.AssetObj as Config_t_star_synthetise;
                loading.Release();

					}
		);
	}
}
