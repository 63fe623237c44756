/*
 * Serializable row pairing a field ID with its unlock level.
 */
using System;

[Serializable]
public class Item_t_home_field
{
    //田地ID
    public uint f_FieldID;
    //解锁等级 
    public uint f_HomeLevelOfUnlock;
}
