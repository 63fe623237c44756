/*
 * Plain serializable schedule row; each start and each end is kept as a day, a string time and a
 * second count.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_teambattle_time
{
	public uint f_Index;
	public uint f_Stage;
	public uint f_StartDay;
	public string f_StartTime;
	public uint f_StartTime_Second;
	public uint f_EndDay;
	public string f_EndTime;
	public uint f_EndTime_Second;
}
