/*
 * Pairs a suit group with a '|'-separated list of quest IDs, parsed on demand into a cached list
 * of numbers. Config_t_gain_quest_obtain_suit indexes these rows by f_Id. That config is reached
 * through Singleton once its asset load calls back.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Item_t_gain_quest_obtain_suit
{
	public uint f_Id;
	
	public uint f_SuitGroup;
	
	public string f_QuestGroup;
	
	public string f_RewardMan;
	
	public string f_RewardWman;
	[System.NonSerialized]
	private List<uint> listQuests;

	/// <summary>
	/// Parsed once and cached. Empty segments are dropped, so "101||102|" gives [101, 102], and a
	/// null or empty field gives an empty list. A non-numeric segment makes uint.Parse throw
	/// FormatException, and the cache stays an empty or partly filled list.
	/// </summary>
	public List<uint> ListQuests
	{
		get
		{
			if (this.listQuests == null)
			{
				this.listQuests = new List<uint>();
				if (!string.IsNullOrEmpty(this.f_QuestGroup))
				{
					string[] text = this.f_QuestGroup.Split(new char[]
					{
						'|',
					}, System.StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < text.Length; i++)
					{
						this.listQuests.Add(uint.Parse(text[i]));
					}
				}
			}
			return this.listQuests;
		}
	}
}
public class Config_t_gain_quest_obtain_suit : ScriptableObject
{
	private Dictionary<uint, Item_t_gain_quest_obtain_suit> m_configDic;

	public Dictionary<uint, Item_t_gain_quest_obtain_suit> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_gain_quest_obtain_suit>();
				Item_t_gain_quest_obtain_suit[] array = Array;
				foreach (Item_t_gain_quest_obtain_suit item_t_gain_quest_obtain_suit in array)
				{
					// A repeated f_Id keeps the later row.
					m_configDic[item_t_gain_quest_obtain_suit.f_Id] = item_t_gain_quest_obtain_suit;
				}
			}
			return m_configDic;
		}
	}

	public Item_t_gain_quest_obtain_suit GetConfig(uint key)
	{
		if (configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		return null;
	}
	public Item_t_gain_quest_obtain_suit[] Array;

	public static Config_t_gain_quest_obtain_suit Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_gain_quest_obtain_suit.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_gain_quest_obtain_suit;
			config.Release();
		});
	}
}
