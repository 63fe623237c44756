/*
 * Serializable row of baby system constants: pregnancy, study, travel and visit timings, costs,
 * vitality costs with ability gains for language, motion and DIY, and drop IDs.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_baby_constant
{
    public uint f_Index;
    public uint f_PregnancyTime;
    public uint f_AcceleratePregnancyCost;
    public uint f_ChangeNameCost;
    public uint f_ForgetTime;
    public uint f_GrowthValue;
    public uint f_VitalityValue;
    public uint f_StudyTime;
    public uint f_AccelerateStudyCost;
    public uint f_VitalityCost_Language;
    public uint f_AddAbility_Language;
    public uint f_VitalityCost_Motion;
    public uint f_AddAbility_Motion;
    public uint f_VitalityCost_DIY;
    public uint f_AddAbility_DIY;
    public string f_Preview_Game;
    public uint f_DropID_Baby1;
    public uint f_DropID_Baby2;
    public uint f_TalkInterval;
    public uint f_BabyRankNum;
    public uint f_VitalityCost_Travel;
    public uint f_TravelTime_Min;
    public uint f_TravelTime_Max;
    public string f_BasicReward_Travel;
    public uint f_AlbumCapacity;
    /// <summary>
    /// f_Time_Visit is a string while f_Duration_Visit is a number, and both are stored exactly as
    /// loaded.
    /// </summary>
    public string f_Time_Visit;
    public uint f_Duration_Visit;
}
