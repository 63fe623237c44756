/// <summary>
/// Values of EV_Resolution as UISettingControl_Scene uses them.
/// </summary>
public enum EV_Resolution
{
    EV_Low = 0,
    EV_Medium = 1,
    EV_High = 2,
}
