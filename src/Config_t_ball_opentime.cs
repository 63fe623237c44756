/*
 * Holds the t_ball_opentime rows loaded from a bundle and works out the opening and closing times
 * for the day after the current server time. Rows are indexed by f_Index in a dictionary built on
 * first use. GetNextDayOpenTime first looks for a type 1 row whose f_CoverageDate falls on that
 * day. If none matches, it uses the row keyed by the next weekday number.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Config_t_ball_opentime : ScriptableObject
{
    Dictionary<uint, Item_t_ball_opentime> m_configDic;

    public Dictionary<uint, Item_t_ball_opentime> configDic
    {
        get
        {
            // The dictionary is built once, on the first read of configDic. Later changes to Array
            // are not seen, and a duplicate f_Index keeps the last row.
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_ball_opentime>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_Index] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_ball_opentime[] Array;

    /// <summary>
    /// 下个开启的活动日
    /// </summary>
    /// <returns></returns>
    public void GetNextDayOpenTime(out DateTime firstOpenTime,out DateTime firstEndime)
    {
        var serverDt = ClientData.ClientPlayer.Singleton.CurDtServerTime;
        DateTime nextDay = serverDt.AddDays(1);

        var specialTimeItemList = new List<Item_t_ball_opentime>(configDic.Values)
            .FindAll((s) => s.f_Type == 1);
        Item_t_ball_opentime item = null;
        for (int i = 0, count = specialTimeItemList.Count; i < count; i++)
        {
            // A string that fails to parse leaves dt at DateTime.MinValue, which can never equal
            // the next day, so that row is skipped.
            DateTime.TryParse(specialTimeItemList[i].f_CoverageDate, out var dt);
            if (dt.Year == nextDay.Year && dt.DayOfYear == nextDay.DayOfYear)
            {
                item = specialTimeItemList[i];
                break;
            }
        }

        // DayOfWeek runs from Sunday = 0 to Saturday = 6, so Saturday wraps to Sunday. A Friday
        // server date gives key 6, and a Saturday gives key 0.
        DayOfWeek day = serverDt.DayOfWeek == DayOfWeek.Saturday ? DayOfWeek.Sunday :
            serverDt.DayOfWeek + 1;

        // When no dated row matches, the weekday row must exist, or the indexer throws
        // KeyNotFoundException.
        item = item == null? configDic[(uint)day]: item;

        // Only the first '|' segment is used: "10:00,12:00|..." gives opening "10:00" and closing
        // "12:00". A segment without a comma throws IndexOutOfRangeException.
        var dayTimes = item.f_OpenTime.Split('|')[0].Split(',');
        // ToShortDateString and DateTime.Parse both follow the current culture when the date text
        // is rebuilt with each time appended.
        var str = nextDay.ToShortDateString().ToString();
        firstOpenTime = DateTime.Parse(str+" " + dayTimes[0]);
        firstEndime = DateTime.Parse(str + " " + dayTimes[1]);
    }

    #region InitMethod
    public static Config_t_ball_opentime Singleton
    {
        get;
        private set;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    private static void LoadFromBundle()
    {
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_ball_opentime.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_ball_opentime;
            item.Release();
        });
    }
    #endregion
}
