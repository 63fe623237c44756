/*
 * Serializable row pairing a role level with its required experience.
 */
using System;

[Serializable]
public class Item_t_level
{
    //等级 
    public uint f_RoleLevel;
    //升级经验 
    public uint f_RoleExp;
}
