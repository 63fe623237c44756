/// <summary>
/// Steps of the bundle download window.
/// </summary>
public enum DownloadState
{
    None = 0,
    CheckSuccess = 1,
    DownloadBundle = 2,
    DownloadFinished = 3,
}
