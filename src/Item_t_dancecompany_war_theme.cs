/*
 * Describes one serialized war theme row with attribute and buff strings and a localized theme
 * name.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_dancecompany_war_theme
{
	public ushort f_ThemeId;
	public string f_themeName_old;
	public string f_Attribute;
	public string f_AttributeBuff;
	public string f_themeName { get { return Localization.Get(f_themeName_old); } }
}
