/*
 * Defines the idol road constant row and the table asset that Init loads into Singleton. The row
 * holds drop and recovery limit strings, a localized activity name, an icon and energy values.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_idolroad_constant
{
    public uint f_Index;
    public string f_Activity_Drop_Limit;
    public string f_Recovery_Reward_Limit;
    public string f_Activity_Name_old;
    public string f_Activity_Name {
        get
        {
            return Localization.Get( f_Activity_Name_old );
        }
    }
    public string f_Activity_Icon;
    public uint f_Energy_Default_Num;
    public uint f_Energy_Per_Cost;
}
public class Config_t_activity_idolroad_constant: ScriptableObject
{
    public Item_t_activity_idolroad_constant[] Array;

    public static Config_t_activity_idolroad_constant Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_idolroad_constant.u");

        // Release is called only after Singleton has taken the cast object.
        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activity_idolroad_constant;
            asset.Release();
			
        });
    }
}
