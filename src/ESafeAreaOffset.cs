/// <summary>
/// Four values; All is 0, so an unset field defaults to All.
/// </summary>
public enum ESafeAreaOffset
{
    All,
    Half,
    OneFourth,
    ThirdFourth
}
