/*
 * Loads and caches IK patch configs by name. A single list asset is loaded on first use and kept
 * in a static field, and its Patches array names the configs that may be requested. GetConfig
 * returns a cached config, or loads a listed name asynchronously, caches it in DicConfigs and then
 * calls back. Unlisted names call back with null at once. ReleaseAll drops the list and its cache,
 * so the next request reloads everything.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using YooAsset;
using JallaRa.Network.Utility;
using UYooAsset;

/// <summary>
/// 所有IK类型的配置列表
/// </summary>
public class IKActionPatchList : ScriptableObject
{
    /// <summary>
    /// Subfolder under SOAssetHelp.AssetAbsPath that holds the list asset and the config assets.
    /// </summary>
    private const string SubFolder = "ikactionpatch/";
    private static IKActionPatchList s_instance;

    public string[] Patches;

    /// <summary>
    /// The callback may run synchronously, when the list and config are already cached, or later
    /// after a load. Callers must handle both.
    /// </summary>
    public static void GetPatchConfig(string name, System.Action<IKActionPatchConfig> callback)
    {
        if (s_instance == null)
        {
            var assetPath = string.Format("{0}{1}list", SOAssetHelp.AssetAbsPath.ToLowerInvariant(), SubFolder);
            YooAssetLoadAot.Single.LoadAsync(assetPath, UYooAsset.PackageType.Aot, (ar) =>
            {
                s_instance = ar.AssetObject as IKActionPatchList;
                s_instance.GetConfig(name, callback);
            }, false);
        }
        else
        {
            s_instance.GetConfig(name, callback);
        }
    }

    /// <summary>
    /// Asks BundleLoader to delete a bundle once per listed patch, destroys the list asset, empties
    /// its cache and clears the static reference. The next GetPatchConfig therefore starts from a
    /// fresh load.
    /// </summary>
    public static void ReleaseAll()
    {
        if (s_instance != null)
        {
            for (int i = 0; i < s_instance.Patches.Length; ++i)
            {
                string assetPath = string.Format("{0}{1}list.u", SOAssetHelp.AssetAbsPath, SubFolder, s_instance.Patches[i]);
                BundleLoader.Singleton.DeleteAssetBundle(assetPath);
            }
            Destroy(s_instance);
            s_instance.DicConfigs.Clear();
            s_instance.DicConfigs = null;
            s_instance = null;
        }
    }

    /// <summary>
    /// Name matching against Patches is exact and case-sensitive. For a name such as "Kiss01", the
    /// asset path is AssetAbsPath + "ikactionpatch/Kiss01", lowercased in full.
    /// </summary>
    private void GetConfig(string name, System.Action<IKActionPatchConfig> onGetted)
    {
        IKActionPatchConfig config;
        if (DicConfigs.TryGetValue(name, out config))
        {
            onGetted(config);
        }
        else
        {
            bool exist = false;
            if (Patches != null && Patches.Length > 0)
            {
                exist = System.Array.FindIndex(Patches, (string c) =>
                {
                    return c == name;
                }) >= 0;
            }

            if (exist)
            {
                var assetPath = string.Format("{0}{1}{2}", SOAssetHelp.AssetAbsPath, SubFolder, name).ToLower();

                YooAssetLoadAot.Single.LoadAsync(assetPath, UYooAsset.PackageType.Aot, (ar) =>
                {
                    config = ar.AssetObject as IKActionPatchConfig;
                    // The config is cached before the callback runs, so later requests skip
                    // loading. A load that yields no config of this type stores null, and later
                    // requests get that same null.
                    DicConfigs[name] = config;
                    onGetted(config);
                }, false);
            }
            else
            {
                onGetted(null);
            }
        }
    }

    /// <summary>
    /// Cache of loaded configs keyed by requested name. It is initialised inline, so each list
    /// asset instance starts with it empty.
    /// </summary>
    public Dictionary<string, IKActionPatchConfig> DicConfigs = new Dictionary<string, IKActionPatchConfig>();
}
