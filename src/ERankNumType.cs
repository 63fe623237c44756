/// <summary>
/// Whether a rank row shows one player or a pair (values 1 and 2 are the player count).
/// </summary>
public enum ERankNumType
{
    None = 0,
    Single = 1,
    Double = 2,
}
