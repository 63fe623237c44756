/*
 * Serializable emotion animation row keyed by f_id in Config_t_anim_emotion, holding an animation
 * name, byte settings, a frame id string and a group.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_anim_emotion
{
    public uint f_id;
    public string f_anim_name;
    public byte f_sex;
    public byte f_emotion_id;
    public byte f_blink;
    public byte f_stay;
    public byte f_stay_value;
    public string f_frame_id;
    public ushort f_group;
}
