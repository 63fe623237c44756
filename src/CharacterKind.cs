/// <summary>
/// Values of CharacterKind as UI_ItemInfoPreviewWnd uses them.
/// </summary>
public enum CharacterKind
{
    BabyBoy = 0,
    BabyGirl = 1,
}
