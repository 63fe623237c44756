/*
 * Serializable emotion animation row with id, click-play flag, weight and next-id string.
 */
using UnityEngine;

[System.Serializable]
public class Item_t_anim_emotion { 
	public uint f_id;
	public bool f_playOnclick;
	public uint f_weight;
	public string f_FirstNextID;
}
