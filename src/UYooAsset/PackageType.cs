using System;

namespace UYooAsset
{
    /// <summary>
    /// The four YooAsset packages as flags (YooAssetMgr.Package maps each single flag to its
    /// package; UnloadAllAssets unloads every package whose flag is set). The asset kinds that
    /// loads name are aliases of the package they live in; the names that windows pass only to
    /// UnloadAllAssets when they close stand for all packages.
    /// </summary>
    [Flags]
    public enum PackageType
    {
        MAIN = 1,
        ART = 2,
        MUSIC = 4,
        MAINART = 8,
        ALL = MAIN | ART | MUSIC | MAINART,

        // Asset kinds, by the package that holds them.
        None = MAIN,
        LocalAsset = MAIN,
        ConfigAsset = MAIN,
        File = MAIN,
        Aot = MAIN,
        HotFix = MAIN,
        MainAsset = MAINART,
        Texture = ART,
        TimelinesAsset = ART,
        AudioAndVideo = MUSIC,
        GameMusic = MUSIC,

        // Unload requests of closing windows and scenes: every package.
        All = ALL,
        DefaultPackage = ALL,
        DYNAMICASSET = ALL,
        AOT = ALL,
        Other = ALL,
        HotUpdate = ALL,
        eBUILD_IN_ASSETS = ALL,
        Loadaot = ALL,
        hotfix = ALL,
        Hotfix = ALL,
        HotFixDll = ALL,
        Activity = ALL,
        ETC2 = ALL,
        EPackageType_main = ALL,
        View = ALL,
        GeneralPackage = ALL,
        Billboard = ALL,
        AotPackage = ALL,
        AotGameBundle = ALL,
        EBag = ALL,
        Bytes = ALL,
        Json = ALL,
        Society = ALL,
        UI = ALL,
        LOGIN = ALL,
        Raw = ALL,
        RawFileRead = ALL,
        Dance = ALL,
        Gmae = ALL,
        Scene = ALL,
    }
}
