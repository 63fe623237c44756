/*
 * Plain serializable row of an id, start and end times and song settings.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_summit_duel
{
	public uint id;
	public string StartingTime;
	public string EndingTime;
	public string f_SongId;
	public string f_SongPattern;
	public string f_Star1;
}
