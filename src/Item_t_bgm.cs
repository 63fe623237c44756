/*
 * Describes one serialized music row with resource, icon, BPM, time, language and a date range;
 * the name and singer are looked up through Localization on each read.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_bgm
{
	public uint f_MusicId;
	public string f_Name_old;
	public string f_Resources;
	public string f_Icon;
	public string f_Singer_old;
	public uint f_BPM;
	public string f_Time;
	public uint f_Languages;
	public ushort f_IsNew;
	public ushort f_NewTeaching;
	public string f_BeginDate;
	public string f_EndDate;
	public string f_Name { get { return Localization.Get(f_Name_old); } }
	public string f_Singer { get { return Localization.Get(f_Singer_old); } }
}
