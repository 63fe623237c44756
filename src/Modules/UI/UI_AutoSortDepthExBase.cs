/*
 * Base window that binds optional close, confirm and cancel buttons on awake, sets a background
 * texture on each show, then hands off to subclass hooks. InitWndOnAwake runs the base setup,
 * binds the click handlers, then calls InitWndOnAwakeEx. OnShowWnd runs the base show, sets the
 * texture, then calls OnShowWndEx. Confirm and cancel both fall through to OnClickClose by
 * default, so overriding that one method changes all three buttons.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_AutoSortDepthExBase : UI_AutoSortDepthWnd
    {
        /// <summary>
        /// 界面ID
        /// </summary>
        protected override UIFlag UIFlag
        {
            // Reports none, since this class has no window id of its own.
            get { return UIFlag.none; }
        }

        [SerializeField] protected UITextureEx texBg;
        /// <summary>
        /// Folder and name are passed together to SetMainTexture on every show, so changing them
        /// before OnShowWnd loads a different background.
        /// </summary>
        [SerializeField] protected string strSubFolder = "CommonTex/";
        [SerializeField] protected string strTexBgName = "panel_bg_new";
        [SerializeField] protected GameObject btnClose;
        [SerializeField] protected GameObject btnConfirm;
        [SerializeField] protected GameObject btnCancel;
        [SerializeField] protected bool needLocalize;

        /// <summary>
        /// 预处理逻辑
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            if (btnClose != null)
            {
                // Each handler is assigned with =, which replaces any earlier onClick on that
                // object rather than adding to it.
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

        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="wndData"></param>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (texBg != null)
            {
                texBg.SetMainTexture(strSubFolder, strTexBgName, true, needLocalize, false);
            }
            // The subclass hook runs after the base show and the background request.
            OnShowWndEx(wndData);
        }

        /// <summary>
        /// 隐藏界面前处理
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// 预处理逻辑
        /// </summary>
        protected virtual void InitWndOnAwakeEx()
        {
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="wndData"></param>
        protected virtual void OnShowWndEx(UIWndData wndData)
        {
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="go"></param>
        protected virtual void OnClickClose(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// 确认界面
        /// </summary>
        /// <param name="go"></param>
        protected virtual void OnClickConfirm(GameObject go)
        {
            // Calls the virtual OnClickClose, so an override of closing also applies to confirm.
            OnClickClose(go);
        }

        /// <summary>
        /// 取消界面
        /// </summary>
        /// <param name="go"></param>
        protected virtual void OnClickCancel(GameObject go)
        {
            OnClickClose(go);
        }
    }
}
