using UnityEngine;

/// <summary>
/// The package's settings: its name, web addresses and the package info text (ftpPackageInfo:
/// the JSON with the server list, store URLs, allowed versions and server status that Main
/// reads).
/// </summary>
[System.Serializable]
public class PackageInfo
{
    public string pakageName;
    /// <summary>
    /// The download server; the package info file is at TxtFtpServer + assetPath.
    /// </summary>
    public string TxtFtpServer;
    public string assetPath;
    public string photoServer;
    public string facebookPage;
    public string facebookShareImage;
    public string ftpPackageInfo;
}

/// <summary>
/// Reads the package settings once from the text assets "package_config" (the PackageInfo
/// fields) and "package_ftp_info" (the package info JSON), and holds the store URL and version
/// verdict that Main sets from that JSON.
/// </summary>
public class PackageConfig
{
    private static PackageConfig s_Singleton;

    public static PackageConfig Singleton
    {
        get
        {
            if (s_Singleton == null)
                s_Singleton = new PackageConfig();
            return s_Singleton;
        }
    }

    private PackageInfo m_Info;
    private bool m_Loaded;

    /// <summary>
    /// The store page of the client; set by SetUrlVersion.
    /// </summary>
    public string AndroidUrl { get; private set; }

    public string IosUrl { get; private set; }

    /// <summary>
    /// Whether this client's version may play; set by SetUrlVersion.
    /// </summary>
    public bool IsSameVersion { get; private set; }

    /// <summary>
    /// The settings, or null when the package has none.
    /// </summary>
    public PackageInfo GetPackageInfo()
    {
        if (!m_Loaded)
        {
            m_Loaded = true;
            TextAsset config = Resources.Load<TextAsset>("package_config");
            if (config != null && !string.IsNullOrEmpty(config.text))
            {
                m_Info = JsonUtility.FromJson<PackageInfo>(config.text);
                TextAsset ftpInfo = Resources.Load<TextAsset>("package_ftp_info");
                if (m_Info != null && ftpInfo != null && !string.IsNullOrEmpty(ftpInfo.text))
                    m_Info.ftpPackageInfo = ftpInfo.text;
            }
        }
        return m_Info;
    }

    /// <summary>
    /// The download server's address (no trailing slash).
    /// </summary>
    public string GetFtpUrl()
    {
        PackageInfo info = GetPackageInfo();
        string url = info != null ? info.TxtFtpServer : null;
        return string.IsNullOrEmpty(url) ? string.Empty : url.TrimEnd('/');
    }

    /// <summary>
    /// Stores the store URLs and whether this client's version is one the servers accept.
    /// </summary>
    public void SetUrlVersion(bool isSameVersion, string androidUrl, string iosUrl)
    {
        IsSameVersion = isSameVersion;
        AndroidUrl = androidUrl;
        IosUrl = iosUrl;
    }
}
