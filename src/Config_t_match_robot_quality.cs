/*
 * Loads robot quality rows keyed by f_RobotQuality. Each row carries two uint lists parsed from
 * '|'-separated strings on first read. Both lists are cached in non-serialized fields, so each
 * string is parsed at most once per loaded row. Singleton is set only when the load callback runs,
 * and GetConfig returns null for a quality with no row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item_t_match_robot_quality
{
    [NonSerialized]
    private List<uint> determineWeight;
    [NonSerialized]
    private List<uint> scoreCoefficient;

	public uint	f_RobotQuality;

	public List<uint>	DetermineWeight
    {
        get
        {
            if (determineWeight == null)
            {
                determineWeight = new List<uint>();

                // For example, "30|50|20" gives [30, 50, 20]. Empty pieces are dropped, and a
                // non-numeric piece throws FormatException.
                string[] arr = f_DetermineWeight.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < arr.Length; i++)
                {
                    determineWeight.Add(uint.Parse(arr[i]));
                }
            }
            return determineWeight;
        }
    }
    public string f_DetermineWeight;

	public List<uint>	ScoreCoefficient
    {
        get
        {
            if (scoreCoefficient == null)
            {
                scoreCoefficient = new List<uint>();

                // Uses the same parsing as DetermineWeight, and list positions follow the '|'
                // order in f_ScoreCoefficient.
                string[] arr = f_ScoreCoefficient.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < arr.Length; i++)
                {
                    scoreCoefficient.Add(uint.Parse(arr[i]));
                }
            }
            return scoreCoefficient;
        }
    }
    public string f_ScoreCoefficient;

};

public class Config_t_match_robot_quality : ScriptableObject
{
	private Dictionary<uint, Item_t_match_robot_quality> m_configDic;

	public Item_t_match_robot_quality[] Array;

	public Dictionary<uint, Item_t_match_robot_quality> configDic
	{
		get 
		{
			if(m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_match_robot_quality>();
				foreach (Item_t_match_robot_quality data in Array)
				{
					// Rows with the same quality overwrite one another, so the last in Array is
					// kept.
					m_configDic[data.f_RobotQuality] = data;
				}
			}
			return m_configDic;
		}
	}

	public Item_t_match_robot_quality GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}

	public static Config_t_match_robot_quality Singleton {get; private set;}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normal = new Common.NormalAssetItem("data/t_match_robot_quality.u");
		normal.Load(delegate() {
			// Singleton is null if the loaded asset is another type.
			Singleton = normal.AssetObj as Config_t_match_robot_quality;
			normal.Release();
		});
	}

}
