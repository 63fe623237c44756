/*
 * Serializable aquarium constants row looked up by f_Index in Config_t_aquarium_constant. Every
 * other field is an unsigned capacity, timing, hunger or limit value.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_aquarium_constant
{
    public uint f_Index;
    public uint f_Default_Capacity;
    public uint f_Capacity_Limit;
    public uint f_Trigger_Delete_Time;
    public uint f_Delete_State_Duration;
    public uint f_Change_Time_Of_Hunger;
    public uint f_Change_In_Hunger;
    public uint f_Output_Num_Limit;
    public uint f_Times_For_All_Families;
}
