/*
 * Switches a player's footprint trail on and off as its character state changes. RegisterMessage
 * subscribes onChangeState to the state controller, and each transition either starts CurrentTrack
 * with a gap that depends on the movement kind or shuts it. CurrentTrack is assigned from outside;
 * when it is null, TrackBegin and TrackShut do nothing.
 */
using Dance.Behavior;
using ClientData;
using NewPlayer;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Dance.Behavior
{
    public class TrackStateControl
    {
        public Player PlayerCtrl;

        /// <summary>
        /// Fly prints every 0.2 units; run, ride and flight moves every 0.4; walk every 0.48.
        /// defaultGap applies when TrackBegin is called with no argument.
        /// </summary>
        private const float defaultGap = 0.4f; //足迹的间隔
        private const float flyGap = 0.2f;
        private const float runGap = 0.4f;
        private const float walkGap = 0.48f;

        //移动 || 奔跑 || 游泳
        public PlayerTrack CurrentTrack; //玩家移动状态下的足迹
        public bool isShowTrackParticle = true;

        public TrackStateControl(Player player)
        {
            PlayerCtrl = player;
        }


        /// <summary>
        /// Call once, after the stateController exists; each further call adds another
        /// subscription.
        /// </summary>
        public void RegisterMessage()
        {
            if (PlayerCtrl != null)
            {
                PlayerCtrl.stateController.OnstateChanged += onChangeState;
            }
        }

        public void onChangeState(CharacterState currState, CharacterState newstate)
        {
            // Other players' trails are shut when the track setting is off; the local player's
            // trail ignores that setting.
            if (PlayerCtrl.RoleId != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID && !CSingleton<ClientSetting>.Singleton.GetTrackShow())
            {
                TrackShut();
                return;
            }

            // With no previous state, or with particles turned off, the trail is shut whatever the
            // new state is.
            if (currState == null || !isShowTrackParticle)
            {
                TrackShut();
                return;
            }

            eCharState newState = newstate.State;

            // A change to the same state kind does nothing.
            if (currState.State != newState)
            {
                if (currState.State == eCharState.Idle)
                {
                    // From Idle, only movement kinds start a trail; checkStateBegin ignores other
                    // kinds, so the trail keeps its previous on/off setting.
                    checkStateBegin(newState);
                }

                else if (currState.State == eCharState.Walk || currState.State == eCharState.Run || currState.State == eCharState.Fly || currState.State == eCharState.RideMove || currState.State == eCharState.FlightMove)
                {
                    // From a moving state, only a resting kind shuts the trail. A move-to-move
                    // change, for example Walk to Run, keeps the trail running with its old gap.
                    switch (newState)
                    {
                        case eCharState.Idle:
                        case eCharState.Hover:
                        case eCharState.RideIdle:
                        case eCharState.FlightHover:
                            {
                                TrackShut();
                            }
                            break;
                    }
                }
                else
                {
                    // From any other state, a movement kind starts the trail and anything else
                    // shuts it.
                    switch (newState)
                    {
                        case eCharState.Walk:
                        case eCharState.Run:
                        case eCharState.Fly:
                        case eCharState.RideMove:
                        case eCharState.FlightMove:
                            {
                                checkStateBegin(newState);
                            }
                            break;
                        default:
                            TrackShut();
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// Ride and flight moves share the run gap; non-movement kinds start nothing.
        /// </summary>
        private void checkStateBegin(eCharState state)
        {
            if (state == eCharState.Walk)
            {
                TrackBegin(walkGap);
            }
            else if (state == eCharState.Run)
            {
                TrackBegin(runGap);
            }
            else if (state == eCharState.Fly)
            {
                TrackBegin(flyGap);
            }
            else if (state == eCharState.RideMove)
            {
                TrackBegin(runGap);
            }
            else if (state == eCharState.FlightMove)
            {
                TrackBegin(runGap);
            }
        }
        
        public void TrackBegin(float defaultgap = defaultGap)
        {
            if (CurrentTrack != null)
            {
                CurrentTrack.trackBegin(defaultgap);
            }
        }

        public void TrackShut()
        {
            if (CurrentTrack != null)
            {
                CurrentTrack.trackShut();
            }
        }
    }
}
