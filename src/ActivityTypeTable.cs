/// <summary>
/// Kinds of activities (Item_t_activity.f_Type) that the gift cells tell apart: the recharge
/// shopping activity (the yellow art) and the special gift activity (the purple art).
/// </summary>
public static class ActivityTypeTable
{
    public enum Lst : uint
    {
        RechargeGift = 1,
        SpecialGift = 2,
    }
}
