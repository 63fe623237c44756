/*
 * Holds the root and subfolder names for effect prefabs, along with the loader item that resolves
 * one effect in the main package. A caller picks a subfolder string and a name. FullPath joins
 * them under "Effect/", and OnLoadedComplete keeps the result as a GameObject.
 */
using System;
using UnityEngine;
using UYooAsset;

namespace Common
{
    /// <summary>
    /// Each subfolder ends with a slash because FullPath concatenates it directly between the root
    /// and the name; these are static fields rather than constants, so they can be reassigned at
    /// runtime.
    /// </summary>
    public class EffectAssetHelp
    {
        public static string AssetAbsPath = "Effect/";

        public static string Subfolder_Cloth = "Cloth/";
        public static string Subfolder_UI = "UI/";
        public static string Subfolder_Taiko = "UI/taigu/";
        public static string Subfolder_UI_Dance = "UI/Dance/";
        public static string Subfolder_UI_StarSign = "UI/StarSign/";
        public static string Subfolder_UI_Spirit= "UI/Spirit/";
        public static string Subfolder_Scene = "Scene/";
        public static string Subfolder_Scene_Spirit = "Scene/Spirit/";
        public static string Subfolder_Scene_God = "Scene/shouhusheng/";
        public static string Subfolder_Scene_Dance = "Scene/Dance/";
        public static string Subfolder_Scene_StarSign = "scene/starsignmodel/";
        public static string Subfolder_UI_Liwu = "UI/Liwu/";
        public static string Subfolder_UI_WaitRoom = "UI/WaitRoom/";
        public static string Subfolder_UI_StarlightTheatre = "ui/starlighttheatre/";
        public static string Subfolder_UI_Society = "UI/Society/";
        public static string Subfolder_UI_Ring = "ui/jiezhi/";
        public static string Subfolder_UI_SevenDays = "ui/7day/";
        public static string Subfolder_UI_BlindBox = "ui/beautifulcard/";
        public static string Subfolder_UI_Info = "ui/mingpianbaijin/";
        public static string Subfolder_UI_GuideHelp = "ui/help/";
        public static string Subfolder_UI_Kaiqi = "ui/kaiqi/";
        public static string Subfolder_UI_Pingjia = "UI/pingjia/";
        public static string Subfolder_Scene_JingLingCheng = "Scene/jinglingcheng/";
        public static string Subfolder_UI_ChatWindow = "ui/chatwindow/";
        public static string Subfolder_UI_DreamIsLand = "ui/menghuandao/";
    }

    /// <summary>
    /// Effect prefab loader: subfolder "UI/" and name "fx" give "Effect/UI/fx".
    /// </summary>
    public class EffectAssetItem : LoadingBundle
    {
        public string SubFolder;
		public string Name;
        public UnityEngine.Object Prefab;

        public override string FullPath
        {
            get 
            {
                return string.Format("{0}{1}{2}", EffectAssetHelp.AssetAbsPath, SubFolder, Name);
            }
        }

        public EffectAssetItem(string subfolder,string name)
        {
            this.SubFolder = subfolder;
            this.Name = name;
        }


        protected override PackageType packageType
        {
            get { return PackageType.MainAsset; }
        }

		protected override void OnLoadedComplete(YooAsset.AssetHandle req)
		{
            // Prefab is typed Object but only receives a GameObject cast, so any other asset type
            // leaves it null.
            Prefab = req.AssetObject as GameObject;
        }

        protected override void Dispose()
        {
            Prefab = null;
        }
    }
}
