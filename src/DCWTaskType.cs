/// <summary>
/// Task lists of the dance-company war window.
/// </summary>
public enum DCWTaskType
{
    perform = 0,
    support = 1,
}
