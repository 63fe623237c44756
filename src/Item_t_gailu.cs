/*
 * Describes one serialized row with an activity ID; f_Wupin and f_gailv are resolved through
 * Localization.Get from their _old keys.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_gailu
{
	public uint f_activity;
	public string f_Wupin_old;
	public string f_gailv_old;
	public string f_Wupin { get { return Localization.Get(f_Wupin_old); } }
	public string f_gailv { get { return Localization.Get(f_gailv_old); } }
}
