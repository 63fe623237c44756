using UnityEngine;

/// <summary>
/// The start-up progress screen of the game's fixed (AOT) part, shown while hot-update code and
/// resources load. IsLoadDll tells whether that part is showing it; the game shows or hides its
/// progress bar (ShowProgressRoot), sets its message, tip and bar value (Reset) and takes it
/// down when done (Hide). Without an AOT loader scene a blank screen object is made on first use.
/// </summary>
public static class LoadDllUI
{
    /// <summary>Set by the AOT loader while it shows the screen.</summary>
    public static bool IsLoadDll = false;

    public static string Message { get; private set; }
    public static string Tip { get; private set; }
    public static float BarValue { get; private set; }

    private static GameObject root;
    private static GameObject progressRoot;

    private static void EnsureRoot()
    {
        if (root != null)
        {
            return;
        }
        root = new GameObject("LoadDllUI");
        Object.DontDestroyOnLoad(root);
        progressRoot = new GameObject("ProgressRoot");
        progressRoot.transform.parent = root.transform;
        progressRoot.SetActive(false);
    }

    public static void ShowProgressRoot(bool show)
    {
        EnsureRoot();
        root.SetActive(true);
        progressRoot.SetActive(show);
    }

    public static void Reset(string msg, string tip, float barValue)
    {
        EnsureRoot();
        Message = msg;
        Tip = tip;
        BarValue = Mathf.Clamp01(barValue);
    }

    public static void Hide()
    {
        IsLoadDll = false;
        if (root != null)
        {
            root.SetActive(false);
        }
    }
}
