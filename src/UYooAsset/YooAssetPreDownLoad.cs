/*
 * Measures and runs the login-time bundle downloads for the four packages. StartTotalSize creates
 * one YooAsset downloader per package and sums their file counts and byte sizes for the callback.
 * With downloadAll set, each downloader targets resources tagged InvalidTag; otherwise it targets
 * the location lists in YooAssetPreDownloadConfig. StartDownload begins every downloader, Progress
 * compares the bytes received so far against that total, and Dispose clears the configured lists.
 * YooAssetMgr holds the instance and forwards its calls here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using YooAsset;
using Object = UnityEngine.Object;

namespace UYooAsset
{
    public class YooAssetPreDownLoad
    {
        public const string InvalidTag = "Invalid";
        /// <summary>
        /// These two values are passed to each downloader as its concurrency limit and retry count,
        /// so changes affect only downloaders created afterwards.
        /// </summary>
        public int DownloadingMaxNum { get; set; } = 16; // 同时多个下载
        public int FailedTryAgain { get; set; } = 3; // 失败了重试一下
        private List<ResourceDownloaderOperation> downloaders = new List<ResourceDownloaderOperation>();

        public int CurrentDownloadCount { get; private set; }

        public int TotalDownloadCount { get; private set; }

        public long CurrrentDownloadSize { get; private set; }

        public long TotalDownloadSize { get; private set; }

        private void CreateDownloadAndGetSize(PackageType packageType, string[] locations)
        {
            // The package works out which bundles the locations need that are not yet on disk, so
            // the counts can be zero when everything is cached.
            ResourceDownloaderOperation downloader =
                YooAssetMgr.Singleton.Package(packageType).CreateBundleDownloader(locations, DownloadingMaxNum, FailedTryAgain);
            TotalDownloadCount += downloader.TotalDownloadCount;
            TotalDownloadSize += downloader.TotalDownloadBytes; 
            downloaders.Add(downloader);
        }
        
        private void CreateAllDownloadAndGetSize(PackageType packageType, string[] locations)
        {
            ResourceDownloaderOperation downloader =
                YooAssetMgr.Singleton.Package(packageType).CreateResourceDownloader(InvalidTag, DownloadingMaxNum, FailedTryAgain);
            TotalDownloadCount += downloader.TotalDownloadCount;
            TotalDownloadSize += downloader.TotalDownloadBytes; 
            downloaders.Add(downloader);
        }
        /// <summary>
        /// act在统计完下载数量和大小后回调
        /// downloadAll为true时下载所有
        /// </summary>
        /// <param name="downloadAll"></param>
        /// <param name="act"></param>
        public void StartTotalSize(bool downloadAll, Action<int, long> act)
        {
            // Only the totals are reset here, while the downloaders list keeps growing across
            // calls.
            TotalDownloadCount = 0;
            TotalDownloadSize = 0;
            if (downloadAll)
            {
                CreateAllDownloadAndGetSize(PackageType.MAINART, YooAssetPreDownloadConfig.LoginDownloadMainArt);
                CreateAllDownloadAndGetSize(PackageType.MAIN, YooAssetPreDownloadConfig.LoginDownloadMain);
                CreateAllDownloadAndGetSize(PackageType.ART, YooAssetPreDownloadConfig.LoginDownloadArt);
                CreateAllDownloadAndGetSize(PackageType.MUSIC, YooAssetPreDownloadConfig.LoginDownloadMusic);
            }
            else
            {
                CreateDownloadAndGetSize(PackageType.MAINART, YooAssetPreDownloadConfig.LoginDownloadMainArt);
                CreateDownloadAndGetSize(PackageType.MAIN, YooAssetPreDownloadConfig.LoginDownloadMain);
                CreateDownloadAndGetSize(PackageType.ART, YooAssetPreDownloadConfig.LoginDownloadArt);
                CreateDownloadAndGetSize(PackageType.MUSIC, YooAssetPreDownloadConfig.LoginDownloadMusic);
            }
            
            // Called synchronously, before any download has begun.
            act?.Invoke(TotalDownloadCount, TotalDownloadSize);
            Debug.Log($"download count:{TotalDownloadCount.ToString()}");
            Debug.Log($"download size:{TotalDownloadSize}");
        }

        public void StartDownload()
        {
            
            foreach (var downloader in downloaders)
            {
                downloader.BeginDownload();
            }
        }
        
        public float Progress(out long curDownSize)
        {
            CurrrentDownloadSize = 0;
            foreach (var downloader in downloaders)
            {
                CurrrentDownloadSize += downloader.CurrentDownloadBytes;
            }


            curDownSize = CurrrentDownloadSize;
            // Gives the fraction of total bytes, e.g. 30 of 120 bytes gives 0.25. Multiplying by
            // 1f makes this float division rather than long division.
            return CurrrentDownloadSize * 1f / TotalDownloadSize;
        }

        public void Dispose()
        {
            // Clears only the static location lists, and the downloaders stay referenced by this
            // instance.
            YooAssetPreDownloadConfig.LoginDownloadMain = null;
            YooAssetPreDownloadConfig.LoginDownloadArt = null;
            YooAssetPreDownloadConfig.LoginDownloadMusic = null;
            YooAssetPreDownloadConfig.LoginDownloadMainArt = null;
        }
    }
}
