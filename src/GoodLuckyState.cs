/// <summary>
/// Luck mark of a blind-box good.
/// </summary>
public enum GoodLuckyState
{
    None = 0,
    LittleLuck = 1,
    SuperLucky = 2,
}
