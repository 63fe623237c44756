/// <summary>
/// Values of ePostDef as UI_AddDGPostWnd, UI_AssignTitleWnd use them.
/// </summary>
public enum ePostDef
{
    ePost_Leader = 0,
    ePost_ViceLeader = 1,
    ePost_Consultant = 2,
}
