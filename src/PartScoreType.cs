/// <summary>
/// Grade of one part score in the fashion battle.
/// </summary>
public enum PartScoreType
{
    Cool = 0,
    Great = 1,
    Prefect = 2,
}
