/*
 * Holds the idol road level table that is loaded from an asset bundle. Each level row keeps a
 * pipe-separated event ID list. It parses this list both into raw IDs and into event rows looked
 * up through Config_t_idolroad_event.Singleton, so the event table must be loaded before EventList
 * is read. The table indexes levels by f_LevelID.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;


[Serializable]

public class Item_t_idolroad_level
{
    public uint f_LevelID;
    public string f_LevelName_old;
    public string f_Level_Res;
    public string f_EventID_List;

    [NonSerialized]
    private List<Item_t_idolroad_event> eventList;

    /// <summary>
    /// Unknown event IDs are skipped, so this list can be shorter than EventIDList, and its
    /// positions need not line up with it. A non-numeric part throws FormatException.
    /// </summary>
    public List<Item_t_idolroad_event> EventList
    {
        get
        {
            if (eventList == null)
            {
                eventList = new List<Item_t_idolroad_event>();
                string[] ss = f_EventID_List.Split('|');
                for (int i = 0, len = ss.Length; i < len; i++)
                {
                    uint eventID = uint.Parse(ss[i]);
                    Item_t_idolroad_event item = Config_t_idolroad_event.Singleton.GetItemById(eventID);
                    if (item != null)
                    {
                        eventList.Add(item);
                    }
                }
            }
            return eventList;
        }
    }

    [NonSerialized]
    private List<uint> eventIDList;

    /// <summary>
    /// Keeps every parsed ID in order, whether or not an event exists for it.
    /// </summary>
    public List<uint> EventIDList
    {
        get
        {
            if (eventIDList == null)
            {
                eventIDList = new List<uint>();
                string[] ss = f_EventID_List.Split('|');
                for (int i = 0, len = ss.Length; i < len; i++)
                {
                    uint eventID = uint.Parse(ss[i]);
                    eventIDList.Add(eventID);
                }
            }
            return eventIDList;
        }
    }

    public uint FirstEventID
    {
        get { return EventIDList[0]; }
    }

    /// <summary>
    /// Returns the third ID, so "11|12|13" gives 13. Fewer than three IDs throws
    /// ArgumentOutOfRangeException, and any IDs after the third are ignored.
    /// </summary>
    public uint LastEventID
    {
        get { return EventIDList[2]; }
    }

    public string f_LevelName
    {
        get { return Localization.Get(f_LevelName_old); }
    }
}

public class Config_t_idolroad_level : ScriptableObject
{
    private Dictionary<uint, Item_t_idolroad_level> configDict;
    public Item_t_idolroad_level[] Array;

    public Dictionary<uint, Item_t_idolroad_level> ConfigDict
    {
        get
        {
            if (configDict == null)
            {
                configDict = new Dictionary<uint, Item_t_idolroad_level>();
                foreach (Item_t_idolroad_level item in Array)
                {
                    // A later row with the same level ID replaces an earlier one. GetItemById
                    // returns null on a miss.
                    configDict[item.f_LevelID] = item;
                }
            }
            return configDict;
        }
    }

    public Item_t_idolroad_level GetItemById(uint id)
    {
        if (ConfigDict.ContainsKey(id))
        {
            return ConfigDict[id];
        }
        return null;
    }

    public static Config_t_idolroad_level Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_idolroad_level.u");
        item.Load(() =>
        {
            Singleton = item.AssetObj as Config_t_idolroad_level;
            item.Release();
        });
    }
}
