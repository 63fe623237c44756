/// <summary>
/// The window a head item sits in.
/// </summary>
public enum CurWndType
{
    None = 0,
}
