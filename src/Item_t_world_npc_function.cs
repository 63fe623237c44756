/*
 * Serializable NPC function row whose f_Name localizes f_Name_old on each read.
 */
using System;
using UnityEngine;

[Serializable]
public class Item_t_world_npc_function
{
    public uint f_Index;

    public string f_Name_old;
    public string f_Name
    {
        get { return Localization.Get(f_Name_old); }
    }

    public string f_Icon;
}
