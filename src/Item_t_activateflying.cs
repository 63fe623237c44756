/*
 * Serializable row for an activatable flying item. Its display name is resolved through
 * Localization.Get from f_Name_old on each read.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activateflying
{
    public uint f_ItemID;
    public string f_Name_old;
    public string f_Name {
        get
        {
            return Localization.Get( f_Name_old );
        }
    }
    public ushort f_Type;
    public uint f_Consume;
    public uint f_ConsumeNumber;
}
