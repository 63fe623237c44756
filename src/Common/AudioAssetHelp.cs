/*
 * Holds audio path constants, plus a loader that fetches an AudioClip from the audio-and-video
 * package. The path is built as Audio/ plus the subfolder plus the name.
 */
using UnityEngine;
using UYooAsset;
using YooAsset;

namespace Common
{
    public class AudioAssetHelp
    {
        public static string AssetAbsPath = "Audio/";
        public static string SubFolder_Music = "Music/";
        public static string SubFolder_Effect = "Effect/";
        public static string SubFolder_Dub = "Dub/";
        public static string SubFolder_DreamIsLand = "DreamIsland/";
    }

    public class AudioAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public AudioClip Clip;

        /// <summary>
        /// Set to true here, while the other loaders in these files keep the base setting.
        /// </summary>
        protected override bool AskRetryOnFailed => true;


        protected override PackageType packageType => PackageType.AudioAndVideo;

        public override string FullPath
        {
            get { return string.Format("{0}{1}{2}", AudioAssetHelp.AssetAbsPath, SubFolder, Name); }
        }

        public AudioAssetItem(string subFolder, string name)
        {
            SubFolder = subFolder;
            Name = name;
        }


        protected override void OnLoadedComplete(AssetHandle req)
        {
            // Set to null if the asset is not an AudioClip; Dispose also clears it.
            Clip = req.AssetObject as AudioClip;
        }

        protected override void Dispose()
        {
            Clip = null;
        }
    }
}
