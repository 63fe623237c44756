/*
 * Play restarts the circle tween. When the tween finishes, a sound effect plays and a boom effect
 * restarts. Awake loads the boom prefab through a callback and places a hidden instance under this
 * object; a tween that finishes before that instance exists plays only the sound. OnDestroy
 * releases the asset and the audio entry set up in Awake.
 */
using UnityEngine;
using Common;

namespace Modules.UI
{
    public class UI_SingleNote_Adjust : MonoBehaviour
    {
        //  点击反馈动效
        [SerializeField]
        public TweenScale tweenScale_circle;

        EffectAssetItem boomEffAsset;
        GameObject objBoom;

        int audioIndex = -1;

        private void Awake()
        {
            tweenScale_circle.SetOnFinished(OnTweenFinished);
            // Kept disabled so the tween does not run until Play starts it.
            tweenScale_circle.enabled = false;

            // 释放 boom 特效
            boomEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_common");
            boomEffAsset.Load(delegate ()
            {
                objBoom = Instantiate(boomEffAsset.Prefab) as GameObject;
                objBoom.AddComponent<UIParticlesEffectAutoSort>();
                objBoom.transform.parent = transform;
                objBoom.transform.localPosition = Vector3.zero;
                objBoom.transform.localRotation = UnityEngine.Quaternion.identity;
                objBoom.transform.localScale = Vector3.one;
                objBoom.SetActive(false);
            });

            AudioManager.InitAndroidAudio("single_normal");

        }

        void OnDestroy()
        {
            if (boomEffAsset != null)
            {
                boomEffAsset.Destroy();
                boomEffAsset = null;
            }

            AudioManager.DeleteAndroidAudio("single_normal");
        }

        public void Play()
        {
            tweenScale_circle.ResetToBeginning();
            tweenScale_circle.PlayForward();
        }

        void OnTweenFinished()
        {
            AudioManager.PlayAndroidAudio("single_normal", eAudioChannel.Sound_Effect);
            if (objBoom != null)
            {
                objBoom.SetActive(false);
                // Turning the effect off and on again restarts it, even if it is still showing
                // from the previous hit.
                objBoom.SetActive(true);
            }
        }
    }
}
