/*
 * Loads a boss model asynchronously and drives its legacy Animation clips from a small state
 * machine. SetBossState records the state and an optional target duration, then plays the matching
 * clip. PlayAnimation scales the clip speed so that the clip fills that duration. Update returns
 * the boss to idle once a simple-attack clip stops, while other states hold until they are set
 * again. The class also converts the boss position into UI camera space and releases the model
 * asset and instance on Dispose.
 */
using System;
using Common;
using UnityEngine;

namespace SpriteBattle
{
    /// <summary>
    /// boss控制类
    /// </summary>
    public class BossCtrl
    {
        private Animation animation;
        private AnimationState animState;
        private BossState bossState = BossState.None;
        /// <summary>
        /// Shared by PlayAnimation and the finished-attack check in Update, so both use the same
        /// clip name.
        /// </summary>
        private const string AniAtk = "attack";

        public enum BossState
        {
            None,
            SimpleAtk,
            SkillAtk,
            Die
        }

        private ModelAssetItem modelAssetItem;
        private float aniStartPlay = 0;
        private eBattleBossAnimationState curAnimState;

        public BossCtrl(string loadAssetName)
        {
            bossAssetName = loadAssetName;
        }

        public  GameObject gameObject { get; set; }

        private string bossAssetName = "";
        /// <summary>
        /// Instantiates the model at position, turned 180° about Y and scaled to 1.5. finishAction
        /// runs only after gameObject and animation are assigned.
        /// </summary>
        public void BeginLoad(Action finishAction, Vector3 position)
        {
            modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelSpirit, bossAssetName);
            modelAssetItem.Load(() =>
            {
                gameObject = UnityEngine.Object.Instantiate(modelAssetItem.Prefab, position, Quaternion.Euler(0, 180, 0)) as GameObject;
                animation = gameObject.GetComponent<Animation>();
                gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                finishAction();

            });
        }
        private Vector3 uiPos = Vector3.zero;

        /// <summary>
        /// Projects through the main camera to screen space and back through the UI camera, with z
        /// flattened to 0. Vector3.zero marks "not yet computed", so the value is computed once and
        /// does not follow later moves.
        /// </summary>
        public Vector3 UIPositon()
        {
            if (uiPos == Vector3.zero)
            {
                uiPos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
                uiPos = UICamera.currentCamera.ScreenToWorldPoint(uiPos);
                uiPos.z = 0f;
            }
            return uiPos;
        }

        public Vector3 LocalCenterPos()
        {
            // Offset of 2 up and 2 toward -z in the parent's space.
            return gameObject.transform.localPosition+new Vector3(0, 2, -2);
        }

        public bool Speed(float speed)
        {
            // False until some clip has been played.
            if (animState == null)
            {
                return false;
            }
            animState.speed = speed;
            return true;
        }

        public void Update()
        {
            // Only a simple attack returns to idle by itself.
            if (bossState == BossState.SimpleAtk)
            {
                if (animation != null && (!animation.IsPlaying(AniAtk)))
                {
                    SetBossState(BossState.None);
                }
            }
        }

        //动画时间为-1时使用默认动画时间；
        private float animEndTime = -1;
        public void SetBossState(BossState state,float animTime=-1)
        {
            bossState = state;
            aniStartPlay = 0;
            // Stored for PlayAnimation, which reads it when scaling the clip speed.
            animEndTime = animTime;
            switch (state)
            {
                case BossState.None:
                    IdleState();
                    break;
                case BossState.SimpleAtk:
                    AtkState();
                    break;
                case BossState.SkillAtk:
                    SkillAtkState();
                    break;
                case BossState.Die:
                    DieState();
                    break;
                default:
                    break;
            }
        }

        private void IdleState()
        {
            PlayAnimation(eBattleBossAnimationState.idle);
        }
        private void DieState()
        {
            PlayAnimation(eBattleBossAnimationState.die);
        }

        private void AtkState()
        {
            PlayAnimation(eBattleBossAnimationState.simpleAtk);
        }

        private void SkillAtkState()
        {
            PlayAnimation(eBattleBossAnimationState.skillAtk);
        }



        public eBattleBossAnimationState CurAnimState
        {
            get
            {
                return curAnimState;
            }

            set
            {
                curAnimState = value;
            }
        }

        public void PlayAnimation(eBattleBossAnimationState state)
        {
            // Unity's null check makes this a no-op before the model has loaded, and curAnimState
            // is then left unchanged.
            if (!animation)
            {
                return;
            }
            string name = "";
            switch (state)
            {
                case eBattleBossAnimationState.idle:
                    name = "idle";
                    break;
                case eBattleBossAnimationState.simpleAtk:
                    name = AniAtk;
                    break;
                case eBattleBossAnimationState.skillAtk:
                    name = "skill";
                    break;
                // Freeze is reachable only by calling PlayAnimation directly; no BossState maps to
                // it.
                case eBattleBossAnimationState.freeze:
                    name = "hit";
                    break;
                case eBattleBossAnimationState.die:
                    name = "die";
                    break;
                default:
                    break;

            }
            animation.Play(name);
            animState = animation[name];

            // Speed is clip length divided by target time: a 2 s clip with animEndTime 0.5 plays
            // at speed 4, and a target of -1 plays at speed 1. A direct call reuses the
            // animEndTime left by the last SetBossState.
            animState.speed = animEndTime >0 ? animState.length / animEndTime : 1;
            curAnimState = state;
        }


        public void Dispose()
        {
            //清空animEndTime
            animEndTime = -1;
            if (modelAssetItem != null)
            {
                modelAssetItem.Destroy();
            }
            if (gameObject != null)
            {
                GameObject.Destroy(gameObject);
            }
        }

    }
}
