/*
 * Serializable frame row with id, loop count, next time and next-id string.
 */
using UnityEngine;

[System.Serializable]
public class Item_t_anim_emotion_frame { 
	public uint f_id;
	public uint f_loop;
	public float f_nextTime;
	public string f_NextID;
}
