/*
 * Describes one serialized dance company war row with a theme, phase time strings and a reward ID.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dancecompany_war
{
	public ushort f_WarID;
	public ushort f_ThemeId;
	public string f_StartTime;
	public string f_PreTime;
	public string f_GameTime;
	public string f_RewardTime;
	public string f_EndTime;
	public uint f_Reward;
}
