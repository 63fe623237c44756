/*
 * Describes one serialized blind box style row tied to a series ID, with contained items, a
 * picture, a hide probability and a localized name.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_blindbox
{
	public uint f_BlindBoxStyleID;
	public string f_StyleName_old;
	public string f_ContainItemID;
	public string f_StylePictureID;
	public uint f_SeriesID;
	public uint f_HideProbability;
	public string f_StyleName { get { return Localization.Get(f_StyleName_old); } }
}
