/*
 * Loads reward preview rows keyed by f_Index. Each row gives two lists of ids parsed from
 * '|'-separated strings and two localized texts. The id lists are parsed once and cached, while
 * the texts pass through Localization.Get on every read, so they follow the current language.
 * Singleton is set only when the asset load callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item_t_match_reward_pre
{
    [NonSerialized]
    private List<uint> rewardPreviewM;
    [NonSerialized]
    private List<uint> rewardPreviewF;

	public uint	f_Index;
	public string f_Time_old;
	public string f_Explanation_old;

	public List<uint>	RewardPreviewM
    {
        get
        {
            if (rewardPreviewM == null)
            {
                rewardPreviewM = new List<uint>();

                // For example, "10|20|30" becomes [10, 20, 30]. Empty pieces from doubled or
                // trailing '|' are skipped, and a non-numeric piece throws.
                string[] arr = f_RewardPreviewM.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < arr.Length; i++)
                {
                    rewardPreviewM.Add(uint.Parse(arr[i]));
                }
            }
            return rewardPreviewM;
        }
    }
    public string f_RewardPreviewM;

	public List<uint>	RewardPreviewF
    {
        get
        {
            if (rewardPreviewF == null)
            {
                rewardPreviewF = new List<uint>();

                // Parsed the same way as RewardPreviewM, from the F string.
                string[] arr = f_RewardPreviewF.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < arr.Length; i++)
                {
                    rewardPreviewF.Add(uint.Parse(arr[i]));
                }
            }
            return rewardPreviewF;
        }
    }
    public string f_RewardPreviewF;

	/// <summary>
	/// Localized again on each read, since f_Time_old holds the key, not the text.
	/// </summary>
	public string	f_Time
    {
        get
        {
            return Localization.Get(f_Time_old);
        }
    }

	public string	f_Explanation
    {
        get
        {
            return Localization.Get(f_Explanation_old);
        }
    }

};

public class Config_t_match_reward_pre : ScriptableObject
{
	private Dictionary<uint, Item_t_match_reward_pre> m_configDic;

	public Item_t_match_reward_pre[] Array;

	public Dictionary<uint, Item_t_match_reward_pre> configDic
	{
		get 
		{
			if(m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_match_reward_pre>();
				foreach (Item_t_match_reward_pre data in Array)
				{
					// A repeated f_Index keeps the last row.
					m_configDic[data.f_Index] = data;
				}
			}
			return m_configDic;
		}
	}

	public Item_t_match_reward_pre GetConfig(uint key)
	{
		if(configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}

	public static Config_t_match_reward_pre Singleton {get; private set;}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		Common.NormalAssetItem normal = new Common.NormalAssetItem("data/t_match_reward_pre.u");
		// Singleton stays null until this callback runs, and also stays null if the asset is not a
		// Config_t_match_reward_pre.
		normal.Load(delegate() {
			Singleton = normal.AssetObj as Config_t_match_reward_pre;
			normal.Release();
		});
	}

}
