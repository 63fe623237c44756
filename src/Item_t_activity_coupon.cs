/*
 * Serializable row describing a coupon item: its deduction, threshold and time limit settings.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_coupon
{
    public uint f_ItemID;
    public uint f_DeductionID;
    public uint f_DeductionNum;
    public uint f_ThresholdNum;
    public uint f_IsLimitTime;
    public uint f_UseTime;
}
