/*
 * Drives a battle character through a small state machine where ChangeStateMachine runs the entry
 * method for the requested state. Each entry method starts a battle animation through DoBattleAni,
 * and several attach completion callbacks that call ChangeStateMachine again, so ShowTime leads to
 * ShowTimeAtk, ShowTimeEnd leads to SingleAtk, and SkillAtkStart leads to SkillAtk, then
 * SkillAtkEnd, then SingleAtk. The battle room given to the constructor supplies the stage root,
 * effect controller, boss transform and sound used by these states. A skill stiffness timer kept
 * in a field can force SkillAtkEnd and is cleared on most transitions.
 */
using Dance;
using Dance.Behavior;
using Common;
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using System;
using Room;
using SpriteBattle;

namespace NewPlayer
{
    public class BattlePlayer : Player
    {
        public enum EStateMachine
        {
            None,
            SingleAtk,
            SkillAtkStart,
            SkillAtk,
            SkillAtkEnd,
            ShowTime,
            ShowTimeAtk,
            ShowTimeEnd,
            Die,
            DieIdle
        };
        /// <summary>
        /// Last state passed to ChangeStateMachine, written only after that state's entry method
        /// has run.
        /// </summary>
        private EStateMachine stateMachine;
        private float simpleSpeed;
        /// <summary>
        /// The getter subtracts 0.05 from the stored value, so setting 1.0 reads back 0.95;
        /// SingleAtk passes this value to DoBattleAni for the normal attack.
        /// </summary>
        public float SimpleSpeed { 
            get {
                return simpleSpeed - 0.05f;
            } 
            set
            {
                simpleSpeed = value;
            }
        }
        public EStateMachine StateMachine { get { return stateMachine; } }
        private SpiritBattleRoom battleRoom;

        private BattleNormalAtkState battleNormalAtkState;

        private BattleEffectModes roleShowTimeEffect;
        private BattleEffectModes roleShowTimeEffect1;
        Timer timer;

        private Vector3 uiPos = Vector3.zero;
        /// <summary>
        /// Converts the world position to screen space with the main camera, then back to world
        /// space with the current UI camera, and flattens z to 0. The result is cached while it is
        /// nonzero, so later movement is not reflected, and a result of exactly zero is recomputed
        /// on every read.
        /// </summary>
        public Vector3 UIPositon
        {
            get {
                if (uiPos == Vector3.zero)
                {
                    uiPos = Camera.main.WorldToScreenPoint(this.Postion);
                    uiPos = UICamera.currentCamera.ScreenToWorldPoint(uiPos);
                    uiPos.z = 0;
                }
                return uiPos;
            }
        }

        public Vector3 Postion { get { return gameObject.transform.position; } }

        #region 位置信息
        /// <summary>
        /// Rate passed to every DoBattleAni call, so a change through Speed affects only animations
        /// started afterwards.
        /// </summary>
        private float aniSpeed = 1f;
        /// <summary>
        /// Fixed offset from the local position, used as the anchor for the first ShowTime effect.
        /// </summary>
        public Vector3 LocalHandPos()
        {
            return gameObject.transform.localPosition + new Vector3(-0.2f, 0.4f, 1);
        }

        public Vector3 ToTargerLocal(Transform target)
        {
            return target.InverseTransformPoint(gameObject.transform.position);
        }

        /// <summary>
        /// Position in the stage root's local space, the same conversion SingleAtk uses for its
        /// effect start point.
        /// </summary>
        public Vector3 ToSatePostion
        {
            get
            {
                return battleRoom.StageRoot.InverseTransformPoint(Postion);
            }
        }
        #endregion
        public BattlePlayer(uint modelIndex, List<string> animations, SpiritBattleRoom battleRoom) : base(modelIndex, animations)
        {
            this.battleRoom = battleRoom;
        }

