/*
 * Describes one serialized per-scene catch row with normal and extra activity catch strings.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_fishing_catch
{
	public uint f_SceneID;
	public string f_Catch_Normal;
	public string f_Extra_Catch_Activity;
}
