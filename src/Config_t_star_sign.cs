/*
 * Defines a star sign row and the table that loads such rows from an asset bundle into Singleton
 * and indexes them by f_StarSignID. Besides localized names and raw '|' separated strings, a row
 * parses its display ID lists and its boosted probability schedule on first use. It caches the
 * results in NonSerialized fields, which Unity does not store with the asset.
 * IsInUpProbabilityTime triggers the schedule parsing itself, so no separate setup call is needed.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Common;


/// 
/// config
/// 
[Serializable]
public class Item_t_star_sign
{
    public uint f_StarSignID;
    public string f_StarSignName_old;

    public string f_StarSignName
    {
        get
        {
            // f_StarSignName_old is passed to Localization.Get on every read, and the result is
            // not cached.
            return Localization.Get(f_StarSignName_old);            
        }
    }
    public uint f_BossID;
    public uint f_ActivationID;
    public uint f_FrontID;
    public string f_StarsID;
    public string f_ChartTargetMaleID;
    public string f_ChartRandomTimesMale;
    public string f_ChartDropIDM;
    public string f_DropNoticeM;
    public string f_ChartTargetFemaleID;
    public string f_ChartRandomTimesFemale;
    public string f_ChartDropIDF;
    public string f_ResourceName;
    public string f_DropNoticeF;
    public string f_LuckyDrawTimesMale;
    public string f_LuckyDrawRewardMaleID;
    public string f_LuckyDrawTimesFemale;
    public string f_LuckyDrawRewardFemaleID;

    [NonSerialized]
    private TimeSpan[] timeInterval;

    //连抽必得 相关
    [NonSerialized]
    private int[] timeDays;
    /// <summary>
    /// Holds the start of each daily window parsed from f_OpenTimePeriod, and beginTime[i] pairs
    /// with endTime[i]. A null or empty array is treated as not yet parsed.
    /// </summary>
    [NonSerialized]
    private TimeSpan[] beginTime;
    /// <summary>
    /// Holds the exclusive end of each window and has the same length as beginTime.
    /// </summary>
    [NonSerialized]
    private TimeSpan[] endTime;

    /// <summary>
    /// Lists '|' separated windows, each written as start,end and read with TimeSpan.Parse.
    /// </summary>
    public string f_OpenTimePeriod;
    /// <summary>
    /// Picks the schedule kind: 0 means no boost, 1 reads f_CoverageDate as weekdays, and 2 reads
    /// it as a start and an end date.
    /// </summary>
    public ushort f_CoverageType;
    public string f_CoverageDate;
    public string f_ChangeMaleID;
    public string f_ChangeFemaleID;
    /// <summary>
    /// 社交-互动首吸星座ID显示-男
    /// </summary>
    [NonSerialized]
    private List<uint> firstDisplayMaleList;
    /// <summary>
    /// 社交-互动首吸星座ID显示-男
    /// </summary>
    public List<uint> FirstDisplayMaleList
    {
        get
        {
            // The list is parsed once and cached, and a null or empty f_FirstDisplayMaleID gives
            // an empty list. Later reads return the same instance, so changes a caller makes to it
            // persist.
            if(firstDisplayMaleList==null)
            {
                firstDisplayMaleList = new List<uint>();
                if (!string.IsNullOrEmpty(f_FirstDisplayMaleID))
                {
                    string[] valueList = f_FirstDisplayMaleID.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for(int i=0;i< valueList.Length;++i)
                    {
                        // The split drops empty entries, but any other non-numeric entry makes
                        // uint.Parse throw.
                        firstDisplayMaleList.Add(uint.Parse(valueList[i]));
                    }
                }
            }
            return firstDisplayMaleList;
        }
    }

    /// <summary>
    /// 社交-互动首吸星座ID显示-男
    /// </summary>
    public string f_FirstDisplayMaleID;

    [NonSerialized]
    private List<uint> firstDisplayFemaleList;
    /// <summary>
    /// 社交-互动首吸星座ID显示-女
    /// </summary>
    public List<uint> FirstDisplayFemaleList
    {
        get
        {
            // Uses the same caching and parsing as FirstDisplayMaleList, reading
            // f_FirstDisplayFemaleID.
            if (firstDisplayFemaleList == null)
            {
                firstDisplayFemaleList = new List<uint>();
                if (!string.IsNullOrEmpty(f_FirstDisplayFemaleID))
                {
                    string[] valueList = f_FirstDisplayFemaleID.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < valueList.Length; ++i)
                    {
                        firstDisplayFemaleList.Add(uint.Parse(valueList[i]));
                    }
                }
            }
            return firstDisplayFemaleList;
        }
    }



    /// <summary>
    /// 社交-互动首吸星座ID显示-女
    /// </summary>
    public string f_FirstDisplayFemaleID;

    /// <summary>
    /// 【拓展】时间范围内是否命中概率提升时间
    /// </summary>
    /// <returns></returns>
    public bool IsInUpProbabilityTime(int nowTime)
    {
        // Returns true only when a boost schedule is set and nowTime falls inside one of its daily
        // windows. Windows are half-open: with 10:00:00,12:00:00, the time 11:59:59 matches and
        // 12:00:00 does not.
        bool isInUpTime = false;
        if (f_CoverageType != 0)
        {
            // Fills timeDays, beginTime and endTime on first use, and both branches below read
            // them.
            InitUpProbabilityTimeData();

            DateTime nowDateTime = CommonFunc.ConvertIntDateTime(nowTime);           

            if (f_CoverageType == 1) //星期
            {
                bool nowWeek = false;
                // Casting DayOfWeek gives 0 for Sunday through 6 for Saturday, so an
                // f_CoverageDate of 0|6 covers weekends.
                int week = (int)nowDateTime.DayOfWeek;
                for(int i=0;i<timeDays.Length;++i)
                {
                    if(timeDays[i]== week)
                    {
                        nowWeek = true;
                        break;
                    }
                }

                if(nowWeek)
                {
                    // Only the time of day is compared, so each window repeats on every matching
                    // weekday.
                    TimeSpan nowTimeSpan = new TimeSpan(nowDateTime.Hour, nowDateTime.Minute, nowDateTime.Second);

                    for(int i=0;i< beginTime.Length;++i)
                    {
                        if(nowTimeSpan>= beginTime[i]&& nowTimeSpan<endTime[i])
                        {
                            isInUpTime = true;
                            break;
                        }
                    }
                }
            }else if(f_CoverageType==2) //日期
            {
                // Here timeDays holds the converted start and end dates, compared directly with
                // nowTime, so nowTime must be on the integer scale that
                // CommonFunc.ConvertDateTimeInt produces. The start is inclusive and the end
                // exclusive, and inside that range the same daily windows still apply.
                if (timeDays.Length >= 2 
                    && nowTime >= timeDays[0]
                    && nowTime< timeDays[1]) 
                {
                    TimeSpan nowTimeSpan = new TimeSpan(nowDateTime.Hour, nowDateTime.Minute, nowDateTime.Second);

                    for (int i = 0; i < beginTime.Length; ++i)
                    {
                        if (nowTimeSpan >= beginTime[i] && nowTimeSpan < endTime[i])
                        {
                            isInUpTime = true;
                            break;
                        }
                    }

                }
            }
        }
        return isInUpTime;
    }

    /// <summary>
    /// 【拓展】初始化超级抽概率数据
    /// </summary>
    private void InitUpProbabilityTimeData()
    {
        //不用判断其他，因为这3个属性一定会有值
        if(beginTime==null|| beginTime.Length==0)
        {
            // Runs only while beginTime is unset; f_CoverageDate is split on '|' and each part is
            // parsed according to f_CoverageType.
            string[] dayList = f_CoverageDate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (dayList.Length > 0)
            {
                timeDays = new int[dayList.Length];
                for (int i = 0; i < dayList.Length; ++i)
                {
                    if (f_CoverageType == 1)
                    {
                        timeDays[i] = int.Parse(dayList[i]);
                    }
                    else if(f_CoverageType==2)
                    {
                        // Type 2 entries are parsed with DateTime.Parse and converted through
                        // CommonFunc.ConvertDateTimeInt so they can be compared with nowTime.
                        timeDays[i] = (int)CommonFunc.ConvertDateTimeInt(DateTime.Parse(dayList[i]));
                    }
                }
            }
            //通过char分割时间区间
            dayList = f_OpenTimePeriod.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (dayList.Length > 0)
            {
                // Both arrays are sized by the number of '|' parts, so index i always pairs a
                // start with its own end.
                beginTime = new TimeSpan[dayList.Length];
                endTime = new TimeSpan[dayList.Length];
                for (int i = 0; i < dayList.Length; ++i)
                {
                    //通过逗号分割开始结束时间
                    string[] interval = dayList[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // A part without exactly one comma leaves both entries at TimeSpan.Zero, an
                    // empty window that no time can match.
                    if (interval.Length == 2)
                    {
                        beginTime[i] = TimeSpan.Parse(interval[0]);
                        endTime[i] = TimeSpan.Parse(interval[1]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 【拓展】获取到相同的姓名列表
    /// </summary>
    public List<uint> GetSameFirstDisplayList(byte sex,List<uint> list)
    {
        // The result holds only IDs also in the chosen display list, keeping the input list's
        // order and repeats. Sex 0 selects the male list and any other value the female list.
        List<uint> sameList = new List<uint>();
        List<uint> firstDisplayList;
        if(sex==0)
        {
            firstDisplayList = FirstDisplayMaleList;
        }
        else
        {
            firstDisplayList = FirstDisplayFemaleList;
        }

        // An empty display list returns an empty result without scanning list, and each Contains
        // is a linear search.
        if(firstDisplayList.Count>0)
        {
            for(int i=0;i< list.Count;++i)
            {
                if(firstDisplayList.Contains(list[i]))
                {
                    sameList.Add(list[i]);
                }
            }
        }
        //最终排序在身份使用判断
        return sameList;
    }
}

//@CodeExpEnd

public class Config_t_star_sign : UnityEngine.ScriptableObject
{
    private Dictionary<uint, Item_t_star_sign> m_configDic;

	public  Item_t_star_sign[] Array;
    public Dictionary<uint, Item_t_star_sign> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_star_sign>();
                // The dictionary is built from Array on first access, and a repeated f_StarSignID
                // keeps the last row.
                foreach(var value in Array)
                {
                    m_configDic[value.f_StarSignID] = value;
                }
            }
            return m_configDic;
        }
    }
    public Item_t_star_sign GetConfig(uint key)
    {
        if(configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public static Config_t_star_sign Singleton { get; private set; }

	public static void Init()
    {
		LoadFromBundle();
    }

	private static void LoadFromBundle()
	{
        var loading = new NormalAssetItem("data/t_star_sign.u");
		loading.Load(() => 
		{
			
                // Singleton is set only inside the load callback, so it is null until the bundle
                // finishes loading, and null if the asset is not this type.
                Singleton = loading.AssetObj as Config_t_star_sign;
                loading.Release();

					}
		);
	}
}
