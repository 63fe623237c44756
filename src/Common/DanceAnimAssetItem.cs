/*
 * Loads the DanceAnimData asset for a dance animation name from the timelines package.
 */
using UYooAsset;
using UnityEngine;
using Dance.DanceAnim;
namespace Common
{
    public class DanceAnimAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public string DanceAnimName;
        public DanceAnimData AssetData;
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
        /// The asset name is the animation name plus "_asset" under a fixed "DanceAnim/" subfolder,
        /// so "waltz" resolves to "AssetData/DanceAnim/waltz_asset".
        /// </summary>
        public DanceAnimAssetItem(string _danceAnimName)
        {
            SubFolder = "DanceAnim/";
            DanceAnimName = _danceAnimName;
            Name = DanceAnimName + "_asset";
        }

		protected override void OnLoadedComplete(YooAsset.AssetHandle req)
		{
            // Null when the loaded object is not DanceAnimData.
            AssetData = req.AssetObject as DanceAnimData;
        }

        protected override void Dispose()
        {
            AssetData = null;
        }
    }
}
