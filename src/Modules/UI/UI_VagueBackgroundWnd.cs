/*
 * Base for windows that open with a scale tween over a blurred capture of the screen. On show, the
 * tween plays forward and the background gets a fresh capture. On hide, that capture texture is
 * destroyed. Closing plays the tween in reverse with OnFinishCloseAnim as its finish callback, and
 * that callback hides the window through UIManager.
 */
using UnityEngine;

namespace Modules.UI
{
    public abstract class UI_VagueBackgroundWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private TweenScale m_tweenRoot;
        [SerializeField]
        private UITexture m_vagueBG;
        [SerializeField]
        private GameObject m_btnClose;

        /// <summary>
        /// Captures the full screen from the camera that renders nguiObj's layer, between the blur
        /// effect's RenderStart and RenderEnd. The caller owns the returned texture.
        /// </summary>
        public static Texture2D GetVagueScreenShot(GameObject nguiObj)
        {
            //进入模糊效果处理
            RapidBlurEffect.RenderStart();
            Camera ngui_camera = NGUITools.FindCameraForLayer(nguiObj.layer);
            Rect captureViewportRect = new Rect(0, 0, Screen.width, Screen.height);
            //获取屏幕截图
            Texture2D bgScreenTex = Common.CommonFunc.CaptureCamera(ngui_camera, captureViewportRect);
            RapidBlurEffect.RenderEnd();

            return bgScreenTex;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            if (m_btnClose)
            {
                UIEventListener.Get(m_btnClose).onClick = OnClickClose;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_tweenRoot.PlayForward();
            // Clears the finish callback so that a forward play does not fire a close callback
            // left by an earlier CloseWindow.
            m_tweenRoot.callWhenFinished = "";

            if (m_vagueBG)
            {
                this.m_vagueBG.mainTexture = GetVagueScreenShot(base.gameObject);
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if(m_vagueBG)
            {
                // Each show creates a new capture, so destroying it here keeps repeated opens from
                // piling up textures.
                GameObject.Destroy(this.m_vagueBG.mainTexture);
                this.m_vagueBG.mainTexture = null;
            }
        }

        protected void OnClickClose(GameObject go)
        {
            CloseWindow();
        }

        protected virtual void CloseWindow()
        {
            this.m_tweenRoot.PlayReverse();
            this.m_tweenRoot.eventReceiver = gameObject;
            // The tween calls the named method on eventReceiver when the reverse play ends, and
            // only then is the window hidden.
            this.m_tweenRoot.callWhenFinished = "OnFinishCloseAnim";
        }

        void OnFinishCloseAnim()
        {
            UIManager.HideUIWnd(this.UIID);
        }
    }
}
