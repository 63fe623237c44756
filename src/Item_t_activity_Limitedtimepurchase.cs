/*
 * Serializable row for a limited-time purchase: activity, original and discounted price, discount,
 * money type, purchase count and rewards for each gender.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_Limitedtimepurchase
{
    public uint f_Id;
    public uint f_ActivityID;
    public uint f_Originalprice;
    public uint f_discountprice;
    public uint f_Discount;
    public uint f_Moneytype;
    public uint f_Buyfrequency;
    public string f_RewardMale;
    public string f_RewardFemale;
}
