/*
 * Serializable hunger row holding the hunger key, a look resource string and an output drop value.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_aquarium_hunger
{
    public uint f_Fish_Hunger;
    public string f_Look_Res;
    public uint f_Fish_Output_Drop;
}
