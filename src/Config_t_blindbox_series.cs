/*
 * Holds the t_blindbox_series rows, indexed by f_BlindBoxSeriesID on first use. It answers whether
 * a series is time-limited and whether it is open at a given server time. A series counts as
 * limited only when it has an end date, and a series without one is always open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_blindbox_series : ScriptableObject
{
    Dictionary<uint, Item_t_blindbox_series> m_configDic;

    public Dictionary<uint, Item_t_blindbox_series> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_blindbox_series>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_BlindBoxSeriesID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_blindbox_series[] Array;

    public Item_t_blindbox_series GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    /// <summary>
    /// 是否为定时系列
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public bool isLimitedTime(Item_t_blindbox_series config)
    {
        // A null or empty f_EndDate means the series has no time limit.
        if (string.IsNullOrEmpty(config.f_EndDate) || config.f_EndDate == string.Empty)
        {
            return false;
        }

        return true;
    }


    public bool IsOpen(Item_t_blindbox_series m_Config, DateTime currServerDate)
    {
        // With no end date the series is open at any time, whatever f_BeginDate holds.
        if (string.IsNullOrEmpty(m_Config.f_EndDate) || m_Config.f_EndDate == string.Empty)
        {
            return true;
        }

        // Unparsable text becomes DateTime.MinValue. A bad end date then keeps the series closed,
        // and a bad begin date drops the lower bound.
        DateTime.TryParse(m_Config.f_BeginDate, out DateTime beginDate);
        DateTime.TryParse(m_Config.f_EndDate, out DateTime endDate);

        // Both bounds are exclusive, so a time equal to beginDate or endDate counts as closed.
        if (currServerDate > beginDate && currServerDate < endDate)
        {
            return true;
        }
        return false;
    }
    #region InitMethod
    public static Config_t_blindbox_series Singleton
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
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_blindbox_series.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_blindbox_series;
            item.Release();
        });
    }
    #endregion
}
