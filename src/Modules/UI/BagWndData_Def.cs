/*
 * Holds fixed display tables for the bag screen and turns time and currency values into display
 * text or sprite names. The string arrays are indexed directly by the callers' values, so their
 * order matters. The time helpers build labels from localized unit strings that the Localization
 * table supplies. The remaining-time helper measures against the player's saved server time and
 * also reports expiry through its ref flag. The currency helpers map a currency type to an entry
 * of SpriteName_CurrencyIcon.
 */
using System;
using ClientData;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Modules.UI {
	/// <summary>
	/// 背包界面的常量定义。
	/// （1）UI：物品的背景、底纹。
	/// （2）数量效果的颜色定义。
	/// （3）商铺：金钱图标。
	/// </summary>
public class BagWndData_Def {

	public static string[] SpriteName_ItemBG = { "ItemBG_0", "ItemBG_1", "ItemBG_2", "ItemBG_3", "ItemBG_4" };
	public static string[] SpriteName_ItemTxBG = { "new/TxBG_1", "new/TxBG_2", "new/TxBG_3", "new/TxBG_4" };

	public static string[] SpriteName_ModifyBG = {
		"s_tips_new",
		"s_tips_hot",
		"s_tips_discount",
	};

	public static Color[] Color_ItemCountEff = {
		new Color( 20 / 255f, 136 / 255f, 211 / 255f),
		new Color( 188 / 255f, 121 / 255f, 30 / 255f),
		new Color( 20 / 255f, 136 / 255f, 211 / 255f),
		new Color( 94 / 255f, 100 / 255f, 104 / 255f),
		new Color( 255f / 255f, 0 / 255f, 175 / 255f)
	};

	//------------------------------------------------
	// 商铺：金钱图标
	public static string[] SpriteName_CurrencyIcon = {
		"none",
		"new/gem",			// 宝石
		"new/pt",			// 芥子
		"new/gold"			// 金币
	};

	/// <summary>
	/// A non-positive matureTimestamp means the item never expires, and overdue is set true only
	/// once the time has run out. Otherwise the seconds left are shown in the largest whole unit
	/// plus the next one. For example, 90061 seconds gives 1 day and 1 hour, and 3700 seconds gives
	/// 1 hour and 1 minute.
	/// </summary>
	public static string GetStringOfLeftTime(Int32 matureTimestamp, ref bool overdue) {
		overdue = false;
		String leftTime = "";
		if (matureTimestamp > 0)
		{
			var second = matureTimestamp - CSingleton<ClientPlayer>.Singleton.SavedServerTime;
			if (second <= 0)
			{
				overdue = true;
				leftTime = Localization.Get("ItemBag_HaveExpired");
			}
			else
			{
				TimeSpan sp = new TimeSpan(0, 0, second);
				if (sp.Days >= 1)
				{
					if (sp.Hours >= 0)
						leftTime = Math.Floor(sp.TotalDays) + Localization.Get("ItemBag_Day") + sp.Hours + Localization.Get("ItemBag_Hour");
					else
						leftTime = Math.Floor(sp.TotalDays) + Localization.Get("ItemBag_Day");
				}
				else if (sp.TotalHours >= 1)
				{
					if (sp.Minutes >= 0)
						leftTime = Math.Floor(sp.TotalHours) + Localization.Get("ItemBag_Hour") + sp.Minutes + Localization.Get("ItemBag_Minute");
					else
						leftTime = Math.Floor(sp.TotalHours) + Localization.Get("ItemBag_Hour");
				}
				else if (sp.TotalMinutes >= 1)
				{
					leftTime = Math.Floor(sp.TotalMinutes) + Localization.Get("ItemBag_Minute");
				}
				else
				{
					// Anything under one minute but not yet expired is still shown as one minute,
					// so the label never reads zero.
					leftTime = "1" + Localization.Get("ItemBag_Minute");
				}
			}
		}
		else
		{
			leftTime = Localization.Get("ItemBag_Forever");
		}
		return leftTime;
	}

	/// <summary>
	/// validTime is a count of seconds, and zero or less counts as permanent. A day or more shows
	/// only whole days, and one hour or more shows only whole hours, so 7300 seconds reads as 2
	/// hours.
	/// </summary>
	public static string GetStrValidTime(int validTime)
	{
		string sValidTime = "";
		if (validTime <= 0)
			sValidTime = Localization.Get("ItemBag_Forever");
		else
		{
			TimeSpan sp = new TimeSpan(0, 0, validTime);
			if (sp.Days >= 1)
				sValidTime = Math.Floor(sp.TotalDays) + Localization.Get("ItemBag_Day");
			else if (sp.TotalHours >= 1)
				sValidTime = Math.Floor(sp.TotalHours) + Localization.Get("ItemBag_Hour");
			else
				sValidTime = "1" + Localization.Get("ItemBag_Minute");
		}
		return sValidTime;
	}

	public static string GetUICurrencySpriteName(UInt16 currencyType)
	{
		// Any out-of-range type falls back to index 1, so a value of 7 returns "new/gem" and the
		// lookup cannot go past the end of the array.
		if (currencyType >= SpriteName_CurrencyIcon.Length)
			currencyType = 1;

		return SpriteName_CurrencyIcon[currencyType];
	}

	/// <summary>
	/// Unlike the UInt16 overload, this one does no range check, so the enum values must stay
	/// within the array's four entries.
	/// </summary>
	public static string GetUICurrencySpriteName(MallCurrencyType type) {
		return SpriteName_CurrencyIcon[(byte)type];
	}
}
}
