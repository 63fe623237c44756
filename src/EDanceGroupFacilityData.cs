/// <summary>
/// Values of EDanceGroupFacilityData as GameMsg_S2C_DanceGroup_SyncFacility uses them.
/// </summary>
public enum EDanceGroupFacilityData
{
    eDFD_BuildCount = 0,
    eDFD_BuildSign = 1,
    eDFD_GrowCount = 2,
    eDFD_CleanCount = 3,
    eDFD_SoapCount = 4,
    eDFD_SoapClean = 5,
    eDFD_BuildStageCount = 6,
}
