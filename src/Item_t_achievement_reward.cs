/*
 * Serializable row that pairs an achievement point total with male and female reward strings.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_achievement_reward
{
    public uint f_Points;
    public string f_MaleReward;
    public string f_FemaleReward;
}
