/// <summary>
/// Values of GodPrayType as UI_PrayWnd uses them.
/// </summary>
public enum GodPrayType
{
    Pt = 0,
    Gold = 1,
    Ad = 2,
}
