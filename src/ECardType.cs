/// <summary>
/// Values of ECardType as UI_VipCardCell uses them.
/// </summary>
public enum ECardType
{
    Subscribe = 0,
    MonthAndYear = 1,
    Year = 2,
}
