/*
 * Describes wish pool rows loaded from an asset bundle, and derives the data the client needs from
 * their text fields. It answers whether an up-probability window is open at a given time and
 * whether the pool is in its up time at the current server time. It also builds the first-display
 * item IDs and the guaranteed-reward table for each gender. Each parsed form is built on first use
 * and cached in a NonSerialized field, so it is not written back into the asset.
 * Config_t_wish_pool indexes rows by ID and splits open rows into two lists by pool type, with
 * default-theme rows moved to the front.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
[System.Serializable]
public class Item_t_wish_pool
{
    /// <summary>
    /// These are caches filled by InitUpProbabilityTimeData. timeDays holds weekday numbers or
    /// integer timestamps, depending on f_CoverageType. beginTime and endTime are parallel arrays
    /// of daily windows.
    /// </summary>
    [NonSerialized]
    TimeSpan[] timeInterval = null;
    [NonSerialized]
    int[] timeDays = null;
    [NonSerialized]
    TimeSpan[] beginTime = null;
    [NonSerialized]
    TimeSpan[] endTime = null;
    public uint f_WishPoolID;
    public string f_ThemeName_old;
    public byte f_IsOpen;
    public byte f_DefaultTheme;
    public byte f_WishPoolType;
    public string f_TargetMaleID;
    public string f_RandomTimesMale;
    public string f_RoutineDropMaleID;
    public uint f_FreeDropMaleID;
    public string f_TargetFemaleID;
    public string f_RandomTimesFemale;
    public string f_RoutineDropFemaleID;
    public uint f_FreeDropFemaleID;
    public string f_BroadcastMaleID;
    public string f_SpecialDisplayMaleID;
    public string f_BroadcastFemaleID;
    public string f_SpecialDisplayFemaleID;
    public string f_LuckyDrawTimesMale;
    public string f_LuckyDrawRewardMaleID;
    public string f_LuckyDrawTimesFemale;
    public string f_LuckyDrawRewardFemaleID;
    public string f_OpenTimePeriod;
    public ushort f_CoverageType;
    public string f_CoverageDate;
    public string f_ChangeMaleID;
    public string f_ChangeFemaleID;
    public string f_FirstDisplayMaleID;
    public string f_FirstDisplayFemaleID;
    public string f_UpTime;
    public string f_DownTime;
    public string f_Records;

    /// <summary>
    /// nowTime is an integer timestamp converted with the shared helpers. A coverage type other
    /// than 1 or 2 gives false. Type 1 needs the weekday to be listed in timeDays, and type 2 needs
    /// nowTime to lie in [timeDays[0], timeDays[1]). In both cases the time of day must then fall
    /// in at least one [begin, end) window.
    /// </summary>
    public bool IsInUpProbabilityTime(int nowTime)
    {
        bool Result = false;
        if (f_CoverageType != 0)
        {
            InitUpProbabilityTimeData();
            DateTime nowDateTime = Common.CommonFunc.ConvertIntDateTime(nowTime);
            if (f_CoverageType == 1)
            {
                bool isConditions = false;
                // DayOfWeek gives 0 for Sunday through 6 for Saturday, so timeDays {1,3} matches
                // Monday and Wednesday.
                int week = (int)nowDateTime.DayOfWeek;
                for (int i = 0; i < timeDays.Length; i++)
                {
                    if (timeDays[i] == week)
                    {
                        isConditions = true;
                        break;
                    }
                }
                if (isConditions)
                {
                    // Only hours, minutes and seconds are kept. A window 10:00:00 to 12:00:00
                    // matches 11:30 on any qualifying day, while a window whose end is earlier
                    // than its begin matches no time.
                    TimeSpan nowTimeSpan = new TimeSpan(nowDateTime.Hour, nowDateTime.Minute, nowDateTime.Second);
                    for (int i = 0; i < beginTime.Length; i++)
                    {
                        if (nowTimeSpan >= beginTime[i]
                            && nowTimeSpan < endTime[i])
                        {
                            Result = true;
                            break;
                        }
                    }
                }
            }
            else if (f_CoverageType == 2)
            {
                //时间
                if (timeDays.Length >= 2
                    && nowTime >= timeDays[0]
                    && nowTime < timeDays[1])
                {
                    TimeSpan nowTimeSpan = new TimeSpan(nowDateTime.Hour, nowDateTime.Minute, nowDateTime.Second);
                    for (int i = 0; i < beginTime.Length; i++)
                    {
                        if (nowTimeSpan >= beginTime[i]
                            && nowTimeSpan < endTime[i])
                        {
                            Result = true;
                            break;
                        }
                    }
                }
            }
        }

        return Result;
    }

    /// <summary>
    /// Fills the caches only while beginTime is null or empty. f_CoverageDate is split on '|'. For
    /// coverage type 1 each part is a weekday number. For type 2 each part is a date string parsed
    /// with DateTime.Parse and stored as an integer timestamp, so the first two parts bound the
    /// range tested in IsInUpProbabilityTime.
    /// </summary>
    void InitUpProbabilityTimeData()
    {
        if (beginTime == null || beginTime.Length == 0)
        {
            string[] s = f_CoverageDate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (s.Length != 0)
            {
                timeDays = new int[s.Length];
                for (int i = 0; i < s.Length; i++)
                {
                    if (f_CoverageType == 1)
                    {
                        timeDays[i] = int.Parse(s[i]);
                    }
                    else if (f_CoverageType == 2)
                    {
                        timeDays[i] = (int)Common.CommonFunc.ConvertDateTimeInt(DateTime.Parse(s[i]));
                    }
                }
            }
            beginTime = new TimeSpan[0];
            endTime = new TimeSpan[0];
            // f_OpenTimePeriod holds '|'-separated "begin,end" pairs parsed as TimeSpan. An entry
            // without exactly two parts leaves both of its ends at TimeSpan.Zero, which matches no
            // time.
            s = f_OpenTimePeriod.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (s.Length != 0)
            {
                beginTime = new TimeSpan[s.Length];
                endTime = new TimeSpan[s.Length];
                for (int i = 0; i < s.Length; i++)
                {
                    string[] s2 = s[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (s2.Length == 2)
                    {
                        beginTime[i] = TimeSpan.Parse(s2[0]);
                        endTime[i] = TimeSpan.Parse(s2[1]);
                    }
                }
            }
        }
    }

    [NonSerialized]
    private List<uint> firstDisplayMaleList = null;
    /// <summary>
    /// Parsed once from the '|'-separated IDs in f_FirstDisplayMaleID. A null or empty field gives
    /// an empty list, and a non-numeric entry throws on parse.
    /// </summary>
    public List<uint> FirstDisplayMaleList
    {
        get
        {
            if (firstDisplayMaleList == null)
            {
                firstDisplayMaleList = new List<uint>();
                if (!string.IsNullOrEmpty(f_FirstDisplayMaleID))
                {
                    string[] ids = f_FirstDisplayMaleID.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < ids.Length; i++)
                    {
                        firstDisplayMaleList.Add(uint.Parse(ids[i]));
                    }
                }
            }
            return firstDisplayMaleList;
        }
    }

    [NonSerialized]
    private List<uint> firstDisplayFemaleList = null;
    /// <summary>
    /// Built the same way as the male list, from f_FirstDisplayFemaleID.
    /// </summary>
    public List<uint> FirstDisplayFemaleList
    {
        get
        {
            if (firstDisplayFemaleList == null)
            {
                firstDisplayFemaleList = new List<uint>();
                if (!string.IsNullOrEmpty(f_FirstDisplayFemaleID))
                {
                    string[] ids = f_FirstDisplayFemaleID.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < ids.Length; i++)
                    {
                        firstDisplayFemaleList.Add(uint.Parse(ids[i]));
                    }
                }
            }
            return firstDisplayFemaleList;
        }
    }

    /// <summary>
    /// Sex 0 picks the male list and any other value picks the female list. It returns the items of
    /// list that appear in that list, in list order and keeping duplicates, so display {5,9} and
    /// list {9,2,9} give {9,9}.
    /// </summary>
    public List<uint> GetSameFirstDisplayList(byte sex, List<uint> list)
    {
        List<uint> re = new List<uint>();
        List<uint> displayList;
        if (sex == 0)
        {
            displayList = FirstDisplayMaleList;
        }
        else
        {
            displayList = FirstDisplayFemaleList;
        }
        if (displayList.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (displayList.Contains(list[i]))
                {
                    re.Add(list[i]);
                }
            }
        }
        return re;
    }

    /// <summary>
    /// Maps each gender to a table from guaranteed reward ID to the number at the same position in
    /// the matching times field. It is built on the first call to GetLuckyDrawRewardDic.
    /// </summary>
    private Dictionary<ClientData.Sex_Type, Dictionary<uint, uint>> LuckyDrawRewardDic = null;

    /// <summary>
    /// 保底奖励
    /// </summary>
    public Dictionary<uint, uint> GetLuckyDrawRewardDic(ClientData.Sex_Type sex)
    {
        if (LuckyDrawRewardDic == null)
        {
            LuckyDrawRewardDic = new Dictionary<ClientData.Sex_Type, Dictionary<uint, uint>>();
            // IDs and counts are paired by position in their '|'-separated fields, so "101|102"
            // with "10|50" maps 101 to 10 and 102 to 50. A repeated ID keeps its last count and
            // logs a warning. An ID with no matching count is skipped and logged as an error.
            if (!string.IsNullOrEmpty(f_LuckyDrawRewardMaleID) && !string.IsNullOrEmpty(f_LuckyDrawTimesMale))
            {
                string[] ids = f_LuckyDrawRewardMaleID.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                string[] times = f_LuckyDrawTimesMale.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                Dictionary<uint, uint> tempdic = new Dictionary<uint, uint>();
                for (int i = 0; i < ids.Length; i++)
                {
                    uint id = uint.Parse(ids[i]);
                    if (times.Length > i)
                    {
                        uint time = uint.Parse(times[i]);

                        if (tempdic.ContainsKey(id))
                        {
                            tempdic[id] = time;
                            Debug.LogWarning("保底id重复:" + id);
                        }
                        else
                        {
                            tempdic.Add(id, time);
                        }
                    }
                    else
                    {
                        Debug.LogError("保底奖励数量不等于保底次数数量");
                    }
                }

                LuckyDrawRewardDic.Add(ClientData.Sex_Type.Male, tempdic);
            }
            if (!string.IsNullOrEmpty(f_LuckyDrawRewardFemaleID) && !string.IsNullOrEmpty(f_LuckyDrawTimesFemale))
            {
                string[] ids = f_LuckyDrawRewardFemaleID.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                string[] times = f_LuckyDrawTimesFemale.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                Dictionary<uint, uint> tempdic = new Dictionary<uint, uint>();
                for (int i = 0; i < ids.Length; i++)
                {
                    uint id = uint.Parse(ids[i]);
                    if (times.Length > i)
                    {
                        uint time = uint.Parse(times[i]);

                        if (tempdic.ContainsKey(id))
                        {
                            tempdic[id] = time;
                            Debug.LogWarning("保底id重复:" + id);
                        }
                        else
                        {
                            tempdic.Add(id, time);
                        }
                    }
                    else
                    {
                        Debug.LogError("保底奖励数量不等于保底次数数量");
                    }
                }

                LuckyDrawRewardDic.Add(ClientData.Sex_Type.Female, tempdic);
            }
        }

        // A gender gets an entry only when both of its fields are non-empty. Asking for a gender
        // without data throws KeyNotFoundException here.
        return LuckyDrawRewardDic[sex];
    }

    /// <summary>
    /// 判断
    /// </summary>
    public bool IsInUpTime()
    {
        // Compares the client's current server time with f_UpTime and f_DownTime, with both bounds
        // inclusive. If either field is empty, the pool counts as always in its up time.
        if(!string.IsNullOrEmpty(f_UpTime) && !string.IsNullOrEmpty(f_DownTime))
        {
            DateTime upTime = DateTime.Parse(f_UpTime);
            DateTime downTime = DateTime.Parse(f_DownTime);
            DateTime dt = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime;
            return dt>= upTime && dt<=downTime;
        }


        return true;
    }
    public string f_ThemeName
    {
        get
        {
            // Localized on each read from the key stored in f_ThemeName_old.
            return Localization.Get(f_ThemeName_old);
        }
    }
}

public class Config_t_wish_pool : ScriptableObject
{
    /// <summary>
    /// All three caches are filled together by InitData, so reading any one of the properties
    /// builds the other two as well.
    /// </summary>
    [NonSerialized]
    private Dictionary<uint, Item_t_wish_pool> m_configDic = null;
    [NonSerialized]
    private List<Item_t_wish_pool> m_AngelData = null;
    [NonSerialized]
    private List<Item_t_wish_pool> m_SpriteData = null;

    public Item_t_wish_pool[] Array;

    public List<Item_t_wish_pool> AngelData
    {
        get
        {
            if (m_AngelData == null)
            {
                InitData();
            }
            return m_AngelData;
        }
    }

    public List<Item_t_wish_pool> SpriteData
    {
        get
        {
            if (m_SpriteData == null)
            {
                InitData();
            }
            return m_SpriteData;
        }
    }

    public Dictionary<uint, Item_t_wish_pool> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                InitData();
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// Every row is indexed by f_WishPoolID. Only rows with f_IsOpen 1 go into a list: type 0 goes
    /// to AngelData and type 1 to SpriteData. A default-theme row is inserted at the front, so with
    /// several defaults the last one in Array ends up first. For example, rows A, B(default), C,
    /// D(default) give D, B, A, C.
    /// </summary>
    private void InitData()
    {
        m_configDic = new Dictionary<uint, Item_t_wish_pool>();
        m_AngelData = new List<Item_t_wish_pool>();
        m_SpriteData = new List<Item_t_wish_pool>();
        foreach (var i in Array)
        {
            m_configDic[i.f_WishPoolID] = i;
            if (i.f_IsOpen == 1)
            {
                if (i.f_WishPoolType == 0)
                {
                    if (i.f_DefaultTheme == 1)
                    {
                        m_AngelData.Insert(0, i);
                    }
                    else
                    {
                        m_AngelData.Add(i);
                    }
                }
                else if (i.f_WishPoolType == 1)
                {
                    if (i.f_DefaultTheme == 1)
                    {
                        m_SpriteData.Insert(0, i);
                    }
                    else
                    {
                        m_SpriteData.Add(i);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 通过key查询一条记录
    /// </summary>
    public Item_t_wish_pool GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
            return configDic[key];
        return null;
    }

    public static Config_t_wish_pool Singleton { get; private set; }
    /// <summary>
    /// Singleton stays null until the load callback assigns it and releases the bundle item.
    /// </summary>
    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem(@"data/t_wish_pool.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_wish_pool;
            item.Release();
        });
    }
}
