/// <summary>
/// Values of EActionCardType as UI_JapanWnd uses them.
/// </summary>
public enum EActionCardType
{
    Dance = 0,
}
