/// <summary>
/// What the star-light window shows alone (config f_AloneDisplay): nothing, or the common or VIP player or baby.
/// </summary>
public enum ShowType
{
    None = 0,
    CommPlayer = 1,
    VipPlayer = 2,
    CommBaby = 3,
    VipBaby = 4,
}