        /// <summary>
        /// Builds one DiscolorCustomData per dictionary key, so an empty dictionary loads with an
        /// empty list, and then invokes the callback when BeginLoad completes.
        /// </summary>
        public void LoadModel(Action callback, Dictionary<uint, JallaRa.ItemDiscolor> cloths,bool addCollider = false,ClientSpiritData curLeadingSpirit = null)
        {
            List<DiscolorCustomData> discolors = new List<DiscolorCustomData>();
            foreach (var cloth in cloths.Keys)
            {
                DiscolorCustomData discolorCustomData = new DiscolorCustomData()
                {
                    itemId = cloth,
                    discolor = cloths[cloth]
                };
                discolors.Add(discolorCustomData);
            }
            BeginLoad(() => 
            { 
                callback(); 
            }, discolors,addCollider,curLeadingSpirit);
        }

        /// <summary>
        /// Every enum value has a case here, and skillId is used only by SkillAtkStart.
        /// </summary>
        public void ChangeStateMachine(EStateMachine state,uint skillId = 0)
        {

            // Clearing the skill stiffness timer on every transition except into SkillAtk keeps a
            // pending timer from forcing SkillAtkEnd after the player has already moved to another state.
            if (state != EStateMachine.SkillAtk)
            {
                RemoveTimer();
            }
            switch (state)
            {
                case EStateMachine.None:
                    IdleState();
                    break;
                case EStateMachine.SingleAtk:
                    SingleAtk();
                    break;
                case EStateMachine.ShowTime:
                    ShowTimeState();
                    break;
                case EStateMachine.ShowTimeAtk:
                    ShowTimeAtk();
                    break;
                case EStateMachine.ShowTimeEnd:
                    ShowTimeEnd();
                    break;
                case EStateMachine.SkillAtkStart:
                    SkillAtkStart(skillId);
                    break;
                case EStateMachine.SkillAtk:
                    SkillAtk();
                    break;
                case EStateMachine.SkillAtkEnd:
                    SkillAtkEnd();
                    break;
                case EStateMachine.Die:
                    DieState();
                    break;
                case EStateMachine.DieIdle:
                    DieIdleState();
                    break;
            }
            // While an entry method runs, stateMachine still holds the previous state, and
            // callbacks registered during entry read the new state when they fire later.
            stateMachine = state;
        }

        /// <summary>
        /// Stores the rate for animations started later and returns false in every case.
        /// </summary>
        public  bool Speed(float speed)
        {
            this.aniSpeed = speed;
            return false;
        }

        #region 状态机
        private void IdleState()
        {
             DoBattleAni(Player.eSpiritBattleState.Idle,-1,aniSpeed);
        }

        /// <summary>
        /// The start-animation callback moves on to ShowTimeAtk only if the state is still
        /// ShowTime, so a transition made in between, such as ShowTimeEnd, suppresses it. Each
        /// effect is created only while its field is null, so re-entering ShowTime does not stack
        /// duplicates.
        /// </summary>
        private void ShowTimeState()
        {
            (DoBattleAni(eSpiritBattleState.BattleShowTimeQiShou, -1, aniSpeed) as BattleShowTimeQiShouState).animFinish = () => {
                    if (stateMachine == EStateMachine.ShowTime)
                    {
                        ChangeStateMachine(EStateMachine.ShowTimeAtk);
                    }
            };
            
            if (roleShowTimeEffect == null) 
            {
                roleShowTimeEffect = battleRoom.battleEffectCtrl.PlayEffect("skillfx_shoujixinxin_006", battleRoom.StageRoot, LocalHandPos());
            }
            if (roleShowTimeEffect1 == null)
            {
                roleShowTimeEffect1 = battleRoom.battleEffectCtrl.PlayEffect("skillfx_shoujixinxin_007", battleRoom.StageRoot, gameObject.transform.localPosition);
            }
        }

        private void ShowTimeAtk()
        {
            DoBattleAni(Player.eSpiritBattleState.BattleShowTimeIdle, -1, aniSpeed);
        }

        /// <summary>
        /// After the end animation the state always returns to SingleAtk. Both effects are disposed
        /// under the names they were played with, and the fields are nulled so the next ShowTime
        /// recreates them.
        /// </summary>
        private void ShowTimeEnd()
        {
            (DoBattleAni(eSpiritBattleState.BattleShowTimeJieShu, -1, aniSpeed) as BattleShowTimeJieShuState).animFinish = () => {
                    ChangeStateMachine(EStateMachine.SingleAtk);
            };
            if (roleShowTimeEffect != null)
            {
                battleRoom.battleEffectCtrl.DisposeEffect("skillfx_shoujixinxin_006", roleShowTimeEffect);
                roleShowTimeEffect = null;
            }
            if (roleShowTimeEffect1 != null)
            {
                battleRoom.battleEffectCtrl.DisposeEffect("skillfx_shoujixinxin_007", roleShowTimeEffect1);
                roleShowTimeEffect1 = null;
            }
        }

