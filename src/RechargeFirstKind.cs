/// <summary>
/// The kind of a first-top-up row (Item_t_RechargeFirst.f_type): 1 the first top-up, 2 the new
/// player's gift.
/// </summary>
public enum RechargeFirstKind : byte
{
    first = 1,
    newGift = 2,
}
