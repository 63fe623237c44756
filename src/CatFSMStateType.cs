/// <summary>
/// Seven values, Idle through DouXiaoMao, numbered 0 to 6 in order.
/// </summary>
public enum CatFSMStateType
{
    Idle,
    Walk,
    Eat,
    Sleep,
    SitDown,
    RollGround,
    DouXiaoMao
}
