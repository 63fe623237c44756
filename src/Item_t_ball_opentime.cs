/*
 * Describes one serialized ball schedule row with a type, open time, duration and coverage date,
 * plus a title resolved through Localization.Get.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_ball_opentime
{
	public uint f_Index;
	public uint f_Type;
	public string f_BallTitle_old;
	public string f_OpenTime;
	public uint f_OpenDuration;
	public string f_CoverageDate;
	public string f_BallTitle { get { return Localization.Get(f_BallTitle_old); } }
}
