/// <summary>
/// Values of eStickerType as UI_Cell_Sticker uses them.
/// </summary>
public enum eStickerType
{
    Normal = 0,
    Gif = 1,
    NormalGif = 2,
}
