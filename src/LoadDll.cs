using UnityEngine;

/// <summary>
/// The fixed (AOT) part's loader of the files it ships itself: the stripped AOT assemblies whose
/// metadata HybridCLR takes in at start ("mscorlib.dll", ...) travel with the app as text assets
/// under Resources/aotdll, named by their file names.
/// </summary>
public static class LoadDll
{
    public static T LoadAsset<T>(string name) where T : Object
    {
        return Resources.Load<T>("aotdll/" + name);
    }
}
