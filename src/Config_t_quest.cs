/*
 * Holds the quest table keyed by f_TaskId and splits it into lists by f_Story value: 0 for
 * MainList, 1 for BranchList, 2 for ActiveList, 3 for RandList, 7 for FishingList, 8 for LevelList
 * and 9 for DailyList. Each list, and LevelDic, is filled lazily from configDic and then cached.
 * The min-level properties scan one list for its smallest f_TaskLevel, and LevelDic groups branch
 * quests by level for the two level lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;


public class Config_t_quest : ScriptableObject
{


	private static Config_t_quest instance;
	public static Config_t_quest Singleton { get { return instance; } private set { instance = value; } }
	Dictionary<uint, Item_t_quest> m_configDic;
	public Item_t_quest[] Array;
	public Dictionary<uint, Item_t_quest> configDic
	{
		get
		{
			if(null == m_configDic)
			{
				m_configDic = new Dictionary<uint, Item_t_quest>();
				for(int i = 0; i < Array.Length; ++i)
				{
					Item_t_quest element = Array[i];
					m_configDic[element.f_TaskId] = element;
				}
			}
			return m_configDic;
		}
	}
	public Item_t_quest GetConfig(uint taskId)
	{
		if(configDic.ContainsKey(taskId))
		{
			return configDic[taskId];
		}
		return null;
	}

	private List<Item_t_quest> mainList = new List<Item_t_quest>();
	public List<Item_t_quest> MainList
	{
		get
		{
			// The cache test is on Count, so a story type with no rows rescans the whole table on
			// every access. The returned list is the cached object, so editing it changes later
			// results; the other story lists below work the same way.
			if(mainList.Count<=0)
			{
				foreach (var item in configDic)
				{
					if(item.Value.f_Story == 0)
					{
						mainList.Add(item.Value);
					}
				} 
			}
			return mainList;
		}
	}

	private List<Item_t_quest> branchList = new List<Item_t_quest>();
	public List<Item_t_quest> BranchList
	{
		get
		{
			if(branchList.Count<=0)
			{
				foreach (var item in configDic)
				{
					if(item.Value.f_Story == 1)
					{
						branchList.Add(item.Value);
					}
				} 
			}
			return branchList;
		}
	}

	private List<Item_t_quest> activeList = new List<Item_t_quest>();
	public List<Item_t_quest> ActiveList
	{
		get
		{
			if (activeList.Count <= 0)
			{
				foreach (var item in configDic)
				{
					if (item.Value.f_Story == 2)
					{
						activeList.Add(item.Value);
					}
				}
			}
			return activeList;
		}
	}

	private List<Item_t_quest> randList = new List<Item_t_quest>();
	public List<Item_t_quest> RandList
	{
		get
		{
			if (randList.Count <= 0)
			{
				foreach (var item in configDic)
				{
					if (item.Value.f_Story == 3)
					{
						randList.Add(item.Value);
					}
				}
			}
			return randList;
		}
	}

	private List<Item_t_quest> levelList = new List<Item_t_quest>();
	public List<Item_t_quest> LevelList
	{
		get
		{
			if (levelList.Count <= 0)
			{
				foreach (var item in configDic)
				{
					if (item.Value.f_Story == 8)
					{
						levelList.Add(item.Value);
					}
				}
			}
			return levelList;
		}
	}

	private List<Item_t_quest> dailyList = new List<Item_t_quest>();
	public List<Item_t_quest> DailyList
	{
		get
		{
			if (dailyList.Count <= 0)
			{
				foreach (var item in configDic)
				{
					if (item.Value.f_Story == 9)
					{
						dailyList.Add(item.Value);
					}
				}
			}
			return dailyList;
		}
	}

	private List<Item_t_quest> fishingList = new List<Item_t_quest>();
	public List<Item_t_quest> FishingList
	{
		get
		{
			if (fishingList.Count <= 0)
			{
				foreach (var item in configDic)
				{
					if (item.Value.f_Story == 7)
					{
						fishingList.Add(item.Value);
					}
				}
			}
			return fishingList;
		}
	}

	public uint MainQuestMinLevel
	{
		get
		{
			// 9999 is the start value, so an empty list returns 9999 itself; for example, levels
			// 12, 5 and 30 give 5.
			uint minLevel = 9999;
			for (int i = 0, max = MainList.Count; i < max; i++)
			{
				if (minLevel > MainList[i].f_TaskLevel)
				{
					minLevel = MainList[i].f_TaskLevel;
				}
			}
			return minLevel;
		}
	}

	Dictionary<uint, List<Item_t_quest>> m_LevelDic;
	public Dictionary<uint, List<Item_t_quest>> LevelDic
	{
		get
		{
			if (null == m_LevelDic)
			{
				m_LevelDic = new Dictionary<uint, List<Item_t_quest>>();
				// Reading BranchList in the loop header fills branchList before the body indexes
				// the field directly, so that property read must come first.
				for (int i = 0, max = BranchList.Count; i < max; i++)
				{
					// Example: branch quests at levels 10, 10 and 15 give {10: [first, second],
					// 15: [third]}, in the order BranchList holds them.
					if (!m_LevelDic.ContainsKey(branchList[i].f_TaskLevel))
					{
						m_LevelDic[branchList[i].f_TaskLevel] = new List<Item_t_quest>();
					}
					m_LevelDic[branchList[i].f_TaskLevel].Add(branchList[i]);
				}

			}
			return m_LevelDic;
		}
	}

	public List<Item_t_quest> GetLevelConfigListById(uint id)
	{
		// The id must exist, because a null config is dereferenced; the result holds branch quests
		// at that quest's level, whatever the quest's own f_Story is.
		Item_t_quest config = GetConfig(id);

		return GetLevelConfigListByLevel(config.f_TaskLevel);
	}

	public List<Item_t_quest> GetLevelConfigListByLevel(uint level)
	{
		// A missing level gives a new empty list, so callers never get null here, but a found
		// level returns the cached list itself.
		if (LevelDic.ContainsKey(level))
		{
			return LevelDic[level];
		}
		return new List<Item_t_quest>();
	}


	public uint BranchQuestMinLevel
	{
		get
		{
			// Returns 9999 when BranchList is empty, as MainQuestMinLevel does for its list.
			uint minLevel = 9999;
			for (int i = 0, max = BranchList.Count; i < max; i++)
			{
				if (minLevel > BranchList[i].f_TaskLevel)
				{
					minLevel = BranchList[i].f_TaskLevel;
				}
			}
			return minLevel;
		}
	}

	public uint ActiveQuestMinLevel
	{
		get
		{
			uint minLevel = 9999;
			for (int i = 0, max = ActiveList.Count; i < max; i++)
			{
				if (minLevel > ActiveList[i].f_TaskLevel)
				{
					minLevel = ActiveList[i].f_TaskLevel;
				}
			}
			return minLevel;
		}
	}

	public uint RandQuestMinLevel
	{
		get
		{
			uint minLevel = 9999;
			for (int i = 0, max = RandList.Count; i < max; i++)
			{
				if (minLevel > RandList[i].f_TaskLevel)
				{
					minLevel = RandList[i].f_TaskLevel;
				}
			}
			return minLevel;
		}
	}

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		NormalAssetItem item = new NormalAssetItem("data/t_quest.u");
		item.Load(() =>
		{
			Singleton = item.AssetObj as Config_t_quest;
			item.Release();
		});
	}
}
