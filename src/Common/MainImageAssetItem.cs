/*
 * Loads a texture from one of three places chosen when Load runs. A per-language folder is used
 * when localization is requested and the language isn't Chinese. Otherwise the local package's
 * image folder is used when the asset exists there, and failing that the config package's
 * MainImage folder. Load probes the main package before handing off to the base loader, so
 * FullPath and packageType only give their final answer after Load has run.
 */
using UnityEngine;
using UYooAsset;
using JallaRa.Network.Utility;

namespace Common
{
    public class MainImageAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public Texture2D TexObject;
        /// <summary>
        /// Starts true and is only switched to false by Load; once cleared it stays false for this
        /// item.
        /// </summary>
        private bool m_isMiniGame = true; 
        private bool m_needLocalize;
        private bool m_ispng;


        public override string FullPath
        {
            get
            {
                // The localized branch bypasses the mini-game choice for the path, but packageType
                // still follows m_isMiniGame.
                if (m_needLocalize&& LanguageSetting.CurrentLanguage != LanguageSetting.SystemLanguage.Chinese)
                {
                    return $"Localize/Texture/{LanguageSetting.CurrentLanguage}/{SubFolder}/{Name}";
                }else
                {
                    return m_isMiniGame ? $"MainImage/{this.SubFolder}/{this.Name}" : $"{ImageAssetHelp.AssetAbsPath}{SubFolder}/{this.Name}";
                }
            }
        }
        protected override PackageType packageType
        {
            get { return m_isMiniGame? PackageType.ConfigAsset: PackageType.LocalAsset; }
        }

        public MainImageAssetItem(string subFolder,string name,bool ispng=true,bool needLocalize=false)
        {
            // Trailing slashes are trimmed because every path format inserts its own '/' after
            // SubFolder, so "ui/" and "bg" give "MainImage/ui/bg".
            this.SubFolder = subFolder.TrimEnd('/');
            this.Name = name;
            m_needLocalize = needLocalize;
            m_ispng= ispng;
        }

        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            TexObject = req.AssetObject as Texture2D;
        }

        protected override void Dispose()
        {
            TexObject = null;
        }

        /// <summary>
        /// Path used only for the existence probe in Load; its non-localized branch uses a literal
        /// "Image/" root, while FullPath's local branch uses ImageAssetHelp.AssetAbsPath.
        /// </summary>
        private string CheckFullPath
        {
            get
            {
                if (m_needLocalize && LanguageSetting.CurrentLanguage != LanguageSetting.SystemLanguage.Chinese)
                {
                    return $"Localize/Texture/{LanguageSetting.CurrentLanguage}/{SubFolder}/{Name}";
                }
                else
                {
                    return  $"Image/{SubFolder}/{this.Name}";
                }
            }
        }

        public override void Load(System.Action callback)
        {
            // The probe path is lowercased before lookup; a found entry with an empty error
            // switches this item to the local package and image path.
            var fileInfo = CSingleton<YooAssetMgr>.Singleton.mainPackage.GetAssetInfo(CheckFullPath.ToLower());
            if (fileInfo != null && string.IsNullOrEmpty(fileInfo.Error))
            {
                m_isMiniGame = false;
            }
            // Runs after the flag is settled, so the base loader reads the chosen path and
            // package.
            base.Load(callback);
        }
    }
}
