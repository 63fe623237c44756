using System;

/// <summary>
/// Pairs an animation name with an item name.
/// </summary>
[Serializable]
public class Item_t_music_anim_item
{
    //动作名称 
    public string f_AnimName;      //动作名称   
    //道具名称 
    public string f_ItemName;      //道具名称   
}
