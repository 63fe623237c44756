/// <summary>
/// Values of EItemType_Material as UI_FishingCatchWnd uses them.
/// </summary>
public enum EItemType_Material
{
    Collections = 0,
}
