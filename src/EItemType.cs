/// <summary>
/// Values of EItemType as UI_FishingCatchWnd uses them.
/// </summary>
public enum EItemType
{
    Material = 0,
}
