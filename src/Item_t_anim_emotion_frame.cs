/*
 * Serializable frame row keyed by f_id, with begin and end frames plus begin and end byte values.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_anim_emotion_frame
{
    public uint f_id;
    public float f_begin_frame;
    public float f_end_frame;
    public byte f_begin_value;
    public byte f_end_value;
}
