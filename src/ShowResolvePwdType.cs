/// <summary>
/// What the bag resolve-password window is opened for.
/// </summary>
public enum ShowResolvePwdType
{
    Set = 0,
    Change = 1,
    Remove = 2,
    Resolve = 3,
    QuickResolve = 4,
}
