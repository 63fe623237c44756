/*
 * Describes one serialized cumulative check row by month and days, with male and female rewards.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_cumulative_check_days
{
	public uint f_Cumulative_signed;
	public uint f_Month;
	public uint f_Days;
	public string f_RewardMale;
	public string f_RewardFemale;
}
