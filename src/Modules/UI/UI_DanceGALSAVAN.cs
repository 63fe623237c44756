/*
 * Window for the GALSAVAN dance mode. It initialises its target panel when the window is shown and
 * tells the panel when the window is hidden. It also listens for a messenger event that plays a
 * sound and shows a challenge effect for two seconds. The effect prefab is loaded asynchronously
 * on the first event and instantiated under the effect root. Later events reuse that instance by
 * reactivating it.
 */
using Common;
using Common.Messenger;
using Dance.MusicTool;
using UnityEngine;

namespace Modules.UI
{
    public class UI_DanceGALSAVAN : UIWndBase
    {
        [SerializeField]
        private UI_GALSAVANTatget target;
        [SerializeField]
        private Transform m_effectRoot;
        private GALSAVANNoteController noteCtrl;
        [SerializeField]
        public AnimationCurve m_Curve;
        public UI_GALSAVANTatget GetTarget { get { return target; } }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            target.Init();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Added here and removed in RemoveMessage with the same event name and delegate, so
            // the handler stops firing once the window unregisters.
            Messenger.AddListener("ShowDanceChallengeEffect", OnShowUltimateChallengeEffect);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("ShowDanceChallengeEffect", OnShowUltimateChallengeEffect);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            target.OnHide();
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_galsavan;
        }

        private EffectAssetItem challengeAsset;
        private GameObject challengeObj;
        private void OnShowUltimateChallengeEffect()
        {
            // In couple dance the handler returns at once, so neither the sound nor the effect
            // plays.
            if(Common.AppInterface.DanceModule.DanceLogic.IsCoupleDance)
            {
                return;
            }
            AudioManager.PlayAudio("ultimatechallenge", eAudioChannel.Sound_UI);
            // challengeAsset is assigned before its load finishes. An event that arrives during
            // the load takes the else branch, finds challengeObj still null, and shows nothing.
            if (challengeAsset == null)
            {
                challengeAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_UltimateChallenge");
                challengeAsset.Load(() =>
                {
                    challengeObj = Object.Instantiate(challengeAsset.Prefab) as GameObject;
                    challengeObj.transform.parent = m_effectRoot;
                    challengeObj.transform.localPosition = Vector3.zero;
                    challengeObj.transform.localRotation = Quaternion.identity;
                    challengeObj.transform.localScale = Vector3.one;
                    challengeObj.SetActive(true);
                    NGUITools.SetLayer(challengeObj, (int)CameraLayer.NGUI);
                    // Hiding is scheduled by method name, so this string must match
                    // InvokHideChallenge exactly.
                    Invoke("InvokHideChallenge", 2f);
                });

            }
            else
            {
                if (challengeObj != null)
                {
                    challengeObj.SetActive(true);
                    Invoke("InvokHideChallenge", 2f);
                }
            }
        }
        private void InvokHideChallenge()
        {
            if (challengeObj != null)
            {
                challengeObj.SetActive(false);
            }
        }
    }
}
