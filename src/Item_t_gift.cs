/*
 * Holds one gift row per item ID and turns its text fields into usable values on demand. Drop and
 * first-display ID lists are parsed from '|'-separated text and cached. The coverage and
 * open-period fields are parsed into day and time-of-day tables that IsInUpProbabilityTime checks
 * a timestamp against. Config_t_gift indexes the rows by f_ItemId and is reached through Singleton
 * after Init's asset load calls back.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Item_t_gift
{
	public uint f_ItemId;
	
	public string f_Name_old;
	/// <summary>
	/// Localized on every read from the stored key in f_Name_old.
	/// </summary>
	public string f_Name
	{
		get { return Localization.Get(this.f_Name_old); }
	}
	
	public ushort f_Type;
	
	public ushort f_LimitType;
	
	public string f_LimitValue;
	
	public string f_GiftTargetMaleID;
	
	public string f_GiftRandomTimesMale;
	
	public string f_DropMaleId;
	[System.NonSerialized]
	private List<uint> m_DropMaleIds;

	/// <summary>
	/// Each '|' segment adds its first comma part, plus the second part when there are exactly two.
	/// "11,12|13" gives [11, 12, 13], while "1,2,3" adds only 1.
	/// </summary>
	public List<uint> DropMaleIds
	{
		get
		{
			if (m_DropMaleIds == null)
			{
				m_DropMaleIds = new List<uint>();
				foreach (string index in this.f_DropMaleId.Split(new char[]
				{
					'|',
				}, System.StringSplitOptions.RemoveEmptyEntries))
				{
					var inStr = index.Split(',');
					if (inStr.Length >= 1)
					{
						m_DropMaleIds.Add(uint.Parse(inStr[0]));
						if (inStr.Length == 2)
						{
							m_DropMaleIds.Add(uint.Parse(inStr[1]));
						}
					}
				}
			}
			return m_DropMaleIds;
		}
	}
	[System.NonSerialized]
	private List<uint> m_DropFemaleId;

	/// <summary>
	/// Same parsing as DropMaleIds, applied to f_DropFemaleId.
	/// </summary>
	public List<uint> DropFemaleId
	{
		get
		{
			if (m_DropFemaleId == null)
			{
				m_DropFemaleId = new List<uint>();
				foreach (string index in this.f_DropFemaleId.Split(new char[]
				{
					'|'
				}, System.StringSplitOptions.RemoveEmptyEntries))
				{
					var inStr = index.Split(',');
					if (inStr.Length >= 1)
					{
						m_DropFemaleId.Add(uint.Parse(inStr[0]));
						if (inStr.Length == 2)
						{
							m_DropFemaleId.Add(uint.Parse(inStr[1]));
						}
					}
					
				}
			}
			return m_DropFemaleId;
		}
	}
	
	public string f_GiftTargetFemaleID;
	
	public string f_GiftRandomTimesFemale;
	
	public string f_DropFemaleId;
	
	public string f_LuckyDrawTimesMale;
	
	public string f_LuckyDrawRewardMaleID;
	
	public string f_LuckyDrawTimesFemale;
	
	public string f_LuckyDrawRewardFemaleID;
	
	public string f_OpenTimePeriod;
	
	public ushort f_CoverageType;
	
	public string f_CoverageDate;
	
	public string f_ChangeMaleID;
	
	public string f_ChangeFemaleID;
	
	public string f_RewardMaleItem;
	
	public string f_RewardFemaleItem;
	
	public string f_PreviewIDM;
	
	public string f_PreviewIDF;
	
	public string f_DropNoticeM;
	
	public string f_DropNoticeF;
	
	public string f_FirstDisplayMaleID;
	
	public string f_FirstDisplayFemaleID;
	
	public string f_Records;
	[System.NonSerialized]
	private System.TimeSpan[] timeInterval;
	[System.NonSerialized]
	private int[] timeDays;
	[System.NonSerialized]
	private System.TimeSpan[] beginTime;
	[System.NonSerialized]
	private System.TimeSpan[] endTime;
	/// <summary>
	/// Type 0 is never in an up-probability window. Type 1 checks weekday then time of day. Type 2
	/// checks the date range then time of day.
	/// </summary>
	public bool IsInUpProbabilityTime(int nowTime)
	{
		bool result = false;
		if (this.f_CoverageType != 0)
		{
			this.InitUpProbabilityTimeData();
			DateTime value = CommonFunc.ConvertIntDateTime(nowTime);
			if (this.f_CoverageType == 1)
			{
				bool flag = false;
				// DayOfWeek counts Sunday as 0, so f_CoverageDate values for type 1 use that
				// numbering.
				int num = (int)value.DayOfWeek;
				for (int i = 0; i < this.timeDays.Length; i++)
				{
					if (this.timeDays[i] == num)
					{
						flag = true;
						break;
					}
				}
				if (flag && this.beginTime != null)
				{
					TimeSpan timeSpan = new TimeSpan(value.Hour, value.Minute, value.Second);
					for (int j = 0; j < this.beginTime.Length; j++)
					{
						// Windows are half-open: with "10:00,12:00", 10:00:00 matches but 12:00:00
						// does not.
						if (timeSpan >= this.beginTime[j] && timeSpan < this.endTime[j])
						{
							result = true;
							break;
						}
					}
				}
			}
			else if (this.f_CoverageType == 2 && this.timeDays.Length >= 2 && nowTime >= this.timeDays[0] && nowTime < this.timeDays[1])
			{
				// Reached only when at least two dates are parsed and nowTime lies from the first
				// up to but not including the second.
				TimeSpan timeSpan2 = new TimeSpan(value.Hour, value.Minute, value.Second);
				for (int k = 0; k < this.beginTime.Length; k++)
				{
					if (timeSpan2 >= this.beginTime[k] && timeSpan2 < this.endTime[k])
					{
						result = true;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Parses only while beginTime is null or empty, so a row whose f_OpenTimePeriod yields no
	/// segments is reparsed on every check. For type 1, timeDays holds weekday numbers; for type 2,
	/// it holds dates converted to integer timestamps by CommonFunc.
	/// </summary>
	private void InitUpProbabilityTimeData()
	{
		if (this.beginTime == null || this.beginTime.Length == 0)
		{
			string[] array = this.f_CoverageDate.Split(new char[]
			{
				'|'
			}, System.StringSplitOptions.RemoveEmptyEntries);
			if (array.Length != 0)
			{
				this.timeDays = new int[array.Length];
				for (int i = 0; i < array.Length; i++)
				{
					if (this.f_CoverageType == 1)
					{
						this.timeDays[i] = int.Parse(array[i]);
					}
					else
					{
						if (this.f_CoverageType == 2)
						{
							this.timeDays[i] = (int)CommonFunc.ConvertDateTimeInt(DateTime.Parse(array[i]));
						}
					}
				}
			}
			array = this.f_OpenTimePeriod.Split(new char[]
			{
				'|'
			}, System.StringSplitOptions.RemoveEmptyEntries);
			if (array.Length != 0)
			{
				this.beginTime = new TimeSpan[array.Length];
				this.endTime = new TimeSpan[array.Length];
				for (int j = 0; j < array.Length; j++)
				{
					string[] array2 = array[j].Split(new char[]
					{
						','
					}, System.StringSplitOptions.RemoveEmptyEntries);
					// A segment without exactly two parts leaves both bounds at TimeSpan.Zero, and
					// the window [0, 0) never matches.
					if (array2.Length == 2)
					{
						this.beginTime[j] = TimeSpan.Parse(array2[0]);
						this.endTime[j] = TimeSpan.Parse(array2[1]);
					}
				}
			}
		}
	}
	[System.NonSerialized]
	private List<uint> firstDisplayMaleList;

	public List<uint> FirstDisplayMaleList
	{
		get
		{
			if (this.firstDisplayMaleList == null)
			{
				this.firstDisplayMaleList = new List<uint>();
				if (!string.IsNullOrEmpty(this.f_FirstDisplayMaleID))
				{
					string[] text = this.f_FirstDisplayMaleID.Split(new char[]
					{
						'|'
					}, System.StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < text.Length; i++)
					{
						this.firstDisplayMaleList.Add(uint.Parse(text[i]));
					}
				}
			}
			return this.firstDisplayMaleList;
		}
	}
	[System.NonSerialized]
	private List<uint> firstDisplayFemaleList;

	public List<uint> FirstDisplayFemaleList
	{
		get
		{
			if (this.firstDisplayFemaleList == null)
			{
				this.firstDisplayFemaleList = new List<uint>();
				if (!string.IsNullOrEmpty(this.f_FirstDisplayFemaleID))
				{
					string[] text = this.f_FirstDisplayFemaleID.Split(new char[]
					{
						'|'
					}, System.StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < text.Length; i++)
					{
						this.firstDisplayFemaleList.Add(uint.Parse(text[i]));
					}
				}
			}
			return this.firstDisplayFemaleList;
		}
	}

	/// <summary>
	/// Sex 0 selects the male display list and any other value the female list. The result keeps
	/// list's order and duplicates and is a new list on each call.
	/// </summary>
	public List<uint> GetSameFirstDisplayList(byte sex, List<uint> list)
	{
		List<uint> sameList = new List<uint>();
		List<uint> display;
		if (sex == 0)
		{
			display = FirstDisplayMaleList;
		}
		else
		{
			display = FirstDisplayFemaleList;
		}

		if (display.Count > 0)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (display.Contains(list[i]))
				{
					sameList.Add(list[i]);
				}
			}
		}

		return sameList;
	}
	[System.NonSerialized]
	private System.DateTime m_LimitOpenTime;
	public System.DateTime LimitOpenTime
	{
		get 
		{
			// While m_LimitOpenTime is DateTime.MinValue, f_LimitValue is parsed with
			// Convert.ToDateTime on every read.
			if (this.m_LimitOpenTime == DateTime.MinValue)
			{
				return Convert.ToDateTime(this.f_LimitValue);
			}
			return this.m_LimitOpenTime;
		}
	}
}
public class Config_t_gift : ScriptableObject
{
	private Dictionary<uint, Item_t_gift> m_configDic;

	public Dictionary<uint, Item_t_gift> configDic
	{
		get
		{
			if (m_configDic == null)
			{
				m_configDic = new Dictionary<uint, Item_t_gift>();
				Item_t_gift[] array = Array;
				foreach (Item_t_gift item_t_gift in array)
				{
					// A repeated f_ItemId keeps the later row.
					m_configDic[item_t_gift.f_ItemId] = item_t_gift;
				}
			}
			return m_configDic;
		}
	}

	public Item_t_gift GetConfig(uint key)
	{
		if (configDic.ContainsKey(key))
		{
			return configDic[key];
		}
		// Unlike the other lookups, a missing key is also logged as an error before returning
		// null.
		Debug.LogError(string.Format("<color=#00EAFF>t_gift</color> not find {0}", key));
		return null;
	}
	public Item_t_gift[] Array;

	public static Config_t_gift Singleton { get; private set; }

	public static void Init()
	{
		LoadFromBundle();
	}

	private static void LoadFromBundle()
	{
		var config = new NormalAssetItem("data/t_gift.u");
		config.Load(() =>
		{
			Singleton = config.AssetObj as Config_t_gift;
			config.Release();
		});
	}
}
