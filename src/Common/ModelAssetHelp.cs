/*
 * Defines the model root and its subfolder names, plus the general prefab loader that joins them
 * with an asset name in the main package. Other items reuse these fields. The cloth, socks,
 * material and stage items prepend AssetAbsPath, while the cloth scene and mini-game items use
 * their subfolder on its own.
 */
using System;
using UnityEngine;
using UYooAsset;

namespace Common
{
    /// <summary>
    /// Most subfolders are relative to AssetAbsPath and end with a slash so they can be
    /// concatenated directly.
    /// </summary>
    public class ModelAssetHelp
    {
        public static string AssetAbsPath = "Model/";

        public static string SubFolder_Char = "Character/";
        public static string SubFolder_Baby = "Baby/";
        public static string SubFolder_Stage = "Stage/";
        public static string SubFolder_Cloth = "Cloth/";
        public static string SubFolder_Item = "Item/";
        public static string SubFolder_Equip = "Equip/";
        public static string SubFolder_Material = "Material/";
        public static string SubFolder_Wishing = "Stage/XuYuanChi/";
        public static string SubFolder_Rank = "Stage/Rank/";
        public static string SubFolder_StageSpirit = "Stage/Spirit/";
        public static string SubFolder_ModelSpirit = "Spirit/";
        public static string SubFolder_Courtyard = "Stage/Courtyard/";
        public static string SubFolder_Courtyard_Plant = "Stage/Courtyard/Crop/";
        public static string SubFolder_ModelOther = "other/";
        public static string SubFolder_BabyCloth = "BabyCloth/";
        public static string SubFolder_Furniture= "Furniture/";
        /// <summary>
        /// The only entry that already includes the "Model/" root; passed to ModelAssetItem it
        /// would give "Model/Model/clothscene/...".
        /// </summary>
        public static string SubFolder_ClothScene= "Model/clothscene/";
        public static string SubFolder_SpiritJumpScene = "Stage/Jinglingcheng/jinglingcheng_chuansong/";
        public static string SubFolder_SpiritBattle = "Stage/Battle/";
        /// <summary>
        /// Has no "Model/" prefix and is used on its own by MiniGameModelAssetItem.
        /// </summary>
        public static string SubFolder_MiniGame = "Stage/minigame/"; 
    }

    /// <summary>
    /// General model prefab loader: subfolder "Character/" and name "girl" give
    /// "Model/Character/girl".
    /// </summary>
    public class ModelAssetItem : LoadingBundle
    {
        public string SubFolder;
        public string Name;
        public UnityEngine.Object Prefab;
        public override string FullPath
        {
            get
            {
                return string.Format("{0}{1}{2}", ModelAssetHelp.AssetAbsPath, SubFolder, Name);
            }
        }
        public ModelAssetItem(string subFolder,string name)
        {
            this.SubFolder = subFolder;
            this.Name = name;
        }

        protected override PackageType packageType
        {
            get { return PackageType.MainAsset; }
        }

		protected override void OnLoadedComplete(YooAsset.AssetHandle req)
		{
            // Prefab is typed Object but only receives a GameObject cast; any other asset type
            // leaves it null.
            Prefab = req.AssetObject as GameObject;
        }

        protected override void Dispose()
        {
            Prefab = null;
        }
    }
}
