/// <summary>
/// Values of ESpriteType as UI_Spirit_Tranier_PreviewBreak uses them.
/// </summary>
public enum ESpriteType
{
    ST_PLAYER = 0,
}
