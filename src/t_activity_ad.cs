/*
 * Defines the activity ad row, which has a localized name and description, and the table asset
 * that Init loads into Singleton.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_ad
{
    public uint f_ID;
    public uint f_Type;
    public uint f_Pos;
    public string f_Pic;
    public string f_Name_old;
    /// <summary>
    /// Localized on every read from f_Name_old. f_ADDescribe below works the same way.
    /// </summary>
    public string f_Name {
        get
        {
            return Localization.Get( f_Name_old );
        }
    }
    public uint f_Time;
    public uint f_RewardType;
    public string f_RewardMale;
    public string f_RewardFemale;
    public uint f_RewardValue;
    public string f_ADDescribe_old;
    public string f_ADDescribe {
        get
        {
            return Localization.Get( f_ADDescribe_old );
        }
    }
}
public class Config_t_activity_ad: ScriptableObject
{
    public Item_t_activity_ad[] Array;

    public static Config_t_activity_ad Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_ad.u");

        // Singleton stays null until this callback runs, and it becomes null if the asset is not
        // this type.
        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activity_ad;
        });
    }
}
