/*
 * Serializable chat row for an NPC; both chat texts are stored as keys and localized each time
 * their properties are read.
 */
using System;

[Serializable]
public class Item_t_home_npc
{
    //闲聊ID 
    public uint f_ID;
    //NPC编号 
    public uint f_NpcID;
    //闲聊类型 
    public string f_ChatType;
    //闲聊内容
    public string f_Chat_old;
    public string f_Chat { get { return Localization.Get(f_Chat_old); } }
    //场景聊天内容
    public string f_ChatScene_old;
    public string f_ChatScene { get { return Localization.Get(f_ChatScene_old); } }
}
