/*
 * Holds one character's current and previous CharacterState and drives them. Update and LateUpdate
 * pass each frame on to the current state. ChangeState runs the handover in a fixed order: exit
 * the old state, dispose the one before it, notify listeners, then enter the new one. On each
 * change the new state gets PlayerCtrl and a reference back to this controller, so it can reach
 * the player and request its own successor. The animation helpers forward to the player, and
 * PlayOnceCostumesAnim chains a prepare callback into a switch to the costumes state.
 */
using System;
using UnityEngine;

namespace Dance.Behavior
{
    public class CharacterStateController
    {
        public NewPlayer.Player PlayerCtrl;

        private CharacterState currState;
        /// <summary>
        /// Only one previous state is kept. When it is replaced it is disposed, so states older
        /// than one change are released.
        /// </summary>
        private CharacterState lastState;

        /// <summary>
        /// Raised with (old, new) before the new state becomes current and is entered. On the first
        /// change, old is null.
        /// </summary>
        public event Action<CharacterState, CharacterState> OnstateChanged;

        public void ClearMessage()
        {
            // Removes every subscriber at once, not just one.
            OnstateChanged = null;
        }

        public CharacterStateController(NewPlayer.Player player)
        {
            this.PlayerCtrl = player;
        }
        public CharacterState CurrState { get { return currState; } }
        public CharacterState LastState { get { return lastState; } }

        /// <summary>
        /// Set at the start of ChangeState so the exiting state can see its successor, and cleared
        /// in every LateUpdate. It is therefore non-null only during the frame of a change.
        /// </summary>
        public CharacterState NextState { get; private set; }

        public void Update()
        {
            if (currState != null)
            {
                currState.Update();
            }
        }

        public void LateUpdate()
        {
            if(currState != null)
            {
                currState.LateUpdate();
            }
            NextState = null;
        }

        public void ChangeState(CharacterState newState)
        {
            if(newState == null)
            {
                Debug.LogError("State Not Exist");
                return;
            }

            NextState = newState;
            newState.PlayerCtrl = this.PlayerCtrl;
            newState.Controller = this;

            // The outgoing state's Exit runs before the event and before the new state's Enter, so
            // the old state has finished before the new one starts.
            if(currState != null)
            {
                currState.Exit();
                if(lastState != null)
                {
                    lastState.Dispose();
                }

                lastState = currState;
            }

            if(OnstateChanged != null)
            {
                OnstateChanged(currState,newState);
            }

            currState = newState;
            currState.Enter();
        }

        public void PrepareAnim(string animName, System.Action callback)
        {
            PlayerCtrl.PrepareAnim(animName, callback);
        }

        public AnimationState CharacterCrossAnim(string animName, float fadeLength = 0f)
        {
            return PlayerCtrl.CharacterCrossAnim(animName, fadeLength);
        }

        public string GetUsingCostumesAnimName(NewPlayer.eCostumesAnimType animType, string originName)
        {
            return PlayerCtrl.GetUsingCostumesAnimName(animType, originName);
        }

        public bool IsUsingCostumesAnim(NewPlayer.eCostumesAnimType animType)
        {
            return PlayerCtrl.IsUsingCostumesAnim(animType);
        }

        /// <summary>
        /// 播放Costumes的单次动画，需要prepare
        /// </summary>
        public void PlayOnceCostumesAnim(string animName)
        {
            // Runs when the clip is prepared. A clip that is already playing is rewound to 0, so
            // the one-shot restarts from its first frame instead of blending in from mid-clip.
            this.PrepareAnim(animName, ()=> 
            {
                if (this.PlayerCtrl.CharacterAim.IsPlaying(animName))
                {
                    this.PlayerCtrl.CharacterAim[animName].time = 0;
                }
                this.CharacterCrossAnim(animName);
                var state = CharacterStateFactory.GetCostumesAnimState(animName);
                this.ChangeState(state);
            });
        }

        public void PlayOnceOptionalAnimState(string animName)
        {
            PlayerCtrl.PlayOnceOptionalAnimState(animName);
        }
    }
}
