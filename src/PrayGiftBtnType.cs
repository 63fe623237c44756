/// <summary>
/// Tabs of the dream-island pray window (the window selects tab 1, PrayCloth, by number).
/// </summary>
public enum PrayGiftBtnType
{
    None = 0,
    PrayCloth = 1,
    PrayItem = 2,
}
