/*
 * Serializable row of the world NPC table. Each localized property passes the key in its _old
 * field through Localization.Get on every read.
 */
using System;
using UnityEngine;

[Serializable]
public class Item_t_world_npc
{
    public uint f_NpcID;

    public string f_NpcName_old;
    public string f_NpcName
    {
        get { return Localization.Get(f_NpcName_old); }
    }

    public uint f_NpcSex;
    public string f_Resources;
    /// <summary>
    /// f_NpcFunction is kept as raw text and is not parsed here.
    /// </summary>
    public string f_NpcFunction;
    public uint f_SceneID;

    public string f_NpcDialogue_old;
    public string f_NpcDialogue
    {
        get { return Localization.Get(f_NpcDialogue_old); }
    }

    public string f_Npclist_Desc_old;
    public string f_Npclist_Desc
    {
        get { return Localization.Get(f_Npclist_Desc_old); }
    }

    public string f_Npclist_Icon;
    public uint f_Npc_HaveTopWords;
    public string f_ActionResources;
}
