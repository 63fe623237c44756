/*
 * Serializable row for one starlight activity level: its experience, the ordinary and starlight
 * rewards for each gender, and two display flags.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_starlight_level
{
    public uint f_Level;
    public uint f_StarlightExp;
    public string f_OrdinaryRewardM;
    public string f_OrdinaryRewardF;
    public string f_StarlightRewardM;
    public string f_StarlightRewardF;
    public ushort f_ImportantDisplay;
    public ushort f_AloneDisplay;
}
