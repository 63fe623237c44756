namespace UYooAsset
{
    /// <summary>
    /// The request that a loading item keeps for its asset (see Common.LuaAssetItem.Req). No
    /// caller reads a member of it.
    /// </summary>
    public class AssetRequest
    {
    }
}
