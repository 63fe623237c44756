/// <summary>
/// The UITexture type that prefabs of the game's fixed (AOT) part carry; at run time
/// GameHelper.ChangeTextureEx swaps it for the full UITextureEx.
/// </summary>
public class UITextureExAot : UITexture
{
}
