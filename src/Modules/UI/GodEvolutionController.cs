/*
 * Builds and plays an effect that swaps one god model for another. Init resets a counter and
 * starts three async loads, the effect prefab and both god models, each reporting to
 * OnLoadComplete. On the third report the effect is set up under this transform. Its camera gets
 * an opaque background, renders into a screen-sized temporary texture and sees only the UIModel
 * layer. Both models are parked hidden under godRoot, this hierarchy moves to UIModel, and the
 * caller's callback runs. Show should run only after that callback. Hide releases the texture,
 * models and effect.
 */
using System;
using System.Collections;
using Common;
using NewPlayer;
using UnityEngine;
using JallaRa;
using ClientData;
using Common.Messenger;

namespace Modules.UI
{
    /// <summary>
    /// 特效显示控制
    /// </summary>
    public class GodEvolutionController : MonoBehaviour
    {
        public Camera ca;
        public GameObject lightObj;
        public Transform godRoot;

        private RenderTexture rtt;
        private EffectAssetItem evolveAsset;
        private GameObject effObj;
        private Player curGod;
        private Player nextGod;

        private int loadCount;
        private int maxCount;
        private Action onLoadComplete;
        public void Init(uint nowGodId, uint nextGodId, Action loadComplete)
        {
            onLoadComplete = loadComplete;
            // lightObj is turned on only when the GUI module has no PlayerManager.
            if (Common.AppInterface.GUIModule.PlayerManager == null)
            {
                lightObj.SetActive(true);
            }
            else
            {
                lightObj.SetActive(false);
            }

            loadCount = 0;
            // Setup needs all three reports. If a god config is missing, that load never starts,
            // so the count stops at 2 and the callback never runs.
            maxCount = 3;
            evolveAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_God, "clothfx_50323_jinhua");
            evolveAsset.Load(() =>
            {
                OnLoadComplete();
            });

            var info = Config_t_god.Singleton.GetConfig(nowGodId);
            if (info != null)
            {
                curGod = new Player(info.f_ModeResource, Sex_Type.Sex_Male, new System.Collections.Generic.List<string>(), false);
                curGod.BeginLoad(OnLoadComplete);
            }

            var nextInfo = Config_t_god.Singleton.GetConfig(nextGodId);
            if (nextInfo != null)
            {
                nextGod = new Player(nextInfo.f_ModeResource, Sex_Type.Sex_Male, new System.Collections.Generic.List<string>(), false);
                nextGod.BeginLoad(OnLoadComplete);
            }
        }

        private void OnLoadComplete()
        {
            loadCount++;
            if (loadCount == maxCount)
            {
                effObj = UnityEngine.Object.Instantiate(this.evolveAsset.Prefab) as GameObject;
                
                effObj.transform.parent = transform;
                effObj.transform.localPosition = Vector3.zero;
                effObj.transform.localRotation = Quaternion.identity;
                effObj.transform.localScale = Vector3.one;
                // The camera is looked up by this fixed path inside the effect prefab and replaces
                // the public ca.
                ca = effObj.transform.Find("GameObject/Camera_FX/Camera_JinglingJH").GetComponent<Camera>();
                Color c = ca.backgroundColor;
                c.a = 1.0f;
                ca.backgroundColor = c;
                // A temporary render texture must be returned with ReleaseTemporary, which Hide
                // does.
                rtt = RenderTexture.GetTemporary(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear, 1);
                rtt.antiAliasing = 2;
                rtt.filterMode = FilterMode.Bilinear;
                rtt.wrapMode = TextureWrapMode.Clamp;
                ca.targetTexture = rtt;
                // The mask holds only the UIModel bit. The layer change below recursively moves
                // the effect and the models parented above onto it so this camera sees them.
                ca.cullingMask = (1 << (int)CameraLayer.UIModel);

                curGod.transform.parent = this.godRoot;
                nextGod.transform.parent = this.godRoot;
                curGod.transform.localPosition = Vector3.zero;
                curGod.transform.localRotation = Quaternion.identity;
                nextGod.transform.localPosition = Vector3.zero;
                nextGod.transform.localRotation = Quaternion.identity;

                // Both models start hidden so that Show controls when each appears.
                curGod.gameObject.SetActive(false);
                nextGod.gameObject.SetActive(false);

                NGUITools.SetLayer(this.gameObject, (int)CameraLayer.UIModel);
                if (onLoadComplete != null){
                    onLoadComplete();
                }
            }
        }

        /// <summary>
        /// The current god shows for 6.5 s, then the next god for 2 s, for 8.5 s in total. A caller
        /// yielding on this coroutine resumes after that.
        /// </summary>
        public IEnumerator Show()
        {
            curGod.gameObject.SetActive(true);
            yield return new WaitForSeconds(6.5f);
            curGod.gameObject.SetActive(false);
            nextGod.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
        }

        public void Hide()
        {
            if (rtt != null)
            {
                RenderTexture.ReleaseTemporary(rtt);
                rtt = null;
            }

            curGod.Destroy();
            nextGod.Destroy();

            evolveAsset.Destroy();

            ca = null;
        }
    }
}
