/*
 * Holds path constants for animation assets, plus a loader that resolves an AnimationClip from a
 * root folder, a subfolder and a name. Dance animations load from the audio-and-video package, and
 * all others from the texture package. The loaded clip is kept until Dispose clears it.
 */
using UnityEngine;
using UYooAsset;
using YooAsset;

namespace Common
{
    public class AnimAssetHelp
    {
        /// <summary>
        /// Subfolder constants end in a slash because FullPath joins the parts with no separator,
        /// giving Animation/Dance/ followed by the clip name.
        /// </summary>
        public static string AssetAbsPath = "Animation/";
        public static string SubFolder_Dance = "Dance/";
        public static string SubFolder_BabyDance = "BabyDance/";
        public static string SubFolder_Male = "Male/";
        public static string SubFolder_Female = "Female/";
        public static string SubFolder_Baby = "Baby/";
        public static string SubFolder_ClildBoy = "Child/Boy/";
        public static string SubFolder_ClildGirl = "Child/Girl/";
        public static string SubFolder_ClildPhoto = "Child/Photo/";
    }

    public class AnimAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public AnimationClip AnimClip;

        protected override PackageType packageType => isDanceAnim ? PackageType.AudioAndVideo : PackageType.Texture;

        private bool isDanceAnim = false;
        public override string FullPath
        {
            get { return string.Format("{0}{1}{2}", AnimAssetHelp.AssetAbsPath, SubFolder, Name); }
        }

        public AnimAssetItem(string subFolder, string name, bool isDanceAnim = false)
        {
            SubFolder = subFolder;
            Name = name;
            this.isDanceAnim = isDanceAnim;
        }

        /// <summary>
        /// A null callback leaves the existing completion handler in place.
        /// </summary>
        public void ChangeCallback(System.Action callback)
        {
            if (callback != null)
            {
                m_finHandle = callback;
            }
        }

        protected override void OnLoadedComplete(AssetHandle req)
        {
            // Set to null if the loaded asset is not an AnimationClip.
            AnimClip = req.AssetObject as AnimationClip;
        }

        protected override void Dispose()
        {
            AnimClip = null;
        }
    }
}
