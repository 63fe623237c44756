/*
 * Shows a touch particle effect wherever an NGUI click lands, reusing one instance that is loaded
 * once and parented to this object. Clicks before the load finishes are ignored, and the static
 * Ins lets other code call HideTouchEff.
 */
using System;
using JallaRa.Network.Utility;
using UnityEngine;
using ClientData;
using Common.Messenger;
using Common;

namespace Modules.UI
{
    public class UI_TouchEff : MonoBehaviour
    {
        public static UI_TouchEff Ins;

        private Transform touchTrans;
        private GameObject touchObj;
        private EffectAssetItem touchAsset;
        private Boolean isLoadFinish = false;
        private ParticleSystem[] allParticle;

        private void Awake()
        {
            UICamera.onClick += OnUICameraClick;
            touchAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_Touch");
            touchAsset.Load(OnLoadFinish);
            Ins = this;
        }

        private void OnDestroy()
        {
            UICamera.onClick -= OnUICameraClick;

            // The instance and asset are released only when the asset handle exists.
            if (touchAsset != null)
            {
                GameObject.Destroy(touchObj);
                touchObj = null;
                touchTrans = null;
                touchAsset.Destroy();
                touchAsset = null;
            }
            Ins = null;
        }

        private void OnLoadFinish()
        {
            isLoadFinish = true;
            // The instance starts hidden, with scale and rotation reset after parenting.
            touchObj = GameObject.Instantiate(touchAsset.Prefab) as GameObject;
            touchTrans = touchObj.transform;
            touchTrans.parent = this.transform;
            touchTrans.localScale = Vector3.one;
            touchTrans.localRotation = Quaternion.identity;
            touchObj.SetActive(false);
        }

        private void OnUICameraClick(GameObject go)
        {
            if (isLoadFinish)
            {
                // Converts the last event's screen position into world space, using the camera
                // that renders this object's layer.
                touchTrans.position = UICamera.FindCameraForLayer(gameObject.layer).GetComponent<Camera>().ScreenToWorldPoint(UICamera.lastEventPosition);
                // Toggling off and then on restarts the effect, even if it is still active from
                // the previous click.
                touchObj.SetActive(false);
                touchObj.SetActive(true);
            }
        }
        public void HideTouchEff()
        {
            if (touchObj != null)
            {
                touchObj.SetActive(false);
            }
        }

    }
}
