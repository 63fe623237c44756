/*
 * Defines a smaller recharge shopping row, with ID, activity, recharge ID, a localized title,
 * rewards for each gender and a purchase count. Init loads the table asset holding these rows into
 * Singleton.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_recharge_shopping1
{
    public uint f_ID;
    public uint f_ActivityID;
    public uint f_RechargeID;
    public string f_Title_old;
    /// <summary>
    /// Each read calls Localization.Get on f_Title_old again.
    /// </summary>
    public string f_Title {
        get
        {
            return Localization.Get( f_Title_old );
        }
    }
    public string f_RewardM;
    public string f_RewardF;
    public uint f_PurchaseTimes;
}
public class Config_t_activity_recharge_shopping1: ScriptableObject
{
    public Item_t_activity_recharge_shopping1[] Array;

    public static Config_t_activity_recharge_shopping1 Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_recharge_shopping1.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activity_recharge_shopping1;
            asset.Release();
			
        });
    }
}
