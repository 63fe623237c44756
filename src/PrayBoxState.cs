/// <summary>
/// State of a prayer reward chest.
/// </summary>
public enum PrayBoxState
{
    UnReceivable = 0,
    Receivable = 1,
    Received = 2,
}
