/*
 * Holds the t_blindbox_coupon rows, indexed by f_CouponID on first use. It decides whether a
 * coupon applies to a given currency at a given time. CanUse reads the coupon's currency and its
 * begin and end dates from the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config_t_blindbox_coupon : ScriptableObject
{
    Dictionary<uint, Item_t_blindbox_coupon> m_configDic;

    public Dictionary<uint, Item_t_blindbox_coupon> configDic
    {
        get
        {
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint, Item_t_blindbox_coupon>();
                foreach (var item in Array)
                {
                    m_configDic[item.f_CouponID] = item;
                }
            }
            return m_configDic;
        }
    }

    public Item_t_blindbox_coupon[] Array;

    public Item_t_blindbox_coupon GetConfig(uint key)
    {
        if (configDic.ContainsKey(key))
        {
            return configDic[key];
        }
        return null;
    }

    public bool CanUse(DateTime currDate,ushort currencyType, uint couponId)
    {
        Item_t_blindbox_coupon config = null;
        // An unknown coupon id is simply not usable.
        if (!configDic.TryGetValue(couponId, out config))
        {
            return false;
        }
        // Unparsable dates become DateTime.MinValue. A bad end date makes the coupon never usable,
        // and a bad begin date removes the lower bound.
        DateTime.TryParse(config.f_BeginDate, out DateTime beginDate);
        DateTime.TryParse(config.f_EndDate, out DateTime endDate);
        // The currency check comes first. After it, the date window is exclusive at both ends, so
        // a currDate exactly equal to beginDate or endDate returns false.
        if (currencyType != config.f_Currency)
        {
            return false;
        }
        else if (currDate <= beginDate || currDate >= endDate)//是否在有效使用日期内
        {
            return false;
        }
        return true;
    }
    #region InitMethod
    public static Config_t_blindbox_coupon Singleton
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
        Common.NormalAssetItem item = new Common.NormalAssetItem("data/t_blindbox_coupon.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_blindbox_coupon;
            item.Release();
        });
    }
    #endregion
}
