/*
 * Serializable row linking an active value to male and female reward strings.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_active
{
    public uint f_VctiveValue;
    public string f_RewardMale;
    public string f_RewardFemale;
}
