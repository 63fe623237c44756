/*
 * Serializable room row: ID, resource, unlock level and a name localized on each read.
 */
using System;

[Serializable]
public class Item_t_home_room
{
    //房间ID 
    public uint f_RoomID;
    //房间名称
    public string f_DefaultRoomName_old;
    public string f_DefaultRoomName { get { return Localization.Get(f_DefaultRoomName_old); } }
    //资源 
    public string f_Resource;
    //解锁庄园等级 
    public uint f_HomeLevelOfUnlock;
}
