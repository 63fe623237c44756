/*
 * Shows the idol level-up panel, which pairs a screen capture backdrop with old-to-new comparisons
 * of idol level and four stats. The values are read from ClientIdol's OldBaseInfo and NewBaseInfo.
 * Show starts the capture coroutine only when no texture is held, then builds the labels and
 * activates the panel. Hide destroys the captured texture, so the next Show captures again.
 */
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    public class IdolLevelUpgradeCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private UILabel idolLevelLbl;
        [SerializeField]
        private UILabel otherInfoLbl;
        [SerializeField]
        private UITexture uplevelBgTex;

        /// <summary>
        /// Owned by this component. It is destroyed and cleared in Hide.
        /// </summary>
        private Texture tmpBgTex;

        GameObject cachedGameObject;
        public GameObject CachedGameObject
        {
            get
            {
                if (null == cachedGameObject)
                {
                    cachedGameObject = gameObject;
                }

                return cachedGameObject;
            }
        }

        void Start()
        {
            // Closing goes through Hide, so the captured texture is freed as well.
            UIEventListener.Get(closeBtn).onClick = (GameObject go)=>
                {
                    Hide();
                };
        }

        /// <summary>
        /// Waiting for the end of the frame lets the capture read a fully rendered frame between
        /// RapidBlurEffect.RenderStart and RenderEnd.
        /// </summary>
        System.Collections.IEnumerator CaptureTexture()
        {
            RapidBlurEffect.RenderStart();
            yield return new WaitForEndOfFrame();
            // Captures the whole screen through the camera that renders this object's layer.
            tmpBgTex = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer),new Rect(0, 0, Screen.width, Screen.height));
            uplevelBgTex.mainTexture = tmpBgTex;
            RapidBlurEffect.RenderEnd();
        }

        public void Show()
        {
            // The coroutine runs on UICoroutine.uiCoroutine, because this component may still be
            // inactive when Show begins. Repeated Show calls without Hide reuse the earlier
            // capture.
            if (null == tmpBgTex)
            {
                UICoroutine.uiCoroutine.StartCoroutine(CaptureTexture());
            }

            ClientIdolBaseInfo oldInfo = CSingleton<ClientIdol>.Singleton.OldBaseInfo;
            ClientIdolBaseInfo newInfo = CSingleton<ClientIdol>.Singleton.NewBaseInfo;

            string levelStr = Localization.Get("IdolLevel");
            // NGUI colour tags tint only the new value, e.g. old 3 and new 4 give "3  >>
            // [68EB68]4[-]".
            string curLevelStr = string.Format("{0}  >>  [68EB68]{1}[-]", oldInfo.idolLevel.ToString(), newInfo.idolLevel.ToString());
            idolLevelLbl.text = string.Format("{0} {1}", levelStr, curLevelStr);

            string feelStr = Localization.Get("IdolFeel");
            string curFeelStr = string.Format("{0}  >>  [68EB68]{1}[-]", oldInfo.feel.ToString(), newInfo.feel.ToString());
            string feelAttr = string.Format("{0}  {1}", feelStr, curFeelStr);
            string beatStr = Localization.Get("IdolBeat");
            string curBeatStr = string.Format("{0}  >>  [68EB68]{1}[-]", oldInfo.beat.ToString(), newInfo.beat.ToString());
            string beatAttr = string.Format("{0}  {1}", beatStr, curBeatStr);

            string techniqueStr = Localization.Get("IdolTechnique");
            string curTechniqueStr = string.Format("{0}  >>  [68EB68]{1}[-]", oldInfo.technique.ToString(), newInfo.technique.ToString());
            string techniqueAttr = string.Format("{0}  {1}", techniqueStr, curTechniqueStr);
            string bodyStr = Localization.Get("IdolShape");
            string curBodyStr = string.Format("{0}  >>  [68EB68]{1}[-]", oldInfo.shape.ToString(), newInfo.shape.ToString());
            string bodyAttr = string.Format("{0}  {1}", bodyStr, curBodyStr);

            // Two rows with two stats each: feel and beat first, then technique and shape.
            otherInfoLbl.text = string.Format("{0}          {1}\n{2}          {3}", feelAttr, beatAttr, techniqueAttr, bodyAttr);

            CachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            // The texture is destroyed here because this component created it.
            if (null != tmpBgTex)
            {
                Destroy(tmpBgTex);
                tmpBgTex = null;
            }

            CachedGameObject.SetActive(false);
        }
    }
}
