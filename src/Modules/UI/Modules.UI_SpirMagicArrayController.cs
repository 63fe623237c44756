/*
 * Shows a rotatable magic-array scene with one spirit model per anchor, rendered by its own camera
 * into a screen-sized render texture. Init must run first: it binds the texture, starts the
 * magic-array effect load (whose completion calls the caller's callback) and adds a lock marker
 * above each anchor. Per-slot models are loaded with AddSpirit or synced with CheckSpiritModel,
 * and each is named by its spirit ID so OnClickRay can report which one was tapped. Drags spin the
 * array, the reward effect is cloned from a hidden child of it, and OnDestroy releases the texture
 * and every loaded asset.
 */
using Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    //灵玩 彩色角色模型
    public class SpiritMagicArrayController : MonoBehaviour
    {
        //角色挂点
        public Transform[] spiritPos;
        public GameObject lightObj;
        public Transform transRotate;
        public Camera ca;
        public GameObject[] locks;

        /// <summary>
        /// Temporary render texture the camera draws into; it is taken in Init and handed back with
        /// ReleaseTemporary in OnDestroy.
        /// </summary>
        private RenderTexture rtt = null;

        /// <summary>
        /// Parallel per-slot arrays sized to spiritPos; a non-null modelAssets entry means a load
        /// for that slot has started, and modelObjs holds the spawned instance named after its
        /// spirit ID.
        /// </summary>
        private ModelAssetItem[] modelAssets;
        private GameObject[] modelObjs;
        private EffectAssetItem magicArrayAsset;
        private GameObject magicArrayObj;
        //魔阵启动特效
        private GameObject effQiDongObj;
        //获取灵玩特效
        private GameObject huoQuObj;
        /// <summary>
        /// Hidden "huoqu" child of the magic array used only as a template; each reward effect is a
        /// fresh clone of it.
        /// </summary>
        private GameObject huoQuPrefab;
        private System.Action onLoadComplete;

        private NGUIAssetItem m_nguiAsset;

        public void Init(System.Action loadComplete)
        {
            onLoadComplete = loadComplete;
            // Sized to the current screen with a 24-bit depth buffer, so a resolution change after
            // Init is not picked up.
            rtt = RenderTexture.GetTemporary(Screen.width, Screen.height, 24, RenderTextureFormat.Default, RenderTextureReadWrite.sRGB);
            rtt.antiAliasing = 2;
            rtt.filterMode = FilterMode.Bilinear;
            rtt.wrapMode = TextureWrapMode.Clamp;
            ca.targetTexture = rtt;

            // The scene light is only switched on when no PlayerManager exists.
            if (AppInterface.GUIModule.PlayerManager == null)
            {
                lightObj.SetActive(true);
            }
            else
            {
                lightObj.SetActive(false);
            }

            modelObjs = new GameObject[spiritPos.Length];
            modelAssets = new ModelAssetItem[spiritPos.Length];
            // Replaces whatever array was assigned in the inspector with empty slots, which the
            // NGUI load callback below fills.
            locks = new GameObject[spiritPos.Length];
            magicArrayAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_ZhenFa");
            // Asynchronous; OnLoadAssetComplete spawns the array and then fires the caller's
            // callback.
            magicArrayAsset.Load(OnLoadAssetComplete);

            //初始化NGUI资源
            m_nguiAsset = new NGUIAssetItem("ui_spirit.u", "ui_sprite_lock");
            m_nguiAsset.Load(() =>
            {
                GameObject obj = m_nguiAsset.AddToUIRoot();

                // One lock clone per anchor, placed 0.2 above it at 0.3 scale.
                for (int i = 0; i < spiritPos.Length; i++)
                {
                    GameObject lockItem = GameObject.Instantiate(obj);
                    lockItem.transform.parent = spiritPos[i];
                    lockItem.transform.localPosition = new Vector3(0, 0.2f, 0);
                    lockItem.transform.localRotation = Quaternion.identity;
                    lockItem.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                    lockItem.SetActive(true);
                    //设置UI层
                    lockItem.layer = (int)CameraLayer.UIModel;

                    locks[i] = lockItem;
                }
            });
        }

        private void OnLoadAssetComplete()
        {
            // Parents the array under transRotate so OnDrag turns it together with anything else
            // under that transform.
            magicArrayObj = GameObject.Instantiate(magicArrayAsset.Prefab) as GameObject;
            magicArrayObj.transform.parent = transRotate;
            magicArrayObj.transform.localScale = Vector3.one;
            magicArrayObj.transform.localPosition = Vector3.zero;
            magicArrayObj.transform.localRotation = Quaternion.identity;

            CommonFunc.SetLayer(magicArrayObj, (int)CameraLayer.UIModel);
            // Both "qidong" and "huoqu" must exist in the prefab: Find returns null for a missing
            // child and the .gameObject access then throws.
            effQiDongObj = magicArrayObj.transform.Find("qidong").gameObject;
            huoQuPrefab = magicArrayObj.transform.Find("huoqu").gameObject;
            huoQuPrefab.SetActive(false);
            effQiDongObj.SetActive(false);

            // The callback fires only after the effect children are found, so it is the earliest
            // point where SetQiDongEffectState and ShowGetRewardEffect can be used.
            if (onLoadComplete != null)
            {
                onLoadComplete();
            }
        }

        /// <summary>
        /// Runs after the frame's updates and points every anchor's forward at world -Z, so spirits
        /// keep facing the same way however transRotate has been turned.
        /// </summary>
        void LateUpdate()
        {
            for (int i = 0; i < modelObjs.Length; i++)
            {
                spiritPos[i].LookAt(spiritPos[i].position + Vector3.back);
            }
        }

        //设置启动魔阵特效
        public void SetQiDongEffectState(bool active)
        {
            effQiDongObj.SetActive(active);
        }

        //添加灵玩
        public void AddSpirit(byte pos, uint spiritID)
        {
            // The coroutine runs on GameDefine.Mono, so its lifetime follows that object rather
            // than this controller.
            GameDefine.Mono.StartCoroutine(AsynLoadModel(pos, spiritID));
        }

        /// <summary>
        /// A fresh slot starts the model load and polls each frame until the load callback sets
        /// isLoad, then spawns the model under the slot's anchor.
        /// </summary>
        private IEnumerator AsynLoadModel(byte pos, uint spiritID)
        {
            bool isLoad = true;

            // If the slot already holds an asset, nothing new loads; while that asset is still
            // loading this request is dropped, otherwise a second model is spawned from it.
            if (modelAssets[pos] == null)
            {
                isLoad = false;
                Item_t_spirit tl = Config_t_spirit.Singleton.GetConfigById(spiritID);
                modelAssets[pos] = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelSpirit, tl.f_SpiritResources);
                modelAssets[pos].Load(() =>
                {
                    isLoad = true;
                });
            }
            else
            {
                Debug.Log("MagicArray AddSpiritModel Error Same Pos");
                if (modelObjs[pos] == null)
                {
                    yield break;
                }
            }

            while (!isLoad)
            {
                yield return null;
            }

            // The name is the spirit ID as text; CheckSpiritModel compares against it and
            // OnClickRay parses it back.
            modelObjs[pos] = GameObject.Instantiate(modelAssets[pos].Prefab) as GameObject;
            modelObjs[pos].name = spiritID.ToString();
            modelObjs[pos].transform.parent = spiritPos[pos];
            modelObjs[pos].transform.localPosition = Vector3.zero;
            modelObjs[pos].transform.localRotation = Quaternion.identity;
            modelObjs[pos].transform.localScale = Vector3.one;
            //设置UI层
            CommonFunc.SetLayer(modelObjs[pos], (int)CameraLayer.UIModel);
        }

        /// <summary>
        /// Brings a slot in line with the wanted spirit: ID 0 clears it, a different ID destroys
        /// and reloads, the same ID keeps it, and an empty slot loads. Example: slot 2 showing
        /// "1005" called with 1007 is destroyed and 1007 is loaded.
        /// </summary>
        public void CheckSpiritModel(byte pos, uint spiritID)
        {
            if (spiritID == 0)
            {
                if (modelObjs[pos] != null)
                {
                    GameObject.Destroy(modelObjs[pos]);
                    modelObjs[pos] = null;
                    modelAssets[pos].Destroy();
                    modelAssets[pos] = null;
                }
            }
            else
            {
                if (modelObjs[pos] != null)
                {
                    if (modelObjs[pos].name.Equals(spiritID.ToString()) == false)
                    {
                        GameObject.Destroy(modelObjs[pos]);
                        modelObjs[pos] = null;
                        modelAssets[pos].Destroy();
                        modelAssets[pos] = null;

                        AddSpirit(pos, spiritID);
                    }
                }
                else
                {
                    AddSpirit(pos, spiritID);
                }
            }
        }

        void OnDestroy()
        {
            if (rtt != null)
            {
                RenderTexture.ReleaseTemporary(rtt);
                rtt = null;
            }

            // Each slot with an asset has its instance destroyed before the asset itself is
            // released.
            for (int i = 0; i < modelAssets.Length; i++)
            {
                if (modelAssets[i] != null)
                {
                    GameObject.Destroy(modelObjs[i]);
                    modelObjs[i] = null;
                    modelAssets[i].Destroy();
                    modelAssets[i] = null;
                }
            }

            if (magicArrayAsset != null)
            {
                GameObject.Destroy(magicArrayObj);
                magicArrayAsset.Destroy();
                magicArrayAsset = null;
            }

            if (huoQuObj != null)
            {
                GameObject.Destroy(huoQuObj);
            }

            if (m_nguiAsset != null)
            {
                m_nguiAsset.Destroy();
                m_nguiAsset = null;
            }
        }

        //点击选择灵玩
        public int OnClickRay(Vector2 screenPos)
        {
            Ray ray = ca.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0));
            RaycastHit hit;
            // Only colliders on the UIModel layer within 100 units of the camera are tested.
            int layer = 1 << (int)CameraLayer.UIModel;

            if (Physics.Raycast(ray, out hit, 100, layer))
            {
                int id;
                // A hit whose name is not an integer, such as a lock marker or the array, gives
                // -1; a model root gives its spirit ID.
                return int.TryParse(hit.transform.name, out id) ? id : -1;
            }
            else
            {
                return -1;
            }
        }

        private float rotateAngle;
        public void OnDrag(Vector2 delta)
        {
            // Only drags that are mostly horizontal rotate; for example delta.x = 10 turns the
            // array by -2 degrees about the up axis.
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                rotateAngle = delta.x * 0.2f;
                transRotate.Rotate(Vector3.up, -rotateAngle);
            }
        }

        //播放获取灵玩特效
        System.Action onRewardEffectFinish;
        /// <summary>
        /// Needs the magic array loaded, since the clone is made from huoQuPrefab.
        /// </summary>
        public void ShowGetRewardEffect(System.Action onFinish)
        {
            onRewardEffectFinish = onFinish;
            StartCoroutine(AsyncShowRewardEffect());
        }

        public void HideGetRewardEffect()
        {
            if (huoQuObj != null)
            {
                GameObject.Destroy(huoQuObj);
            }
        }

        private IEnumerator AsyncShowRewardEffect()
        {
            // A repeat call removes the previous clone so only one reward effect exists at a time.
            if (huoQuObj != null)
            {
                GameObject.Destroy(huoQuObj);
            }

            huoQuObj = GameObject.Instantiate<GameObject>(huoQuPrefab);
            // Parented to transRotate's parent so later drags do not spin the effect.
            huoQuObj.transform.parent = transRotate.parent;
            huoQuObj.transform.localPosition = new Vector3(0, 0.15f, 0);
            huoQuObj.transform.localRotation = Quaternion.identity;
            huoQuObj.transform.localScale = Vector3.one;

            // The clone starts inactive like its template and is switched on one frame later, at
            // the same time the "qidong" effect is hidden.
            yield return null;

            effQiDongObj.SetActive(false);
            huoQuObj.SetActive(true);

            // The callback fires after a fixed two seconds; the clone stays until
            // HideGetRewardEffect or OnDestroy removes it.
            yield return new WaitForSeconds(2.0f);

            if (onRewardEffectFinish != null)
            {
                onRewardEffectFinish();
            }
        }
    }
}
