/*
 * Loads the MusicData asset for a music name from the timelines package, using the same naming
 * scheme as the dance animation loader.
 */
using UYooAsset;
using UnityEngine;
using Dance.MusicTool;
namespace Common
{
    public class MusicDataAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public string MusicName;
        public MusicData AssetData;
        public override string FullPath
        {
            get
            {
                return string.Format("{0}{1}{2}", SOAssetHelp.AssetAbsPath, SubFolder, Name);
            }
        }
        protected override PackageType packageType
        {
            get { return PackageType.TimelinesAsset; }
        }

        /// <summary>
        /// "song1" resolves to "AssetData/Music/song1_asset", while MusicName keeps the name
        /// without the suffix.
        /// </summary>
        public MusicDataAssetItem(string musicName)
        {
            SubFolder = "Music/";
            MusicName = musicName;
            Name = musicName + "_asset";
        }

		protected override void OnLoadedComplete(YooAsset.AssetHandle req)
		{
            AssetData = req.AssetObject as MusicData;
        }

        protected override void Dispose()
        {
            AssetData = null;
        }
    }
}
