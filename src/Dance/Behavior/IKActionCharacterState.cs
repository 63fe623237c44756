/*
 * Base for character states that drive an inverse-kinematics patch. Entering the state fetches or
 * creates a named IKActionPatch on the player object, each update passes it the controller's
 * current state and a normalized time, and leaving the state calls its Exit. Subclasses supply the
 * patch name, the time and what to do once the patch is available, and can turn IK off through
 * NeedIk.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public abstract class IKActionCharacterState : CharacterState
    {
        protected IKActionPatch IKPatch { get; set; }
        protected abstract string IKPathcName { get; }
        protected abstract float NomalizedTime { get; }
        protected virtual bool NeedIk
        {
            get { return true; }
        }

        public IKActionCharacterState(eCharState state) : base(state)
        {
        }

        public override void Enter()
        {
            base.Enter();
            StartIK();
        }

        public override void Update()
        {
            base.Update();

            if (IKPatch != null)
            {
                UpdateIK();
            }
        }

        public override void Exit()
        {
            base.Exit();
            EndIK();
        }
        private void StartIK()
        {
            if (!NeedIk)
            {
                return;
            }
            // The patch arrives through a callback. Until the callback runs, IKPatch stays unset
            // and Update skips the IK step.
            IKActionPatch.GetOrCreate(this.PlayerCtrl.gameObject, IKPathcName, (IKActionPatch p) =>
            {
                IKPatch = p;

                if(p != null)
                {
                    EnterIK(p);
                }
            });
        }

        private void UpdateIK()
        {
            if (IKPatch != null)
            {
                IKPatch.Execute(this.PlayerCtrl.stateController.CurrState.State, NomalizedTime);
            }
        }

        protected virtual void EndIK()
        {
            if (IKPatch != null)
            {
                IKPatch.Exit();
            }
        }

        protected abstract void EnterIK(IKActionPatch patch);
    }
}
