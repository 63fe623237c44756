/*
 * Loads the "Taoshu" stage model once, places an instance of it on the UI model layer and plays
 * its "Taoshu_FX" child effect on request. LoadModel starts an asynchronous load, and its callback
 * builds the instance and sets IsLoadFinished. ShowAnim and HideAnim do nothing until that
 * callback has found the effect object. ShowAnim uses a shared coroutine host to hide the effect
 * again after a fixed delay, and Dispose destroys the instance and releases the asset.
 */
using UnityEngine;
using System.Collections;
using Common;

namespace Modules.UI
{
    public class LoveTreeController
    {

        public LoveTreeController()
        {
        }

        private GameObject m_modelRoot;

        private GameObject m_animObj;

        private ModelAssetItem m_modelAsset;

        private bool m_isLoadModelFinished;
        public bool IsLoadFinished
        {
            get
            {
                return m_isLoadModelFinished; 
            }
        }

        /// <summary>
        /// Only the first call creates and loads the asset, because later calls find m_modelAsset
        /// already set. The scene object is built in OnLoadModelHandel, not here.
        /// </summary>
        public void LoadModel() {
            if (null == m_modelAsset) {
                m_modelAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Stage, "Taoshu");
                m_modelAsset.Load(OnLoadModelHandel);
            }
        }

        private void OnLoadModelHandel() {

            m_modelRoot = GameObject.Instantiate(m_modelAsset.Prefab) as GameObject;
            m_modelRoot.transform.localPosition = new Vector3(-200, 0, 0);
            m_modelRoot.transform.localRotation = Quaternion.identity;
            m_modelRoot.transform.localScale = Vector3.one;
            NGUITools.SetLayer(m_modelRoot, (int)CameraLayer.UIModel);
            // The model has its own camera, and its AudioListener is turned off because Unity
            // expects only one active listener in a scene.
            m_modelRoot.transform.Find("Camera").GetComponent<AudioListener>().enabled = false;

            // The effect starts hidden, so it only appears when ShowAnim is called.
            m_animObj = m_modelRoot.transform.Find("Taoshu_FX").gameObject;
            HideAnim();
            m_modelRoot.SetActive(true);
            m_isLoadModelFinished = true;
        }

        public void ShowAnim(System.Action cb) {
            if (m_animObj != null)
            {
                m_animObj.SetActive(true);
                // This class is not a MonoBehaviour, so the delay coroutine runs on the shared
                // UICoroutine host.
                UICoroutine.uiCoroutine.StartCoroutine(ShowAnimFinish(cb));
                
            }
          
        }

        IEnumerator ShowAnimFinish(System.Action cb)
        {
            // After 1.5 seconds the callback runs first, and then the effect is hidden.
            yield return new WaitForSeconds(1.5f);
            if (cb != null)
            {
                cb();
                HideAnim();
            }
        }

        public void HideAnim()
        {
            if (m_animObj != null)
            {
                m_animObj.SetActive(false);
            }
        }

        public void Dispose() {
            if (null != m_modelRoot) {
                GameObject.Destroy(m_modelRoot);
            }

            if (null != m_modelAsset) {
                m_modelAsset.Destroy();
            }

            // Reset so IsLoadFinished returns false once the model is disposed.
            m_isLoadModelFinished = false;
        }

    }
}
