/*
 * Window for the witch challenge intro animation. PlayAnimation restarts the action runner and
 * stores a callback. When the runner finishes, the warning root is shown, and 2 seconds later
 * AnimationFinished hides txRoot and runs the callback. OnShowWnd sets the white overlay alpha to
 * 0 and hides the warning, and PlayWhiteAnim sets the overlay to full alpha and plays its tween
 * forward.
 */
using Common;
using Common.Messenger;
using Modules;
using Modules.UI;
using Room;
using System;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_SpiritChallengeWitchWnd : UIWndBase
    {
        [SerializeField]
        private UIAnimation.Actions.ActionRunner animRunner;
        [SerializeField]
        private GameObject warningRoot;
        [SerializeField]
        private GameObject txRoot;
        [SerializeField]
        private TweenAlpha taWhite;

        private Action OnAnimFinished;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_challenge_witch;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Subscribed once when the window awakes, so each finished run calls
            // OnFinishActionRunner.
            animRunner.OnFinishedAllActionsEvent += OnFinishActionRunner;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            taWhite.value = 0;
            warningRoot.SetActive(false);


            
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
        public void PlayAnimation(Action action)
        {
            // Stopping first lets a second call restart the sequence from the beginning.
            animRunner.Stop();
            animRunner.Run();
            OnAnimFinished = action;
        }
        private void OnFinishActionRunner()
        {
            warningRoot.SetActive(true);
            // Invoke finds the method by name, so the string must match AnimationFinished exactly.
            Invoke("AnimationFinished", 2f);
        }
        private void AnimationFinished()
        {
            txRoot.SetActive(false);
            // The callback is optional; only the last one passed to PlayAnimation is run.
            if (OnAnimFinished != null)
            {
                OnAnimFinished();
            }
        }


        public void PlayWhiteAnim()
        {
            taWhite.value = 1;
            taWhite.PlayForward();
        }
    }
}
