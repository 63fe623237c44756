/*
 * Describes one serialized catwalk tag row with an icon name and localized tag text.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_catwalk_tag
{
	public uint f_Order_ID;
	public string f_TagText_old;
	public string f_IconName;
	public string f_TagText { get { return Localization.Get(f_TagText_old); } }
}
