/*
 * Describes one serialized bait row with a scene list and normal and activity drop lists.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_fishing_bait
{
	public uint f_BaitID;
	public string f_SceneList;
	public string f_DropList_Normal;
	public string f_DropList_Activity;
}
