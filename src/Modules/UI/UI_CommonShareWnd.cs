/*
 * Builds a share window that captures the screen to a PNG and passes the file to the SDK's
 * Facebook share. CreateUI stores the capture callbacks and the list of objects to hide in static
 * fields, then opens the window with a parameter array that OnShowWnd unpacks into instance flags.
 * In normal mode, each share click hides the share button and shows the logo (and the QR code on
 * CN packages). It then grabs the frame and restores the UI. In cloth-or-pet mode, OnShowWnd takes
 * one clean screenshot through ScreenShot and shows it as a preview, and later share clicks encode
 * that stored texture. OnHideWnd releases the loaded images and destroys the stored screenshot.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

using Common;
using Common.Messenger;
using JallaRa.Network;
using ClientData;
using System.Collections.Generic;

namespace Modules.UI
{
    public sealed class UI_CommonShareWnd : UI_AutoSortDepthWnd
    {
        #region UI与数据
        /// <summary> 分享的按钮 </summary>
        [SerializeField] private GameObject btnFBShare;
        [SerializeField] private GameObject btnShare;

        /// <summary> LOGO图标 </summary>
        [SerializeField] private UITexture txShareLogo;
        /// <summary> 二维码Icon </summary>
        [SerializeField] private UITexture txShareQRCode;

        [SerializeField] private UISprite shareBtnBg;
        [SerializeField] private Transform shareLabel;

        [SerializeField] private GameObject clothOrSpiritShareRoot;
        [SerializeField] private UITexture m_Texture;

        [SerializeField] private GameObject btn_Back;
        [SerializeField] private GameObject m_Sprite_Gray;

        private MainImageAssetItem logoImage;
        private MainImageAssetItem qrCodeImage;
        #endregion

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btn_Back).onClick = OnClickBack;
            SafeArea.AddComponent(base.transform.Find("Panel_60/Btn_Back"), ESafeArea.Left, null, true, ESafeAreaOffset.ThirdFourth);
        }

        #region 对外静态接口
        /// <summary>
        /// These are static so CreateUI can set them before the window instance shows. CaptureImage
        /// invokes them around each share, and HideUI clears them.
        /// </summary>
        private static System.Action screenCaptureBefor;
        private static System.Action screenCaptureAfter;
        /// <summary>
        /// The last three values travel in this order as an object array. OnShowWnd casts param[0],
        /// param[1] and param[2] back to bool, bool and Action&lt;bool&gt;, so the order must match
        /// on both sides.
        /// </summary>
        public static void CreateUI(UIFlag preUI, System.Action _screenCaptureBefor = null, System.Action _screenCaptureAfter = null,bool isShareClothOrPet = false, List<GameObject> _gameObjectsNeedHide = null, bool needSavePhoto = false, Action<bool> HideAct = null)
        {
            screenCaptureBefor = _screenCaptureBefor;
            screenCaptureAfter = _screenCaptureAfter;
            gameObjectsNeedHide = _gameObjectsNeedHide;
            // The callbacks and hide list are stored before the identifier checks, so they are set
            // even when the window does not open. Only a build whose identifier equals the string
            // in the second check reaches ShowUISync.
            if (Application.identifier == "com.uniugame.xinwu.telrovel")
            {
                return;
            }
            if (Application.identifier != "com.au.dance.ru")
            {
                return;
            }
            object[] param = new object[] { isShareClothOrPet, needSavePhoto , HideAct};
            UIManager.ShowUISync(UIFlag.ui_facebook, UIFlag.ui_common_share, preUI, false, param);
        }

        public static void HideUI()
        {
            if (UIManager.IsUIShowing(UIFlag.ui_common_share))
            {
                UIManager.HideUIWnd(UIFlag.ui_common_share);
            }
            // Only the capture callbacks are cleared here. The static hide list keeps its value
            // until the next CreateUI call.
            screenCaptureBefor = null;
            screenCaptureAfter = null;
        }
        #endregion

        #region 初始化逻辑
        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_common_share; }
        }

        public override void InitWndOnStart()
        {
            clothOrSpiritShareRoot.GetComponent<UITextureEx>().SetMainTexture("UI_BG/", "bg_share");
            UIEventListener.Get(btnFBShare).onClick = OnClickShare;
            UIEventListener.Get(btnShare).onClick = OnClickShare;
            // The QR code stays hidden except while CaptureImage enables it for one capture.
            txShareQRCode.gameObject.SetActive(false);
            logoImage = new MainImageAssetItem("Share/", "logo");
            qrCodeImage = new MainImageAssetItem("Share/", "qrcode");
            // Both images load asynchronously, and the callbacks assign the textures whenever
            // loading finishes. OnHideWnd destroys both items and clears the textures.
            logoImage.Load(() =>
            {
                txShareLogo.mainTexture = logoImage.TexObject;
                txShareLogo.MakePixelPerfect();
            });
            qrCodeImage.Load(() =>
            {
                txShareQRCode.mainTexture = qrCodeImage.TexObject;
            });
        }

        private bool isShareClothOrPet;
        private bool needSavePhoto;
        private Action<bool> hideAct;
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // ExData must be the three-element array built by CreateUI, or the casts below throw.
            object[] param = (object[])wndData.ExData;
            isShareClothOrPet = (bool)param[0];
            needSavePhoto = (bool)param[1];
            hideAct = (Action<bool>)param[2];

            // The back button and gray mask are hidden in normal mode. In cloth-or-pet mode,
            // ScreenShot turns them on after its capture.
            if (!isShareClothOrPet)
            {
                btn_Back.SetActive(false);
                m_Sprite_Gray.SetActive(false);
            }

            // The default layout is applied on every show and then overridden per previous window,
            // so positions never carry over from an earlier caller.
            txShareQRCode.cachedTransform.localPosition = new Vector3(-30, 30, 0);
            txShareLogo.cachedTransform.localPosition = new Vector3(140, -75, 0);
            btnFBShare.transform.localPosition = new Vector3(0, -267, 0);
            btnShare.transform.localPosition = new Vector3(0, -267, 0);
            // Integer division places the logo at half the screen width. For example, a 1920-wide
            // screen gives x = 960.
            if (PreUIID == UIFlag.ui_item_reward)
            {
                //分享物品 Logo顶置
                txShareLogo.cachedTransform.localPosition = new Vector3(Screen.width / 2, -75, 0);
            }
            else if (PreUIID == UIFlag.ui_settlement || PreUIID == UIFlag.ui_starlight_theatre_settlement || PreUIID == UIFlag.ui_casual_battle_settlement)
            {
                //分享表演 Logo右侧+二维码左侧
                txShareLogo.cachedTransform.localPosition = new Vector3(252, -46, 0);
                txShareQRCode.cachedTransform.localPosition = new Vector3(-716, 174, 0);
                btnFBShare.transform.localPosition = new Vector3(-54, -311, 0);
                btnShare.transform.localPosition = new Vector3(-54, -311, 0);
            }
            else if (PreUIID == UIFlag.ui_wedding)
            {
                txShareLogo.cachedTransform.localPosition = new Vector3(190, -75, 0);

                btnFBShare.transform.localPosition = new Vector3(530, -300, 0);
                btnShare.transform.localPosition = new Vector3(530, -300, 0);
            }

            // Cloth-or-pet mode moves the Facebook button again, overriding any position chosen
            // above, and then starts the one-time screenshot.
            if (isShareClothOrPet)
            {
                gameObject.SetActive(true);

                btnFBShare.transform.localPosition = new Vector3(538, -306, 0);

                StartCoroutine(ScreenShot());
            }
        }

        /// <summary>
        /// Takes one clean capture for cloth-or-pet mode. It asks the caller to hide overlays
        /// through hideAct(false) and the IsOpenMarqueeUI message, and hides this window's controls
        /// and the extra objects so only the logo remains. After the capture it restores everything
        /// and signals hideAct(true).
        /// </summary>
        IEnumerator ScreenShot()
        {
            if (hideAct != null)
                hideAct(false);

            Messenger<bool>.Broadcast("IsOpenMarqueeUI", false);
            clothOrSpiritShareRoot.SetActive(false);
            btnFBShare.SetActive(false);
            m_Sprite_Gray.SetActive(false);
            btn_Back.SetActive(false);
            // For the capture, the logo sits 200 units left of the screen width. For example, a
            // 1920-wide screen gives x = 1720.
            txShareLogo.cachedGameObject.transform.localPosition = new Vector3(Screen.width - 200f, -65, 0);
            if (gameObjectsNeedHide != null)
            {
                for (int i = 0; i < gameObjectsNeedHide.Count; i++)
                {
                    gameObjectsNeedHide[i].gameObject.SetActive(false);
                }
            }
            UI_TouchEff.Ins.HideTouchEff();
            txShareLogo.gameObject.SetActive(true);
            // The one-frame wait lets the hidden objects drop out of rendering. WaitForEndOfFrame
            // is needed because ReadPixels reads the current render target, which is complete only
            // after the frame has rendered.
            yield return null;
            yield return new WaitForEndOfFrame();
            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();
            // The texture is kept for CaptureImage to encode later and doubles as the preview.
            // OnHideWnd destroys it.
            mainScreenShot = screenTexture;
            m_Texture.mainTexture = screenTexture;
            m_Texture.fixedAspect = true;
            clothOrSpiritShareRoot.SetActive(true);
            btnFBShare.SetActive(true);
            m_Sprite_Gray.SetActive(true);
            btn_Back.SetActive(true);
            if (gameObjectsNeedHide != null)
            {
                for (int i = 0; i < gameObjectsNeedHide.Count; i++)
                {
                    gameObjectsNeedHide[i].gameObject.SetActive(true);
                }
            }
            txShareLogo.gameObject.SetActive(false);
            if (needSavePhoto)
            {
                string sdPicPath = "";
                // The save folder is the part of persistentDataPath before "Android" with
                // /DCIM/Camera/ appended. The file name includes the current tick count, so
                // repeated saves do not overwrite each other.
                sdPicPath = Application.persistentDataPath.Substring(0, Application.persistentDataPath.IndexOf("Android")) + "/DCIM/Camera/";
                System.IO.File.WriteAllBytes(string.Format("{0}/ScreenShotImage{1}.png", sdPicPath, System.DateTime.Now.Ticks), screenTexture.EncodeToPNG());
            }
            if(hideAct !=null)
                hideAct(true);
            Messenger<bool>.Broadcast("IsOpenMarqueeUI", true);
        }

        /// <summary>
        /// The preview texture reference is cleared before the screenshot is destroyed, so the
        /// widget never points at a destroyed texture.
        /// </summary>
        public override void OnHideWnd()
        {
            if (logoImage != null)
            {
                txShareLogo.mainTexture = null;
                logoImage.Destroy();
                logoImage = null;
            }
            if (qrCodeImage != null)
            {
                txShareQRCode.mainTexture = null;
                qrCodeImage.Destroy();
                qrCodeImage = null;
            }
            if (m_Texture.mainTexture != null)
            {
                m_Texture.mainTexture = null;
            }
            if (mainScreenShot != null)
            {
                Destroy(mainScreenShot);
                mainScreenShot = null;
            }

            hideAct = null;
            base.OnHideWnd();
        }
        #endregion

        #region 分享和保存图片
        void OnClickShare(GameObject go)
        {
            StartCoroutine(CaptureImage());
        }

        void OnClickBack(GameObject go)
        {
            HideUI();
        }

        private Texture2D mainScreenShot;

        private static List<GameObject> gameObjectsNeedHide;


        private IEnumerator CaptureImage()
        {
            if (screenCaptureBefor != null)
                screenCaptureBefor();
            // showBtn is the button hidden during capture: the Facebook button, unless the generic
            // button is active, in which case that one is hidden and restored.
            GameObject showBtn = btnFBShare;
            string imageUrl = Application.persistentDataPath + "/CutImage.png";
            if (!isShareClothOrPet)
            {
                if (btnShare.activeSelf)
                {
                    showBtn = btnShare;
                }
                showBtn.SetActive(false);
                // The QR code appears in the capture only for package enum values whose name
                // contains CN.
                if (GameConfig.PackageEnum.ToString().Contains("CN"))
                {
                    txShareQRCode.cachedGameObject.SetActive(true);
                }

                txShareLogo.cachedGameObject.SetActive(true);
                UI_TouchEff.Ins.HideTouchEff();
                yield return null;
                yield return new WaitForEndOfFrame();
                Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
                screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
                screenTexture.Apply();
                // The PNG goes to a fixed path, so each share overwrites the previous file before
                // the SDK reads it.
                File.WriteAllBytes(imageUrl, screenTexture.EncodeToPNG());
                yield return null;

                txShareLogo.cachedGameObject.SetActive(false);
                txShareQRCode.cachedGameObject.SetActive(false);
                showBtn.SetActive(true);
                // HandleResult is the SDK completion callback and shows the localized success tip.
                DraritoSDKManager.Singleton.share(GameConfig.ShareType.FACEBOOK, imageUrl, HandleResult);
            }
            else
            {
                if (btnShare.activeSelf)
                {
                    showBtn = btnShare;
                }
                showBtn.SetActive(false);
                UI_TouchEff.Ins.HideTouchEff();
                // This reuses the clean screenshot from ScreenShot instead of capturing again, so
                // this window's own controls never appear in the shared image.
                var bytes = mainScreenShot;
                File.WriteAllBytes(imageUrl, bytes.EncodeToPNG());
                yield return null;
                showBtn.SetActive(true);
                DraritoSDKManager.Singleton.share(GameConfig.ShareType.FACEBOOK, imageUrl, HandleResult);
            }
            // screenCaptureAfter runs as soon as the share call is made, not when the SDK reports
            // a result.
            if (screenCaptureAfter != null)
                screenCaptureAfter();
        }

        private void HandleResult()
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("分享成功"));
        }


        #endregion
    }
}
