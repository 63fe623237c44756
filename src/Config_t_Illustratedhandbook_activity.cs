/*
 * Holds the handbook activity table that is loaded from an asset bundle. Each row parses its male
 * and female reward strings and its pipe-separated handbook ID lists on first read. The ID lists
 * are resolved through Config_t_Illustratedhandbook.Singleton, so that table has to be loaded
 * first. The table class indexes rows by f_ID and also as a list; building either one stamps each
 * row with its Array position in Index.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Common;
using UnityEngine;

[Serializable]
public class Item_t_Illustratedhandbook_activity
{
    public uint f_ID;
    public string f_BeginTime;
    public string f_EndTime;
    public string f_MaleActivityReward;
    public string f_FemaleActivityReward;
    public uint f_Conditions;
    public string f_ComposeHandBookID;
    public string f_ShowHandBookID;

    [NonSerialized]
    private List<GameHelper.RewardItem> maleRewardList;

    /// <summary>
    /// Parsed from f_MaleActivityReward on first read and then kept.
    /// </summary>
    public List<GameHelper.RewardItem> MaleRewardList
    {
        get
        {
            if (maleRewardList == null)
            {
                maleRewardList = GameHelper.ParseRewards(f_MaleActivityReward);
            }
            return maleRewardList;
        }
    }

    [NonSerialized]
    private List<GameHelper.RewardItem> feMaleRewardList;

    /// <summary>
    /// Female counterpart, parsed from f_FemaleActivityReward.
    /// </summary>
    public List<GameHelper.RewardItem> FeMaleRewardList
    {
        get
        {
            if (feMaleRewardList == null)
            {
                feMaleRewardList = GameHelper.ParseRewards(f_FemaleActivityReward);
            }
            return feMaleRewardList;
        }
    }
    
    [NonSerialized]
    private List<Item_t_Illustratedhandbook> composeList;

    /// <summary>
    /// Splits f_ComposeHandBookID on '|' and keeps, in order, the handbook rows it finds. Unknown
    /// IDs are skipped, a non-numeric part throws FormatException, and an empty or null string
    /// yields an empty list. For "12|99" with only 12 defined, the list holds one row.
    /// </summary>
    public List<Item_t_Illustratedhandbook> ComposeList
    {
        get
        {
            if (composeList == null)
            {
                composeList = new List<Item_t_Illustratedhandbook>();
                if (!string.IsNullOrEmpty(f_ComposeHandBookID))
                {
                    string[] ss = f_ComposeHandBookID.Split('|');
                    foreach (string s in ss)
                    {
                        uint id = uint.Parse(s);
                        Item_t_Illustratedhandbook config = Config_t_Illustratedhandbook.Singleton.GetConfig(id);
                        if (config != null)
                        {
                            composeList.Add(config);
                        }
                    }
                }
            }
            return composeList;
        }
    }

    [NonSerialized]
    private List<Item_t_Illustratedhandbook> clothConfigs;

    /// <summary>
    /// Same resolution as ComposeList, but taken from f_ShowHandBookID.
    /// </summary>
    public List<Item_t_Illustratedhandbook> ClothConfigs
    {
        get
        {
            if (clothConfigs == null)
            {
                clothConfigs = new List<Item_t_Illustratedhandbook>();
                if (!string.IsNullOrEmpty(f_ShowHandBookID))
                {
                    string[] ss = f_ShowHandBookID.Split('|');
                    foreach (string s in ss)
                    {
                        uint id = uint.Parse(s);
                        Item_t_Illustratedhandbook config = Config_t_Illustratedhandbook.Singleton.GetConfig(id);
                        if (config != null)
                        {
                            clothConfigs.Add(config);
                        }
                    }
                }
            }
            return clothConfigs;
        }
    }

    /// <summary>
    /// Position of the row in the table's Array. It stays 0 until IllActivityDict or
    /// IllActivityList has been read.
    /// </summary>
    public int Index { get; set; }
}

public class Config_t_Illustratedhandbook_activity : ScriptableObject
{
    [NonSerialized]
    private Dictionary<uint, Item_t_Illustratedhandbook_activity> illActivityDict;

    [NonSerialized]
    private List<Item_t_Illustratedhandbook_activity> illActivityList;
    public Item_t_Illustratedhandbook_activity[] Array;


    /// <summary>
    /// Keyed by f_ID, with later duplicates winning. Building it also sets Index on every row.
    /// </summary>
    public Dictionary<uint, Item_t_Illustratedhandbook_activity> IllActivityDict
    {
        get
        {
            if (illActivityDict == null)
            {
                illActivityDict = new Dictionary<uint, Item_t_Illustratedhandbook_activity>();
                for (int i = 0; i < Array.Length; i++)
                {
                    uint illHandBookID = Array[i].f_ID;
                    Array[i].Index = i;

                    illActivityDict[illHandBookID] = Array[i];
                }
            }
            return illActivityDict;
        }
    }

    public List<Item_t_Illustratedhandbook_activity> IllActivityList
    {
        get
        {
            if (illActivityList == null)
            {
                illActivityList = new List<Item_t_Illustratedhandbook_activity>();
                for (int i = 0; i < Array.Length; i++)
                {
                    Array[i].Index = i;
                    // The property returns the field assigned above, so this adds to the list
                    // under construction without building it again.
                    IllActivityList.Add(Array[i]);
                }
            }
            return illActivityList;
        }
    }
        
    /// <summary>
    /// Returns null for an unknown activity ID.
    /// </summary>
    public Item_t_Illustratedhandbook_activity GetConfig(uint activityID)
    {
        if (IllActivityDict.ContainsKey(activityID))
        {
            return IllActivityDict[activityID];
        }
        return null;
    }

    public static Config_t_Illustratedhandbook_activity Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        NormalAssetItem item = new NormalAssetItem("data/t_Illustratedhandbook_activity.u");
        item.Load(() =>
        {
            // Singleton stays null until this callback runs, or if the asset is not this type.
            Singleton = item.AssetObj as Config_t_Illustratedhandbook_activity;
            item.Release();
        });
    }
}
