/*
 * Describes one serialized dance company position row with type, level, icon, a jurisdiction
 * string and a position name localized on read.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dance_company_jurisdiction
{
	public uint f_PositionType;
	public string f_PositionName_old;
	public uint f_PositionLevel;
	public uint f_PositionIcon;
	public string f_PositionJurisdiction;
	public string f_PositionName { get { return Localization.Get(f_PositionName_old); } }
}
