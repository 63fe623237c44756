/// <summary>
/// The filters of the master (mentor) search list.
/// </summary>
public enum EMasterFilter
{
    Sort = 0,
    Sex = 1,
    Area = 2,
}
