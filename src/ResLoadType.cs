/// <summary>
/// Where the client loads its resources from (resLoadType of the package info).
/// </summary>
public enum ResLoadType
{
    Editor = 0,
    Bundle = 1,
    LocalArtAssetBundle = 2,
    Minimum = 3,
}
