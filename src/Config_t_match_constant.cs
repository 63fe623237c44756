/*
 * Holds match settings loaded from the t_match_constant asset as rows keyed by f_Index, and turns
 * two text fields of each row into typed values on first read. Init starts the load, and Singleton
 * is set only inside the load callback, so it stays null until that callback runs. GetConfig reads
 * through configDic, which is built once from Array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class Item_t_match_constant
{
	[NonSerialized]
	private uint	guideMusicId;

	public uint	f_Index;
	public uint	f_MinTime_Leisure;
	public uint	f_MaxTime_Leisure;
	public uint	f_Countdown_Choose;
	public uint	f_Countdown_Dance;
	public uint	f_Daily_Turnover_Times;
	public string	f_NoviceMusic;

    [NonSerialized]
    private Dictionary<uint, uint> sameRankDir;
    public string f_SameEvaluatinoRank;
    public uint f_card_num;
    public uint f_link_time;
    public uint f_gam_time;

	public uint GuideMusicId
	{
		get
		{
			// A parsed value of 0 looks the same as not yet parsed, so a row whose f_NoviceMusic
			// is "0" is parsed again on every read.
			if(guideMusicId == 0)
			{
				guideMusicId = uint.Parse(f_NoviceMusic);
			}
			return guideMusicId;
		}
	}

    public Dictionary<uint, uint> SameRankDir
    {
        get
        {
            if (sameRankDir == null)
            {
                sameRankDir = new Dictionary<uint, uint>();

                // Pairs are split on '|' and each pair on ','. For example, "1,2|3,4" gives {1→2,
                // 3→4}. Dictionary.Add throws on a repeated first number, and a pair with fewer
                // than two parts throws.
                string[] arr = f_SameEvaluatinoRank.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in arr)
                {
                    string[] arr2 = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    sameRankDir.Add(uint.Parse(arr2[0]), uint.Parse(arr2[1]));
                }
            }
            return sameRankDir;
        }
    }

};

public class Config_t_match_constant : ScriptableObject
{
	private Dictionary<uint, Item_t_match_constant> m_configDic;

	public Item_t_match_constant[] Array;

	public Dictionary<uint, Item_t_match_constant> configDic
	{
		get 
		{
			if(m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_match_constant>();
				foreach (Item_t_match_constant data in Array)
				{
					// Indexer assignment means a repeated f_Index keeps the last row in Array.
					m_configDic[data.f_Index] = data;
				}
			}
			return m_configDic;
		}
	}

	public Item_t_match_constant GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}

	public static Config_t_match_constant Singleton {get; private set;}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normal = new Common.NormalAssetItem("data/t_match_constant.u");
		normal.Load(delegate() {
			Singleton = normal.AssetObj as Config_t_match_constant;
			normal.Release();
		});
	}

}
