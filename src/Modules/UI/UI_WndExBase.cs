/*
 * Base for windows that have an optional background texture and optional close, confirm and cancel
 * buttons. On awake it hooks whichever buttons are assigned and then calls InitWndOnAwakeEx. On
 * show it loads the background from strSubFolder and strTexBgName and then calls OnShowWndEx.
 * Subclasses extend it through these hooks and the virtual click handlers.
 */
using Modules;
using UYooAsset;
using UnityEngine;

namespace Modules.UI
{
    public class UI_WndExBase : UIWndBase
    {
        [SerializeField]
        protected UITextureEx texBg;
        [SerializeField]
        private string strSubFolder = "CommonTex/";

        [SerializeField]
        private string strTexBgName = "panel_bg_new";
        [SerializeField]
        protected UnityEngine.GameObject btnClose;
        [SerializeField]
        protected UnityEngine.GameObject btnConfirm;
        [SerializeField]
        protected UnityEngine.GameObject         btnCancel;

        [SerializeField]
        private bool needLocalize = false;

        #region HotFix Interface

        #region Unity Function

        protected override void SetWndFlag()
        {
        }

        #endregion //Beautify Unity Function

        #region Event

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            if (btnClose != null)
            {
                UIEventListener.Get(btnClose).onClick = OnClickClose;
            }

            if (btnConfirm != null)
            {
                UIEventListener.Get(btnConfirm).onClick = OnClickConfirm;
            }
            
            if (btnCancel != null)
            {
                UIEventListener.Get(btnCancel).onClick = OnClickCancel;
            }

            InitWndOnAwakeEx();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // If no background texture is assigned, loading is skipped and the window still shows.
            if (texBg != null)
            {
                texBg.SetMainTexture(strSubFolder, strTexBgName, true, needLocalize, false);
            }

            OnShowWndEx(wndData);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        protected virtual void InitWndOnAwakeEx()
        {

        }

        protected virtual void OnShowWndEx(UIWndData wndData)
        {

        }

        /// <summary>
        /// Closing also unloads all assets of the built-in-assets package and then calls
        /// Resources.UnloadUnusedAssets. A subclass that overrides this without calling base skips
        /// that step.
        /// </summary>
        protected virtual void OnClickClose(UnityEngine.GameObject go)
        {
            Close();
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.eBUILD_IN_ASSETS);
            Resources.UnloadUnusedAssets();
        }
        
        protected virtual void OnClickConfirm(UnityEngine.GameObject go)
        {

        }

        protected virtual void OnClickCancel(UnityEngine.GameObject go)
        {
            // By default, cancel behaves exactly like close, including the asset unloading.
            OnClickClose(go);
        }

        #endregion //Beautify Event

        #endregion //HotFix Interface

    }
}
