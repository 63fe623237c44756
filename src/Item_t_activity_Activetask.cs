/*
 * Serializable row giving an active task's start and end time strings, its type, its activity and
 * its reset time.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_activity_Activetask
{
    public uint f_TaskId;
    public string f_StartTime;
    public string f_EndTime;
    public uint f_Type;
    public uint f_ActivityId;
    public uint f_Resetime;
}
