/*
 * Base class for the card animation states. On Enter it crossfades to the clip each subclass names
 * through AnimName and keeps the result as AnimState. It gives the IK base a patch name built from
 * the card id and reads the clip's normalized time. Face-to-face IK starts only in the begin and
 * couple states, and IK ends according to the card's anim type.
 */
using UnityEngine;

namespace Dance.Behavior
{
    public abstract class CharacterCardAnimState : IKActionCharacterState
    {
        public AnimationCard Card { get; set; }

        protected AnimationState AnimState { get; private set; }

        protected override string IKPathcName
        {
            // e.g. card id 12 gives "Card_12"; with no card the name is empty.
            get { return Card != null ? "Card_" + Card.CardID.ToString() : string.Empty; }
        }

        protected abstract string AnimName { get; }

        protected override float NomalizedTime
        {
            get
            {
                // Zero before the clip starts, or when no clip state was returned.
                if (AnimState == null) return 0.0f;
                return AnimState.normalizedTime;
            }
        }

        public CharacterCardAnimState(eCharState state) : base(state)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // The result can be null; subclasses check AnimState before timing against it.
            AnimState = PlayerCtrl.CharacterCrossAnim(AnimName);
        }

        public override void Exit()
        {
            base.Exit();
        }

        protected override void EnterIK(IKActionPatch patch)
        {
            if (patch != null)
            {
                if ((State == eCharState.AskerCardAnimBegin || State == eCharState.ReceiveCardAnimBegin)
                    || (State == eCharState.AskerCoupleAnimIdle || State == eCharState.ReceiveCoupleAnimIdle)
                    || (State == eCharState.AskerCoupleAnimOnce || State == eCharState.ReceiveCoupleAnimOnce))
                {
                    // Asker-side states pass true and receiver-side states pass false, so each
                    // side takes its own role in the facing patch.
                    bool isFacePlayer1  = State == eCharState.AskerCardAnimBegin ||
                                         State == eCharState.AskerCoupleAnimIdle ||
                                         State == eCharState.AskerCoupleAnimOnce;
                    GameObject curPlayerObject = PlayerCtrl.gameObject;
                    // With no partner the patch receives a null target.
                    GameObject targetPlayerObject = PlayerCtrl.HasCardPartner ? PlayerCtrl.PlayingCardPartner.gameObject : null;

                    patch.Begin(isFacePlayer1, curPlayerObject, targetPlayerObject);
                }
            }
        }

        protected override void EndIK()
        {
            if (IKPatch != null)
            {
                // One-shot cards end IK in every state; looping cards end it only in the end
                // states and the couple idle states.
                if (Card.AnimType == eCardAnimType.Once)
                {
                    IKPatch.Exit();
                }
                else if (State == eCharState.AskerCardAnimEnd ||
                         State == eCharState.ReceiveCardAnimEnd ||
                         State == eCharState.AskerCoupleAnimIdle ||
                         State == eCharState.ReceiveCoupleAnimIdle)
                {
                    IKPatch.Exit();
                }
            }
        }
    }
}
