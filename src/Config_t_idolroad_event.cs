/*
 * Holds the idol road event table that is loaded from an asset bundle. Each row turns its reward
 * strings into cached reward lists. It parses the special-drop start and end strings into DateTime
 * on every read, and localizes its name and description keys. The table indexes rows by f_EventID,
 * and level rows resolve their event IDs through it.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Common;
using UnityEngine;


[Serializable]
public class Item_t_idolroad_event
{
    public uint f_EventID;
    public uint f_Event_Type;
    public string f_Event_Name_old;
    public string f_Event_Desc_old;
    public uint f_PeopleNum;
    public uint f_IdolLevel_Ave;
    public uint f_Scores;
    public uint f_Hours;
    public uint f_MusicID;
    public uint f_Difficulty;
    public uint f_Pattern;
    public string f_Rewards_First;
    public string f_Rewards;
    public uint f_SpecialDrop;
    public string f_SpecialDropStart;
    public string f_SpecialDropEnd;
    public string f_EventRes;

    private List<GameHelper.RewardItem> rewardList;

    /// <summary>
    /// Parsed once from f_Rewards. FirstRewardList does the same for f_Rewards_First.
    /// </summary>
    public List<GameHelper.RewardItem> RewardList
    {
        get
        {
            if (rewardList == null)
            {
                rewardList = GameHelper.ParseRewards(f_Rewards);
            }
            return rewardList;
        }
    }

    private List<GameHelper.RewardItem> firstRewardList;

    public List<GameHelper.RewardItem> FirstRewardList
    {
        get
        {
            if (firstRewardList == null)
            {
                firstRewardList = GameHelper.ParseRewards(f_Rewards_First);
            }
            return firstRewardList;
        }
    }

    /// <summary>
    /// Parsed with DateTime.Parse and the current culture on each read, and throws FormatException
    /// on malformed text. EndTime works the same way on f_SpecialDropEnd.
    /// </summary>
    public DateTime OpenTime
    {
        get { return DateTime.Parse(f_SpecialDropStart); }
    }

    public DateTime EndTime
    {
        get { return DateTime.Parse(f_SpecialDropEnd); }
    }

    public string f_Event_Name
    {
        get { return Localization.Get(f_Event_Name_old); }
    }

    public string f_Event_Desc
    {
        get { return Localization.Get(f_Event_Desc_old); }
    }
}

public class Config_t_idolroad_event : ScriptableObject
{
    private Dictionary<uint, Item_t_idolroad_event> configDict;
    public Item_t_idolroad_event[] Array;

    public Dictionary<uint, Item_t_idolroad_event> ConfigDict
    {
        get
        {
            if (configDict == null)
            {
                configDict = new Dictionary<uint, Item_t_idolroad_event>();
                foreach (Item_t_idolroad_event item in Array)
                {
                    // A later row with the same event ID replaces an earlier one. GetItemById
                    // returns null on a miss.
                    configDict[item.f_EventID] = item;
                }
            }
            return configDict;
        }
    }

    public Item_t_idolroad_event GetItemById(uint id)
    {
        if (ConfigDict.ContainsKey(id))
        {
            return ConfigDict[id];
        }
        return null;
    }

    public static Config_t_idolroad_event Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_idolroad_event.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_idolroad_event;
            item.Release();
        });
    }
}
