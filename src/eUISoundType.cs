/// <summary>
/// The UI click sounds a UI_Sound component can play.
/// </summary>
public enum eUISoundType
{
    confirm = 0,
    begin = 1,
}
