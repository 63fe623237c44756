/*
 * One row of the recharge table as serialized in the asset. f_ShowPrice turns the key stored in
 * f_ShowPrice_old into localized text through Localization.Get on every read, without caching.
 */
using System;
using UnityEngine;

[Serializable]
public class Item_t_Recharge
{
	public uint f_ID;
	public uint f_GsType;
	public uint f_PsType;
	public uint f_RechargeLv;
	public string f_CurrencyType;
	public uint f_RechargeMoney;
	public string f_ShowPrice_old;
	public uint f_RechargeDiamonds;
	public uint f_FirstRechargeExtraDiamonds;
	public uint f_dianka;
	public uint f_DailyRechargeExtraDiamonds;
    public uint f_IOSRechargeDailyRestriction;
    public uint realamount;

    public string f_ShowPrice
    {
        get { return Localization.Get(f_ShowPrice_old); }
    }

}
