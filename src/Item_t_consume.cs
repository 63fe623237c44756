/*
 * Describes one serialized consume row linking a consume ID to an item and a localized tip.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_consume
{
	public uint f_ConsumeID;
	public uint f_ItemID;
	public string f_Tips_old;
	public string f_Tips { get { return Localization.Get(f_Tips_old); } }
}
