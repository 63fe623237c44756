using System;
using UYooAsset;
using YooAsset;

namespace Common
{
    /// <summary>
    /// The room scenes that load on top of the open ones, by scene name (the name SceneManager
    /// finds them by once loaded).
    /// </summary>
    public static class SceneAssetHelp
    {
        public const string DanceParty = "DanceParty";
        public const string MarrySceneName = "MarryScene";
        public const string PartySceneName = "PartyScene";
        public const string BirthdayPartySceneName = "BirthdayPartyScene";
        public const string SpiritSceneName_Main = "SpiritCity_Main";
        public const string SpiritSceneName_Forest = "SpiritCity_Forest";
        public const string SpiritSceneName_Sea = "SpiritCity_Sea";

        /// <summary>
        /// Loads the scene additively from the art package; callback gets its handle once it
        /// is in.
        /// </summary>
        public static void LoadSceneSync(string sceneName, Action<SceneHandle> callback)
        {
            YooAssetLoadAot.Single.LoadSceneAsync(sceneName, PackageType.MAINART, callback);
        }
    }
}
