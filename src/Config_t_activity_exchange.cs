/*
 * Defines exchange shop rows with a required material, male and female rewards, limits and
 * optional open and closure times, grouped by f_Type. GetItemsByActivityType filters a type's rows
 * against the server time and caches the result per type. GetExchargeItemByID builds a per-type ID
 * index on top of that cached list. Both caches are filled once per type, so later calls do not
 * re-filter rows against a newer server time.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

[Serializable]
public class Item_t_activity_exchange
{
    public uint f_ID;
    public uint f_Type;
    public string f_MaterialNeed;
    public string f_RewardMale;
    public string f_RewardFemale;
    public uint f_LimitNum;
    public uint f_Channel;
    public uint f_Resetime;
    public string f_Opentime;
    public string f_closuretime;
    [NonSerialized]
    private RewardItemElem material;
    public RewardItemElem Material
    {
        get
        {
            if (material == null)
            {
                // Parsed once by GameHelper.ParseRewardItem; if that returns null, the parse
                // repeats on every read.
                material = GameHelper.ParseRewardItem(f_MaterialNeed);
            }
            return material;
        }
    }

    [NonSerialized]
    private string playerPrefsKey;//每日刷新次数键
    public string PlayerPrefsKey
    {
        get
        {
            if (string.IsNullOrEmpty(playerPrefsKey))
            {
                // Built from a fixed prefix plus f_ID, so each row gets its own PlayerPrefs key;
                // for example, f_ID 12 gives UI_IdolActivity_ExchargeItem_12.
                playerPrefsKey = "UI_IdolActivity_ExchargeItem_" + this.f_ID;
            }
            return playerPrefsKey;
        }
    }
}

public class Config_t_activity_exchange : ScriptableObject
{
    [NonSerialized]
    private Dictionary<uint, List<Item_t_activity_exchange>> dict;//偶像商店活动

    [NonSerialized]
    private Dictionary<uint, Dictionary<uint, Item_t_activity_exchange>> tempDict;//临时字典

    public Item_t_activity_exchange[] Array;

    public List<Item_t_activity_exchange> GetItemsByActivityType(uint activityType)
    {
        if (dict == null)
        {
            dict = new Dictionary<uint, List<Item_t_activity_exchange>>();
        }
        // Cached per type, so the time filter below runs only on the first call for each
        // activityType, using the server time at that moment.
        if (dict.ContainsKey(activityType))
        {
            return dict[activityType];
        }
        var temp = new List<Item_t_activity_exchange>();
        for (int i = 0, length = this.Array.Length; i < length; i++)
        {
            if (this.Array[i].f_Type == activityType)
            {
                //活动开放前
                if (!string.IsNullOrEmpty(Array[i].f_Opentime))
                {
                    DateTime openTime = new DateTime();
                    // If the string does not parse, TryParse leaves openTime at DateTime.MinValue,
                    // which is not later than the server time, so the row is kept.
                    DateTime.TryParse(Array[i].f_Opentime, out openTime);
                    if (openTime > CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime)
                    {
                        continue;
                    }
                }
                //活动结束时间
                if (!string.IsNullOrEmpty(Array[i].f_closuretime))
                {
                    DateTime closureTime = new DateTime();
                    // An unparsable closure time becomes DateTime.MinValue, which is earlier than
                    // the server time, so that row is dropped.
                    DateTime.TryParse(Array[i].f_closuretime, out closureTime);
                    if (closureTime < CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime)
                    {
                        continue;
                    }
                }
                temp.Add(this.Array[i]);
            }
        }
        dict[activityType] = temp;
        return dict[activityType];
    }

    public Item_t_activity_exchange GetExchargeItemByID(uint activityType, uint id)
    {
        if (tempDict == null)
        {
            tempDict = new Dictionary<uint, Dictionary<uint, Item_t_activity_exchange>>();
        }
        // The index is built from the filtered list, so an ID whose row was excluded by its times
        // returns null.
        if (!tempDict.ContainsKey(activityType))
        {
            var temp = new Dictionary<uint, Item_t_activity_exchange>();
            foreach (var item in GetItemsByActivityType(activityType))
            {
                temp[item.f_ID] = item;
            }
            tempDict[activityType] = temp;
        }
        if (tempDict[activityType].ContainsKey(id))
        {
            return tempDict[activityType][id];
        }
        return null;
    }
    
    public static Config_t_activity_exchange Singleton
    {
        get;
        private set;
    }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var tmp = new NormalAssetItem("data/t_activity_exchange.u");
        tmp.Load(()=>{
            Singleton = (tmp.AssetObj) as Config_t_activity_exchange;
            tmp.Release();
        });
    }
}
