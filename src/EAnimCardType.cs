/// <summary>
/// Values of EAnimCardType as UI_BabyActionCardItem, UI_BabyActionCardWnd use them.
/// </summary>
public enum EAnimCardType
{
    ACT_BABY_ONLY = 0,
    ACT_CHILD_ONLY = 1,
    ACT_ACTION = 2,
}
