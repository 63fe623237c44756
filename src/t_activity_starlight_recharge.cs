/*
 * Defines the starlight recharge row and the table asset that Init loads into Singleton. The row
 * holds a recharge ID, a localized title and content, and a reward string.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_starlight_recharge
{
    public uint f_ID;
    public uint f_RechargeID;
    public string f_Title_old;
    /// <summary>
    /// Title and content each call Localization.Get on their _old string at every read.
    /// </summary>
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
    public string f_Reward;
}
public class Config_t_activity_starlight_recharge: ScriptableObject
{
    public Item_t_activity_starlight_recharge[] Array;

    public static Config_t_activity_starlight_recharge Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_starlight_recharge.u");

        // Singleton is null until this callback runs.
        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activity_starlight_recharge;
            asset.Release();
			
        });
    }
}