        private void DieState()
        {
            DoBattleAni(Player.eSpiritBattleState.BattleFaild, -1, aniSpeed);
        }

        private void DieIdleState()
        {
            DoBattleAni(Player.eSpiritBattleState.BattleFaildIdle, -1, aniSpeed);
        }

        /// <summary>
        /// The attack ratio comes from the animation config looked up by animation name and
        /// PlayerSex, so an f_Ratio of 50 gives 0.5.
        /// </summary>
        private void SingleAtk()
        {
            battleNormalAtkState = DoBattleAni(Player.eSpiritBattleState.BattleNormalAtk, SimpleSpeed, aniSpeed) as BattleNormalAtkState;
            Item_t_spirit_skill_animation config = Config_t_spirit_skill_animation.Singleton.GetConfig(battleNormalAtkState.animName, (byte)PlayerSex);
            battleNormalAtkState.attackRatio = config.f_Ratio / 100f;
            // The start point is fixed when the state is entered, but the boss target position is
            // read again on each attack callback, lifted 1.2 units.
            Vector3 effectStartPos = battleRoom.StageRoot.InverseTransformPoint(Postion) + new Vector3(0.174f, 1.247f, 0.580f);
            battleNormalAtkState.attackOnceAct = () =>
            {
                battleRoom.battleEffectCtrl.PlayEffect("skillfx_player_attack_001", battleRoom.StageRoot, effectStartPos,
                    battleRoom.bossCtrl.gameObject.transform.localPosition + new Vector3(0, 1.2f, 0), 0.3f, () => { });
                battleRoom.battleSound.Play(BattleSound.SoundType.NormalAtk);
            };
        }

        /// <summary>
        /// Stiffness is configured in milliseconds, so an f_SkillStiff of 1500 arms a 1.5 second
        /// timer. ChangeStateMachine has already removed any earlier timer before this one is
        /// created.
        /// </summary>
        private void SkillAtkStart(uint skillId)
        {
            float stiffTime = Config_t_spirit_skill.Singleton.GetConfig(skillId).f_SkillStiff / 1000f;
            timer = TimerManager.AddTimerReturn(stiffTime, () =>
            {
                // The timer forces SkillAtkEnd only from SkillAtkStart or SkillAtk. A move into
                // SkillAtk does not clear the timer, so it can still end the skill once its time
                // runs out.
                if(stateMachine == EStateMachine.SkillAtk || stateMachine == EStateMachine.SkillAtkStart)
                {
                    ChangeStateMachine(EStateMachine.SkillAtkEnd);
                }
            });
            (DoBattleAni(Player.eSpiritBattleState.BattleSkillAtkStart, -1, aniSpeed) as BattleSkillAtkStartState).finishOnceAct = () =>
            {
                ChangeStateMachine(EStateMachine.SkillAtk);
            };
            battleRoom.PlaySkillEffect(skillId, battleRoom.bossCtrl.gameObject.transform.localPosition);
        }

        private void SkillAtk()
        {
            DoBattleAni(Player.eSpiritBattleState.BattleSkillAtk, -1, aniSpeed);
        }

        /// <summary>
        /// Entering this state clears the stiffness timer through ChangeStateMachine, and when the
        /// end animation finishes the state returns to SingleAtk.
        /// </summary>
        private void SkillAtkEnd()
        {
            (DoBattleAni(Player.eSpiritBattleState.BattleSkillAtkEnd, -1, aniSpeed) as BattleSkillAtkEndState).finishOnceAct = () =>
            {
                ChangeStateMachine(EStateMachine.SingleAtk);
            };

        }

        /// <summary>
        /// Nulling the field after removal makes repeated calls do nothing.
        /// </summary>
        void RemoveTimer()
        {
            if(timer != null)
            {
                TimerManager.Remove(timer);
                timer = null;
            }
        }
        #endregion
    }
}
