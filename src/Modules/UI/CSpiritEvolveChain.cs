/*
 * Plays a spirit evolution sequence and shows a chain of spirits, both rendered by a camera into a
 * temporary render texture on the UIModel layer. SpiritEvolutionController starts three loads in
 * Init: an effect prefab and two spirit models. All three report to one shared counter, and only
 * the last report builds the effect, hooks its camera to a screen-sized texture, hides both
 * spirits and calls the caller back. The caller then runs Show as a coroutine and calls Hide at
 * the end. SpiritEvolveChainController loads one spirit per list entry into a fixed 1024x512
 * texture, calls back once all have loaded, and frees everything in Hide.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class SpiritEvolutionController : MonoBehaviour
    {
        public Camera ca;
        public GameObject lightObj;
        public Transform spiritRoot;
        /// <summary>
        /// Taken in OnLoadComplete and given back in Hide; it is null before loading ends and after
        /// Hide.
        /// </summary>
        RenderTexture rtt;
        EffectAssetItem evolveAsset;
        GameObject effObj;

        Room.RoomSpirit curSpirit;
        Room.RoomSpirit nextSpirit;

        /// <summary>
        /// Counts finished loads; maxCount is the number of loads Init started.
        /// </summary>
        int loadCount;
        int maxCount;

        Action onLoadComplete;

        public void Init(uint nowSpiritID, uint nextSpiritID, Action loadComplete)
        {
            onLoadComplete = loadComplete;

            // The light object is on only when there is no PlayerManager.
            if (AppInterface.GUIModule.PlayerManager == null)
            {
                lightObj.SetActive(true);
            }
            else
            {
                lightObj.SetActive(false);
            }

            loadCount = 0;
            // Three, because the effect and both spirits below all report to OnLoadComplete.
            maxCount = 3;

            evolveAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_JingHua");
            // The three loads may finish in any order, since each one only bumps the counter.
            evolveAsset.Load(OnLoadComplete);

            curSpirit = new Room.RoomSpirit(nowSpiritID, spiritRoot);
            nextSpirit = new Room.RoomSpirit(nextSpiritID, spiritRoot);

            curSpirit.BeginLoad(OnLoadComplete);
            nextSpirit.BeginLoad(OnLoadComplete);
        }

        void OnLoadComplete()
        {
            ++loadCount;
            // The test is for equality, so the setup runs once, on the report that reaches the
            // count.
            if (loadCount == maxCount)
            {
                effObj = GameObject.Instantiate(evolveAsset.Prefab) as GameObject;
                effObj.transform.parent = transform;
                effObj.transform.localPosition = Vector3.zero;
                effObj.transform.localRotation = Quaternion.identity;
                effObj.transform.localScale = Vector3.one;
                // Replaces any camera set in the inspector with the one found at this path inside
                // the new effect.
                ca = effObj.transform.Find("Camera_FX/Camera_JinglingJH").GetComponent<Camera>();

                // Screen size with a 24-bit depth buffer. A temporary texture must be handed back
                // with ReleaseTemporary, which Hide does.
                rtt = RenderTexture.GetTemporary(Screen.width, Screen.height, 24, RenderTextureFormat.Default, RenderTextureReadWrite.Linear, 1);
                rtt.antiAliasing = 2;
                rtt.filterMode = FilterMode.Bilinear;
                rtt.wrapMode = TextureWrapMode.Clamp;
                ca.targetTexture = rtt;
                // The camera draws only the UIModel layer, so this object is put on that layer
                // below, once its content is loaded.
                ca.cullingMask = 1 << (int)CameraLayer.UIModel;

                // Both spirits sit at the origin of their root and stay hidden until Show turns
                // them on.
                curSpirit.SpiritObject.transform.localPosition = Vector3.zero;
                curSpirit.SpiritObject.transform.localRotation = Quaternion.identity;
                nextSpirit.SpiritObject.transform.localPosition = Vector3.zero;
                nextSpirit.SpiritObject.transform.localRotation = Quaternion.identity;

                curSpirit.SpiritObject.SetActive(false);
                nextSpirit.SpiritObject.SetActive(false);

                CommonFunc.SetLayer(gameObject, (int)CameraLayer.UIModel);


                // The caller is told only after the camera, texture and layers are set.
                if (onLoadComplete != null)
                {
                    onLoadComplete();
                }
            }
        }

        /// <summary>
        /// Gives back the texture, destroys both spirit loaders and the effect asset, and turns the
        /// world UI back on if Show hid it.
        /// </summary>
        public void Hide()
        {
            if (rtt != null)
            {
                RenderTexture.ReleaseTemporary(rtt);
                rtt = null;
            }

			curSpirit.Destroy();
			nextSpirit.Destroy();
            evolveAsset.Destroy();
            ca = null;

			if (UIManager.IsUIShowing(UIFlag.ui_world))
			{
				UIManager.GetUIWnd(UIFlag.ui_world).SetActiveByRoot(true);
				AppInterface.GUIModule.WorldMapCtrl.SetActive(true);
			}
		}

        /// <summary>
        /// Must be run with StartCoroutine after the load callback. It shows the current spirit for
        /// 6.5 seconds, swaps to the next one, then waits 2 seconds. It ends with the next spirit
        /// still visible.
        /// </summary>
        public System.Collections.IEnumerator Show()
        {
			// Hides the world window and map while the sequence plays; Hide restores them under
			// the same check.
			if (UIManager.IsUIShowing(UIFlag.ui_world))
			{
				UIManager.GetUIWnd(UIFlag.ui_world).SetActiveByRoot(false);
				AppInterface.GUIModule.WorldMapCtrl.SetActive(false);
			}
            curSpirit.SpiritObject.SetActive(true);
            yield return new WaitForSeconds(6.5f);

            curSpirit.SpiritObject.SetActive(false);
            nextSpirit.SpiritObject.SetActive(true);
            yield return new WaitForSeconds(2f);
        }
    }

    public class SpiritEvolveChainController : MonoBehaviour
    {
        public Camera ca;
        public GameObject lightObj;
        public Transform[] spiritPos;
        RenderTexture rtt;

        Room.RoomSpirit[] spiritArray;

        int loadCount;
        int maxCount;

        Action onLoadComplete;

        public void Init(List<Item_t_spirit> listSpirit, Action loadFinished)
        {
            onLoadComplete = loadFinished;

            // Unlike the single evolution, the texture is a fixed 1024x512 and is taken before any
            // load starts.
            rtt = RenderTexture.GetTemporary(1024, 512, 24, RenderTextureFormat.Default, RenderTextureReadWrite.Linear, 1);
            rtt.antiAliasing = 2;
            rtt.filterMode = FilterMode.Bilinear;
            rtt.wrapMode = TextureWrapMode.Clamp;
            ca.targetTexture = rtt;

            if (AppInterface.GUIModule.PlayerManager == null)
            {
                lightObj.SetActive(true);
            }
            else
            {
                lightObj.SetActive(false);
            }

            // spiritPos is read with the same index, so it needs at least as many entries as
            // listSpirit.
            maxCount = listSpirit.Count;
            spiritArray = new Room.RoomSpirit[maxCount];
            for (int i = 0; i < maxCount; ++i)
            {
                spiritArray[i] = new Room.RoomSpirit(listSpirit[i].f_SpiritID, spiritPos[i]);
                spiritArray[i].BeginLoad(OnLoadComplete);
            }
        }

        void OnLoadComplete()
        {
            ++loadCount;
            // Fires once, when every spirit in the list has loaded.
            if (loadCount == maxCount)
            {
                CommonFunc.SetLayer(gameObject, (int)CameraLayer.UIModel);

                if (onLoadComplete != null)
                {
                    onLoadComplete();
                }
            }
        }

        public void Hide()
        {
            if (rtt != null)
            {
                RenderTexture.ReleaseTemporary(rtt);
                rtt = null;
            }

            // Destroys each loader made in Init; maxCount still holds the list size.
            for (int i = 0; i < maxCount; ++i)
            {
                spiritArray[i].Destroy();
            }
        }
    }
}
