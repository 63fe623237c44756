/// <summary>
/// Values of eVIPBeautyAction as OpeningShowController uses them.
/// </summary>
public enum eVIPBeautyAction
{
    Video = 0,
}
