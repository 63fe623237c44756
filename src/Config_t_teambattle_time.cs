/*
 * Works out which team battle phase a moment falls in, using a weekly schedule of stages 1 to 6
 * loaded from an asset bundle. GetCompeteType tests the stages in order, and it returns the first
 * match with the seconds left in it. IsInTime covers a stage's own window, and IsDuringTime covers
 * the gap between one stage's end and the next stage's start. Days are compared as DayOfWeek
 * numbers, from 0 for Sunday to 6 for Saturday.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;

public class Config_t_teambattle_time : ScriptableObject
{
    private Dictionary<uint, Item_t_teambattle_time> m_configDic = null;
    public Dictionary<uint, Item_t_teambattle_time> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_teambattle_time>();
                foreach (var i in Array)
                {
                    // Add, unlike the indexer used by the other tables, throws if two rows share a
                    // stage.
                    m_configDic.Add(i.f_Stage, i);                
                }
            }
            return m_configDic;  
        }  
    }

    public IdolCompeteType GetCompeteType(System.DateTime dt, out uint remainSecond)
    {
        if (IsInTime(1, dt, out remainSecond))
            return IdolCompeteType.SignUp;
        if (IsInTime(2, dt, out remainSecond))
            return IdolCompeteType.Compete;
        if (IsInTime(3, dt, out remainSecond))
            return IdolCompeteType.Playoff_8;
        if (IsDuringTime(3, 4, dt, out remainSecond))
            return IdolCompeteType.PlayoffEnd_8;
        if (IsInTime(4, dt, out remainSecond))
            return IdolCompeteType.Playoff_4;
        if (IsDuringTime(4, 5, dt, out remainSecond))
            return IdolCompeteType.PlayoffEnd_4;
        if (IsInTime(5, dt, out remainSecond))
            return IdolCompeteType.Playoff_2;
        if (IsDuringTime(5, 6, dt, out remainSecond))
            return IdolCompeteType.PlayoffEnd_2;
        if (IsInTime(6, dt, out remainSecond))
            return IdolCompeteType.Playoff_1;

        // Anything past stage 6 counts as the end phase. The gap from stage 6's end to stage 1's
        // start is used only to set remainSecond, and its boolean result is ignored.
        IsDuringTime(6, 1, dt, out remainSecond);
        return IdolCompeteType.PlayoffEnd;
    }

    public bool IsInTime(uint stage, System.DateTime dt, out uint remainSecond)
    {
        // Throws if the stage has no row. The window runs from the start day at the start second
        // to the end day at the end second, within one week. For example, start day 1 at 36000,
        // end day 3 at 72000 and now day 2 at 3600 gives 1*86400 + 72000 - 3600 = 154800.
        var item = configDic[stage];
        remainSecond = 0;
        uint week = (uint)dt.DayOfWeek;
        if(week < item.f_StartDay || week > item.f_EndDay)
            return false;
        uint day_Second = (uint)System.Math.Floor(dt.TimeOfDay.TotalSeconds);
        if (week == item.f_StartDay && day_Second < item.f_StartTime_Second)
            return false;
        if (week == item.f_EndDay && day_Second > item.f_EndTime_Second)
            return false;

        remainSecond = (item.f_EndDay - week) * 24 * 60 * 60 + item.f_EndTime_Second - day_Second;
        return true;
    }

    public bool IsDuringTime(uint stageStart, uint stageEnd, System.DateTime dt, out uint remainSecond)
    {
        var itemStart = configDic[stageStart];
        var itemEnd = configDic[stageEnd];
        remainSecond = 0;
        uint week = (uint)dt.DayOfWeek;
        // When the first stage ends later in the week than the next stage starts, the gap wraps
        // past Saturday. Days on or after the end day, or on or before the start day, count, and
        // the day distance adds 7 when needed. For example, end on day 6, next start on day 1 and
        // now day 0 gives 1 day.
        if (itemStart.f_EndDay > itemEnd.f_StartDay)
        {
            if(week < itemStart.f_EndDay && week > itemEnd.f_StartDay)
                return false;
            uint day_Second = (uint)System.Math.Floor(dt.TimeOfDay.TotalSeconds);
            if (week == itemStart.f_EndDay && day_Second < itemStart.f_EndTime_Second)
                return false;
            if (week == itemEnd.f_StartDay && day_Second > itemEnd.f_StartTime_Second)
                return false;
            uint day = 0;
            if (week <= itemEnd.f_StartDay)
                day = itemEnd.f_StartDay - week;
            else
                day = itemEnd.f_StartDay + 7 - week;
            remainSecond = day * 24 * 60 * 60 + itemEnd.f_StartTime_Second - day_Second;
            return true;
        }
        else
        {
            if (week < itemStart.f_EndDay || week > itemEnd.f_StartDay)
                return false;
            uint day_Second = (uint)System.Math.Floor(dt.TimeOfDay.TotalSeconds);
            if (week == itemStart.f_EndDay && day_Second < itemStart.f_EndTime_Second)
                return false;
            if (week == itemEnd.f_StartDay && day_Second > itemEnd.f_StartTime_Second)
                return false;
            remainSecond = (itemEnd.f_StartDay - week) * 24 * 60 * 60 + itemEnd.f_StartTime_Second - day_Second;
            return true;
        }
    }

    public Item_t_teambattle_time[] Array;
    public static Config_t_teambattle_time Singleton {get; private set;}
    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem(@"data/t_teambattle_time.u");      
        item.Load(()=>
        {
            Singleton = item.AssetObj as Config_t_teambattle_time;
            item.Release();
        });
    }
}
