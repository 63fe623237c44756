/*
 * Loads a camera timeline from the timelines package after checking the music config for whether
 * the requested name has its own camera. If it doesn't, Load replaces the name with a random entry
 * of the default list before the base load runs, so FullPath reflects the substitution.
 * PlayableAssetHelp holds the path roots and the config check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Timeline;
using UYooAsset;

namespace Common
{
    public class PlayableAssetHelp
    {
        public static string AssetAbsPath = "timeline/";
        public static string SubFolder_camera = "timeline/";

        static StringBuilder getPathResult = new StringBuilder();

        /// <summary>
        /// Finds the first music config entry whose resource field equals assetName, with only
        /// assetName taking part in the match; returns true only when that entry's camera flag is
        /// 1, and false when no entry matches.
        /// </summary>
        public static bool HasAsset(string subfolder, string assetName)
        {
            // Copies the dictionary values into a new list on each call, so the cost grows with
            // the size of the config.
            var temp = new System.Collections.Generic.List<Item_t_music>(Config_t_music.Singleton.configDic.Values).Find(x => x.f_Resources == assetName);
            if (temp == null)
            {
                return false;
            }
            return temp.f_Camera == 1;
        }
       
    }


    public class PlayableAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public TimelineAsset playableAsset;
        public override string FullPath
        {
            get
            {
                return string.Format("{0}{1}{2}", PlayableAssetHelp.AssetAbsPath, SubFolder, Name);
            }
        }
        protected override PackageType packageType
        {
            get { return PackageType.TimelinesAsset; }
        }

        /// <summary>
        /// Fallback names; with one entry, Random.Range(0, 1) always picks index 0.
        /// </summary>
        public static string[] defaultCameras = new string[]
        {
             "default1"
        };

        public PlayableAssetItem(string subFolder, string name)
        {
            this.SubFolder = subFolder;
            this.Name = name;
        }

        public override void Load(Action callback)
        {
            // Stores the callback before the name may change, then calls the parameterless base
            // Load instead of passing the callback along.
            m_finHandle = callback;
            if (!PlayableAssetHelp.HasAsset(SubFolder, Name))
            {
                int index = UnityEngine.Random.Range(0, defaultCameras.Length);
                // Name is overwritten in place, so a second Load on the same item checks the
                // default name rather than the original one.
                this.Name = defaultCameras[index];
            }
            base.Load();
        }

        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            playableAsset = req.AssetObject as TimelineAsset;
        }

        protected override void Dispose()
        {
            playableAsset = null;
        }
    }
}
