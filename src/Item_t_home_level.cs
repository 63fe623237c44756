/*
 * Serializable row mapping a home level to its unlock data.
 */
using System;

[Serializable]
public class Item_t_home_level
{
    //庄园ID 
    public uint f_HomeLevel;
    //需要经验 
    public string f_LevelUp1;
    //解锁房间 
    public uint f_UnlockRoomPre;
    //解锁进度 
    public string f_UnlockItemPre;
}
