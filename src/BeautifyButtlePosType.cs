/// <summary>
/// Five values numbered 1 to 5, so no name has the value 0.
/// </summary>
public enum BeautifyButtlePosType
{
    LeftTop = 1,
    Left = 2,
    Box = 3,
    Effect = 4,
    NewBox = 5
}
