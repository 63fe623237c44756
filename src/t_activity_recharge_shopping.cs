/*
 * Defines the recharge shopping row and its table asset. Four text fields (title, content, start
 * times and names) are stored as _old strings and passed to Localization.Get on every read. Dates,
 * pictures, rewards and prices stay raw strings. Init loads the asset, and the load callback sets
 * Singleton.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_recharge_shopping
{
    public uint f_Day;
    public uint f_ID;
    public uint f_ActivityID;
    public uint f_RechargeID;
    public string f_Title_old;
    public string f_Title {
        get
        {
            return Localization.Get( f_Title_old );
        }
    }
    public string f_Content_old;
    public string f_Content {
        get
        {
            return Localization.Get( f_Content_old );
        }
    }
    public string f_BeginDate;
    public string f_EndDate;
    public string f_StartTimes_old;
    /// <summary>
    /// Start times go through localization like the other text fields, so the result is whatever
    /// Localization.Get returns for f_StartTimes_old.
    /// </summary>
    public string f_StartTimes {
        get
        {
            return Localization.Get( f_StartTimes_old );
        }
    }
    public string f_Names_old;
    public string f_Names {
        get
        {
            return Localization.Get( f_Names_old );
        }
    }
    public string f_Pics;
    public string f_RewardM;
    public string f_RewardF;
    public uint f_PurchaseTimes;
    /// <summary>
    /// The display and original prices are strings, not numbers, so no arithmetic is done on them
    /// here.
    /// </summary>
    public string f_PriceDisplay;
    public string f_PriceOriginal;
}
public class Config_t_activity_recharge_shopping: ScriptableObject
{
    public Item_t_activity_recharge_shopping[] Array;

    public static Config_t_activity_recharge_shopping Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_recharge_shopping.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activity_recharge_shopping;
            asset.Release();
        });
    }
}
