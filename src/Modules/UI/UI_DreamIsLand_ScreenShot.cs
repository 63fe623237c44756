/*
 * Opens a share preview over the dream island. It hides the live UI and grabs the screen into a
 * preview texture, then shows the share frame and grabs the screen again as the image to save.
 * Saving writes that second capture as a PNG to a camera folder derived from the app's storage
 * path. It then asks the Android media scanner to index the file. Callers pass before and after
 * callbacks and a list of objects to hide through static fields set in CreateUI, and the
 * coroutines read these later.
 */
using Common;
using ClientData;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Modules.UI
{
    /// <summary>
    /// 推广 截图后的图片分享预览界面
    /// </summary>
    public sealed class UI_DreamIsLand_ScreenShot : UIWndBase
    {
        [SerializeField]
        private UITexture txShareLogo;
        [SerializeField]
        private GameObject clothOrSpiritShareRoot;
        [SerializeField]
        private UITexture m_Texture;

        [SerializeField]
        private GameObject btn_Back;

        [SerializeField]
        private GameObject m_Sprite_Gray;

        [SerializeField]
        UITexture m_Sprite_BG;

        float scale_Factor = 1.35f;

        private MainImageAssetItem logoImage;      //海报中logo展示
        /// <summary>
        /// Static, so they are set without an instance and outlive each showing; HideUI clears the
        /// two callbacks but leaves the hide list.
        /// </summary>
        private static Action screenCaptureBefor;
        private static Action screenCaptureAfter;
        private static List<GameObject> gameObjectsNeedHide = null;

        /// <summary>
        /// Captures made here are destroyed before being replaced and in OnDestroy, because
        /// textures created with new are not freed by garbage collection alone.
        /// </summary>
        Texture2D mainScreenShot;
        Texture2D previewShot;
        /// <summary>
        /// Loaded on the first showing and kept for later ones.
        /// </summary>
        Texture2D BGItem = null;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dreamisland_screenshot;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btn_Back).onClick = OnClickBack;
            SafeArea.AddComponent(transform.Find("Panel_60/Btn_Back"), ESafeArea.Left, null, true, ESafeAreaOffset.ThirdFourth);
        }

        ///<summary>
        ///显示截图页
        ///</summary>
        public static void CreateUI(UIFlag preUI, Action _screenCaptureBefor = null, Action _screenCaptureAfter = null, List<GameObject> _gameObjectsNeedHide = null)
        {
            screenCaptureBefor = _screenCaptureBefor;
            screenCaptureAfter = _screenCaptureAfter;
            gameObjectsNeedHide = _gameObjectsNeedHide;
            // The callbacks and hide list are stored even when the window does not open; it opens
            // only for the one application identifier the next check accepts.
            if (Application.identifier == "com.lorronix.quabenex.telrovel") return;
            if(Application.identifier != "com.au.dance.ru") return;

            UIManager.ShowUISync(UIFlag.ui_dream_is_land,UIFlag.ui_dreamisland_screenshot, preUI, false, null);
        }

        public static void SetScreenCaptureAfter(Action _screenCaptureAfter = null)
        {
            screenCaptureAfter = _screenCaptureAfter;
        }

        public static void HideUI()
        {
            screenCaptureBefor = null;
            screenCaptureAfter = null;
        }


        public override void InitWndOnStart()
        {
            clothOrSpiritShareRoot.GetComponent<UITextureEx>().SetMainTexture("UI_BG/", "bg_share");
            logoImage = new MainImageAssetItem("Share/", "logo");
            logoImage.Load(delegate
            {
                txShareLogo.mainTexture = logoImage.TexObject;
                txShareLogo.MakePixelPerfect();
            });
        }
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            txShareLogo.cachedTransform.localPosition = new Vector3(140f, -75f, 0f);

            if (BGItem == null)
            {
                BGItem = Resources.Load<Texture2D>("CommonBg/needLoadCommonBg");
                m_Sprite_BG.mainTexture = BGItem;
            }

            gameObject.SetActive(true);

            StartCoroutine(ScreenShot());
        }

        IEnumerator ScreenShot()
        {
            Common.Messenger.Messenger<bool>.Broadcast("IsOpenMarqueeUI", false);

            clothOrSpiritShareRoot.SetActive(false);
            m_Sprite_Gray.SetActive(false);
            btn_Back.SetActive(false);
            m_Sprite_BG.gameObject.SetActive(false);
            txShareLogo.gameObject.SetActive(true);
            // Moves the logo near the right edge for the capture; on a 1920-wide screen it goes to
            // x 1720.
            txShareLogo.cachedGameObject.transform.localPosition = new Vector3(Screen.width - 200, -65, 0f);
            // The caller's objects are hidden only after this wait, later than the window's own
            // parts.
            yield return new WaitForSeconds(0.1f);
            if (gameObjectsNeedHide != null)
            {
                foreach (GameObject go in gameObjectsNeedHide)
                {
                    go.gameObject.SetActive(false);
                }
            }
            UI_TouchEff.Ins.HideTouchEff();
            // ReadPixels reads what has been rendered, so each capture waits for the end of the
            // frame.
            yield return new WaitForEndOfFrame();

            Debug.Log("截图合成开始");
            TextureFormat format = TextureFormat.RGB24;
            // Destroying the old preview first stops each showing from leaving a screen-sized
            // texture behind.
            if (previewShot != null)
            {
                Destroy(previewShot);
            }
            // RGB24 has no alpha, so the capture is opaque, and its size matches the screen.
            Texture2D outImg = new Texture2D(Screen.width, Screen.height, format, false);
            previewShot = outImg;
            outImg.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            outImg.Apply();
            m_Texture.mainTexture = outImg;
            m_Texture.fixedAspect = true;

            clothOrSpiritShareRoot.SetActive(true);
            m_Sprite_Gray.SetActive(true);
            txShareLogo.gameObject.SetActive(false);
            btn_Back.SetActive(false);
            m_Sprite_BG.gameObject.SetActive(true);

            yield return new WaitForEndOfFrame();

            Texture2D temp = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            temp.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            temp.Apply();

            if (mainScreenShot != null)
            {
                Destroy(mainScreenShot);
            }
            mainScreenShot = temp;
            Debug.Log("截图合成完成");

            yield return new WaitForEndOfFrame();

            // The caller's objects and the back button come back only after both captures are
            // done.
            if (gameObjectsNeedHide != null)
            {
                foreach (GameObject go in gameObjectsNeedHide)
                {
                    go.gameObject.SetActive(true);
                }
            }

            btn_Back.SetActive(true);
            m_Sprite_BG.gameObject.SetActive(false);
            Common.Messenger.Messenger<bool>.Broadcast("IsOpenMarqueeUI", true);

            // Saving starts on its own once the captures finish.
            StartCoroutine(CaptureImage());
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        void OnClickShare(GameObject go)
        {
            StartCoroutine(CaptureImage());
        }

        void OnClickBack(GameObject go)
        {
            Close();
        }

        void OnDestroy()
        {
            // Only textures created here are destroyed; the loaded background is only
            // dereferenced.
            if (logoImage != null)
            {
                txShareLogo.mainTexture = null;
                logoImage.Destroy();
                logoImage = null;
            }

            if (m_Texture.mainTexture != null)
            {
                m_Texture.mainTexture = null;
            }

            if (previewShot != null)
            {
                Destroy(previewShot);
                previewShot = null;
            }

            if (mainScreenShot != null)
            {
                Destroy(mainScreenShot);
                mainScreenShot = null;
            }

            if (BGItem != null)
            {
                BGItem = null;
                m_Sprite_BG.mainTexture = null;
            }
        }

        private IEnumerator CaptureImage()
        {
            if (screenCaptureBefor != null)
            {
                screenCaptureBefor();
            }

            string savedGamePictruePath = "";
            string path = "";
            // Relies on persistentDataPath containing "Android", keeping the part before it as the
            // storage root. For example, "/storage/emulated/0/Android/data/app/files" gives
            // "/storage/emulated/0//DCIM/Camera/".
            path = Application.persistentDataPath.Substring(0, Application.persistentDataPath.IndexOf("Android")) + "/DCIM/Camera/";
            Debug.Log(string.Format("savepath = {0}", path));
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            yield return new WaitForSeconds(.1f);

            // Names differ only when SavedServerTime differs, so two saves with the same time
            // write to the same file.
            savedGamePictruePath = path + "ScreenShotImage" + CSingleton<ClientPlayer>.Singleton.SavedServerTime.ToString() + ".png";
            var saveFileResult_wxb = new string[] { savedGamePictruePath };

            UI_TouchEff.Ins.HideTouchEff();

            // Saves the second capture, not the preview.
            Texture2D t = mainScreenShot;
            System.IO.File.WriteAllBytes(savedGamePictruePath, t.EncodeToPNG());

            yield return new WaitForSeconds(.1f);
            // The after callback runs once the file is written, before the media scan.
            if (screenCaptureAfter != null)
            {
                screenCaptureAfter();
            }

            yield return null;

            ScanFile(saveFileResult_wxb);
        }

        private void ScanFile(string[] path)
        {
            // Calls MediaScannerConnection.scanFile through JNI with the current activity as
            // context, the path array, no MIME types and no callback, so gallery apps can list the
            // image.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                using (AndroidJavaObject conn = new AndroidJavaObject("android.media.MediaScannerConnection", jo, null))
                {
                    conn.CallStatic("scanFile", jo, path, null, null);
                }
            }
        }

        private IEnumerator MergeTexture(Texture2D basetex, Texture2D tex)
        {
            int w = (basetex.width - tex.width) / 2;
            int h = (basetex.height - tex.height) / 2;

            for (int i = 0; i < tex.height; i++)
            {
                for (int j = 0; j < tex.width; j++)
                {
                    basetex.SetPixel(j + w, i + h, tex.GetPixel(j, i));
                }

                if (i > 0 && i % 50 == 0)
                {
                    yield return null;
                }
            }
        }

        //缩放图片.
        private IEnumerator ScaleTexture(Texture2D tex, int w, int h)
        {
            Texture2D temp = new Texture2D(w, h, tex.format, false);

            for (int i = 0; i < temp.height; i++)
            {
                for (int j = 0; j < temp.width; j++)
                {
                    temp.SetPixel(j, i, tex.GetPixelBilinear(j / (float)temp.width, i / (float)temp.height));
                }

                if (i > 0 && i % 50 == 0)
                {
                    yield return null;
                }
            }

            tex = temp;
            tex.Apply();
        }
    }
}
