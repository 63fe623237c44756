/*
 * Describes one serialized daily check row per day count, with male and female rewards, a VIP
 * limit, a magnification, a picture and a localized day string.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_check
{
	public uint f_Days;
	public string f_RewardMale;
	public string f_RewardFemale;
	public uint f_VIPLimit;
	public uint f_Magnification;
	public string f_Picture;
	public string f_DayStr_old;
	public string f_DayStr { get { return Localization.Get(f_DayStr_old); } }
}
