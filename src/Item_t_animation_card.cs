/*
 * Serializable row for an animation card, holding an animation name, item links, player count,
 * gender fields, cost, speed and display flags.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_animation_card
{
    public uint f_id;
    public string f_animation;
    public string f_name_old;
    /// <summary>
    /// Resolved through Localization.Get from f_name_old on every read, with nothing cached.
    /// </summary>
    public string f_name {
        get
        {
            return Localization.Get( f_name_old );
        }
    }
    public byte f_type;
    public uint f_item;
    public string f_load_item;
    public string f_load_item_passive;
    public byte f_anim_type;
    public byte f_player_count;
    public byte f_ask_gender;
    public byte f_receive_gender;
    public ushort f_cost;
    public uint f_friendship;
    public float f_speed;
    public byte f_Show;
    public byte f_OtherAction;
    public byte f_room_type;
    public ushort f_preview_id;
}
