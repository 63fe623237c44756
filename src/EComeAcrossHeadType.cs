/// <summary>
/// Whose head a come-across (chance meeting) entry shows.
/// </summary>
public enum EComeAcrossHeadType
{
    Self = 0,
    Other = 1,
}
