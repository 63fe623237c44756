/*
 * Describes time-limited weekly tasks whose start and end are date strings, converting them to
 * integer timestamps on demand and classifying a given time as locked, open or overdue. The config
 * class keeps the rows as a list and finds a task by linear search. That list is copied from
 * Singleton.Array, so Singleton must be loaded before configDic is read.
 */
using Common;
using System;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using JallaRa;
using HybridCLR;
using UnityEngine.UI;

//周期限时活动
[Serializable]
public class Item_t_activity_Activeweeklytask
{
    public uint f_TaskId;
    public string f_StartTime;
    public string f_EndTime;

    [NonSerialized]
    private int beginTime;
    public int BeginTime {
        get {
            // 0 means not yet converted, so the parse through CommonFunc.ConvertDateTimeInt runs
            // once per row. A string Convert.ToDateTime cannot parse throws here.
            if (beginTime == 0) {
                var startTime = Convert.ToDateTime(f_StartTime);
                beginTime  = (int)CommonFunc.ConvertDateTimeInt(startTime);
            }
            return beginTime;
        }
    }
    [NonSerialized]
    private int endTime;
    public int EndTime
    {
        get
        {
            if (endTime == 0)
            {
                // The local endTime shadows the field, hence this.endTime for the cached value.
                var endTime = Convert.ToDateTime(f_EndTime);
                this.endTime = (int)CommonFunc.ConvertDateTimeInt(endTime);
            }
            return endTime;
        }
    }

    public OpenType IsOpen(int nowTime)
    {
        // Checked before the start time, so a row whose window has passed is Overdue. Both bounds
        // are inclusive: with BeginTime 100 and EndTime 200, the times 100 and 200 give UnLock, 99
        // gives Lock and 201 gives Overdue.
        if (nowTime > EndTime)
        {
            return OpenType.Overdue;
        }
        if (nowTime < BeginTime)
        {
            return OpenType.Lock;
        }
        return OpenType.UnLock;
    }

    public enum OpenType
    {
        Overdue = 0,
        UnLock = 1,
        Lock = 2,
    }
}


public class Config_t_activity_Activeweeklytask : ScriptableObject
{

    [NonSerialized]
    private List<Item_t_activity_Activeweeklytask> m_configDic;

    public static Config_t_activity_Activeweeklytask Singleton
    {
        get;
        private set;
    }
    public List<Item_t_activity_Activeweeklytask> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new List<Item_t_activity_Activeweeklytask>(Singleton.Array);
            }

            return m_configDic;
        }

    }
    public Item_t_activity_Activeweeklytask[] Array;


    public Item_t_activity_Activeweeklytask GetConfig(uint taskId)
    {
        for(int i  = 0; i < configDic.Count;++i)
        {
            if(m_configDic[i].f_TaskId == taskId)
            {
                return m_configDic[i];
            }
        }
        return null;
    }
    public static void Init()
    {        
        LoadFromBundle();
    }
    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_activity_Activeweeklytask.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activity_Activeweeklytask;
            tmp.Release();
        });
    }
}
