/*
 * Defines the red packet row and the table asset that Init loads into Singleton. The row holds a
 * recharge ID, a localized packet name, a diamond total, a packet count and a minimum diamond
 * value.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_redpacket
{
    public uint f_ID;
    public uint f_RechargeID;
    public string f_PacketName_old;
    public string f_PacketName {
        get
        {
            return Localization.Get( f_PacketName_old );
        }
    }
    /// <summary>
    /// These three counts are plain stored values, and nothing here checks them against each other.
    /// </summary>
    public uint f_PacketDiamond;
    public uint f_PacketCount;
    public uint f_MinDiamond;
}
public class Config_t_activity_redpacket: ScriptableObject
{
    public Item_t_activity_redpacket[] Array;

    public static Config_t_activity_redpacket Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_activity_redpacket.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_activity_redpacket;
            asset.Release();
			
        });
    }
}
