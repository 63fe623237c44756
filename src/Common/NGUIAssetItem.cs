/*
 * Loads a UI prefab from the local package by package and UI name, then instantiates it as a child
 * of either a cached scene root or a given transform. The three constructors differ only in how
 * they produce the two names: strings are stripped of directory and extension, and enum values use
 * their names. Both instantiation helpers read the stored prefab, so they must come after loading.
 */
using Modules.UI;
using System;
using System.IO;
using UnityEngine;
using UYooAsset;

namespace Common
{
    public class NGUIAssetItem : LoadingBundle
    {
        private static GameObject s_nguiRoot;

        /// <summary>
        /// Finds the camera object by path on first use and again whenever the cached reference is
        /// gone, since Unity's bool test treats a destroyed object as false.
        /// </summary>
        public static GameObject NGUIRoot
        {
            get
            {
                if (!s_nguiRoot)
                {
                    s_nguiRoot = GameObject.Find("UI Root/Camera");
                }
                return s_nguiRoot;
            }
        }

        private string m_packageName;
        private string m_uiName;

        public override string FullPath
        {
            // Names "pkg/a.prefab" and "b.prefab" become "ui/a/b", because the string constructors
            // keep only the file name without its extension.
            get { return string.Format("{0}/{1}/{2}", "ui", m_packageName, m_uiName); }
        }

        private UnityEngine.Object m_prefab;
        public UnityEngine.Object Prefab { get { return m_prefab; } }
        /// <summary>
        /// Returns false for every UI item, overriding the base loader's mode.
        /// </summary>
        protected override bool AsyncMode
        {
            get
            {
                return false;
            }
        }
        public NGUIAssetItem(string packageName, string uiName)
        {
            m_packageName = Path.GetFileNameWithoutExtension(packageName);
            m_uiName = Path.GetFileNameWithoutExtension(uiName);
        }

        protected override PackageType packageType
        {
            get { return PackageType.LocalAsset; }
        }

        public NGUIAssetItem(UIFlag package, UIFlag ui)
        {
            m_packageName = package.ToString();
            m_uiName = ui.ToString();
        }

        public NGUIAssetItem(UIFlag package, string ui)
        {
            m_packageName = package.ToString();
            m_uiName = Path.GetFileNameWithoutExtension(ui);
        }

        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            m_prefab = req.AssetObject;
        }

        protected override void Dispose()
        {
            m_prefab = null;
        }

        /// <summary>
        /// m_prefab.name is read after instantiation, so calling this before loading completes
        /// fails.
        /// </summary>
        public GameObject AddToUIRoot()
        {
            var inst = NGUITools.AddChild(NGUIRoot, (GameObject)m_prefab);
            // Renaming to the prefab name keeps the instance name free of the clone suffix that
            // instantiation adds.
            inst.name = m_prefab.name;
            return inst;
        }

        public GameObject Instantiate(Transform parent)
        {
            var inst = NGUITools.AddChild(parent.gameObject, (GameObject)m_prefab);
            inst.name = m_prefab.name;
            return inst;
        }
    }
}
