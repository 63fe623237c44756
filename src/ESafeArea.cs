/// <summary>
/// Three values; None is 0 and therefore the default of an unset field.
/// </summary>
public enum ESafeArea
{
    None,
    Left,
    Right
}
