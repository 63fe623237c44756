/*
 * Describes one serialized catwalk NPC row: index, fashion string, indexes ID and sex.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_catwalk_npc
{
	public uint f_Index;
	public string f_Fashion;
	public uint f_IndexesId;
	public uint f_Sex;
}
