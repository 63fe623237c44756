/*
 * Loads one song's dance ball data from the GameMusic package. The constructor names the asset as
 * the song plus _danceball_asset under danceballdata/, and FullPath joins it to
 * SOAssetHelp.AssetAbsPath. OnLoadedComplete keeps the asset as DanceBubbleData, or null if
 * another type arrives, until Dispose clears it.
 */
using Dance.MusicTool;
using UnityEngine;

namespace Common
{
    public class DanceBallMusicAssetItem : LoadingBundle
    {
        /// <summary>
        /// 下级目录 + / 
        /// </summary>
        public string SubFolder;
        /// <summary>
        /// ab包名称
        /// </summary>
        public string Name;

        /// <summary>
        /// 原始歌曲名字
        /// </summary>
        public string MusicName;

        public DanceBubbleData AssetData;
        /// <summary>
        /// 完整磁盘路径
        /// </summary>
        public override string FullPath => string.Format("{0}{1}{2}" ,SOAssetHelp.AssetAbsPath,SubFolder,Name);
        protected override UYooAsset.PackageType packageType => UYooAsset.PackageType.GameMusic;

        public DanceBallMusicAssetItem(string musicName)
        {
            // SubFolder keeps its trailing slash because FullPath joins the parts with no
            // separator.
            SubFolder = "danceballdata/";
            MusicName = musicName;
            Name = musicName + "_danceball_asset";
        }
        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            AssetData = req.AssetObject as DanceBubbleData;
        }

        protected override void Dispose()
        {
            AssetData = null;
        }
    }
}
