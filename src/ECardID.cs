/// <summary>
/// Values of ECardID as UI_VipCardCell uses them.
/// </summary>
public enum ECardID
{
    Permanent = 0,
}
