/// <summary>
/// Values of EDreamIslandStatus as UI_DreamIsLand_Invite uses them.
/// </summary>
public enum EDreamIslandStatus
{
    EDreamIslandStatus_GameBite = 0,
    EDreamIslandStatus_Idle = 1,
}
