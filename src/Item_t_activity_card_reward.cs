/*
 * Serializable row for an activity card, holding reward strings, a picture, a switch, an order
 * value and channel data. Its four text properties each pass the matching _old string to
 * Localization.Get on every read.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_card_reward
{
    public uint f_RechargeID;
    public ushort f_CardID;
    public ushort f_GoToID;
    public byte f_TypeID;
    public string f_DailyRewardM;
    public string f_DailyRewardF;
    public string f_UiTips_old;
    public string f_UiTips {
        get
        {
            return Localization.Get( f_UiTips_old );
        }
    }
    public string f_Pic;
    public string f_ToAndroidSubscribers_old;
    public string f_ToAndroidSubscribers {
        get
        {
            return Localization.Get( f_ToAndroidSubscribers_old );
        }
    }
    public string f_ToIOSSubscribers_old;
    public string f_ToIOSSubscribers {
        get
        {
            return Localization.Get( f_ToIOSSubscribers_old );
        }
    }
    public uint f_Time;
    /// <summary>
    /// f_Switch and f_Order are stored as loaded, and nothing in this class interprets them.
    /// </summary>
    public byte f_Switch;
    public string f_CardName_old;
    public string f_CardName {
        get
        {
            return Localization.Get( f_CardName_old );
        }
    }
    public uint f_Order;
    public string f_Channels;
}
