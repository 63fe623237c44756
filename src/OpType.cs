/// <summary>
/// Values of OpType as ui_IllPrevious uses them.
/// </summary>
public enum OpType
{
    Maslter = 0,
    EvilMaster = 1,
}
