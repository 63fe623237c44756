/*
 * Loads the match reward table and exposes each row, keyed by f_Ranking, with its four reward
 * strings parsed into RewardItemElem lists. Each list is parsed on first read and cached in a
 * non-serialized field, so later changes to the source string are not seen. The four parsers share
 * one format and differ only in which string they read. Singleton is null until the asset load
 * callback assigns it, and GetConfig returns null for an unknown ranking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

[System.Serializable]
public class Item_t_match_reward
{
    /// <summary>
    /// These caches hold parsed lists, and null means not parsed yet. Because they are
    /// non-serialized, they are not stored with the asset.
    /// </summary>
    [NonSerialized]
    private List<RewardItemElem> fixedRewardM;
    [NonSerialized]
    private List<RewardItemElem> fixedRewardF;
    [NonSerialized]
    private List<RewardItemElem> randomRewardM;
    [NonSerialized]
    private List<RewardItemElem> randomRewardF;

    public uint f_Ranking;
    public string f_FixedRewardM;
    public string f_FixedRewardF;
    public string f_RandomRewardM;
    public string f_RandomRewardF;

    public List<RewardItemElem> FixedRewardM
    {
        get
        {
            if (fixedRewardM == null)
            {
                fixedRewardM = new List<RewardItemElem>();

                // Entries are '|'-separated, and each holds item id, count and the int field in
                // that order. For example, "1001,2,0|1002,1,-1" gives two elements, the second
                // with m_nMatune of -1. An entry with fewer than three numbers throws during
                // parsing.
                string[] arr = f_FixedRewardM.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in arr)
                {
                    string[] arr2 = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    RewardItemElem item = new RewardItemElem();
                    item.m_nItemID = uint.Parse(arr2[0]);
                    item.m_nCount = uint.Parse(arr2[1]);
                    // This is parsed as int, not uint, so negative values are accepted here.
                    item.m_nMatune = int.Parse(arr2[2]);
                    fixedRewardM.Add(item);
                }
            }
            return fixedRewardM;
        }
    }

    public List<RewardItemElem> FixedRewardF
    {
        get
        {
            if (fixedRewardF == null)
            {
                fixedRewardF = new List<RewardItemElem>();

                // Uses the same entry format as FixedRewardM, read from the F string instead.
                string[] arr = f_FixedRewardF.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in arr)
                {
                    string[] arr2 = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    RewardItemElem item = new RewardItemElem();
                    item.m_nItemID = uint.Parse(arr2[0]);
                    item.m_nCount = uint.Parse(arr2[1]);
                    item.m_nMatune = int.Parse(arr2[2]);
                    fixedRewardF.Add(item);
                }
            }
            return fixedRewardF;
        }
    }

    public List<RewardItemElem> RandomRewardM
    {
        get
        {
            if (randomRewardM == null)
            {
                randomRewardM = new List<RewardItemElem>();

                // Uses the same format. An empty f_RandomRewardM yields an empty list because
                // empty entries are dropped.
                string[] arr = f_RandomRewardM.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in arr)
                {
                    string[] arr2 = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    RewardItemElem item = new RewardItemElem();
                    item.m_nItemID = uint.Parse(arr2[0]);
                    item.m_nCount = uint.Parse(arr2[1]);
                    item.m_nMatune = int.Parse(arr2[2]);
                    randomRewardM.Add(item);
                }
            }
            return randomRewardM;
        }
    }

    public List<RewardItemElem> RandomRewardF
    {
        get
        {
            if (randomRewardF == null)
            {
                randomRewardF = new List<RewardItemElem>();

                string[] arr = f_RandomRewardF.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in arr)
                {
                    string[] arr2 = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    RewardItemElem item = new RewardItemElem();
                    item.m_nItemID = uint.Parse(arr2[0]);
                    item.m_nCount = uint.Parse(arr2[1]);
                    item.m_nMatune = int.Parse(arr2[2]);
                    randomRewardF.Add(item);
                }
            }
            return randomRewardF;
        }
    }

};

public class Config_t_match_reward : ScriptableObject
{
	private Dictionary<uint, Item_t_match_reward> m_configDic;

	public Item_t_match_reward[] Array;

	public Dictionary<uint, Item_t_match_reward> configDic
	{
		get 
		{
			if(m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_match_reward>();
				foreach (Item_t_match_reward data in Array)
				{
					// Rows sharing a ranking overwrite each other, so the last one in Array wins.
					m_configDic[data.f_Ranking] = data;
				}
			}
			return m_configDic;
		}
	}

	/// <summary>
	/// Lookup reads configDic, which builds the map on first use. A ranking with no row returns
	/// null.
	/// </summary>
	public Item_t_match_reward GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}

	public static Config_t_match_reward Singleton {get; private set;}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normal = new Common.NormalAssetItem("data/t_match_reward.u");
		// The as-cast yields null if the loaded asset is not this type, leaving Singleton null.
		normal.Load(delegate() {
			Singleton = normal.AssetObj as Config_t_match_reward;
			normal.Release();
		});
	}

}
