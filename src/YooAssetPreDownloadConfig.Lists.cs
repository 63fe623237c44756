/// <summary>
/// The locations each package downloads before login (YooAssetPreDownLoad reads them; its
/// Dispose clears them). This client downloads none ahead.
/// </summary>
public partial class YooAssetPreDownloadConfig
{
    public static string[] LoginDownloadMain = new string[0];
    public static string[] LoginDownloadArt = new string[0];
    public static string[] LoginDownloadMusic = new string[0];
    public static string[] LoginDownloadMainArt = new string[0];
}
