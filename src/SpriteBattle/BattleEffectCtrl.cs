/*
 * Preloads battle effect prefabs and pools their instances by effect name. Init starts loading
 * thirteen fixed effects plus every name passed in, counts completions, and calls the finish
 * action when the count reaches the expected total. PlayEffect takes an idle instance from the
 * name's queue or instantiates a new one and places it under a parent. The overloads return that
 * instance to the pool when a tween or a timer ends. DisposeEffect requeues an instance hidden,
 * ClearEffectObj drops a name's pool, and DestroyAllAssets releases the loaded assets.
 */
using System;
using System.Collections.Generic;
using Common;
using NewPlayer;
using UnityEngine;

namespace SpriteBattle
{
    /// <summary>
    /// 战斗中的特效控制类；
    /// </summary>
    public class BattleEffectCtrl
    {
        /// <summary>
        /// Loaded asset per effect name; PlayEffect refuses any name that is not a key here.
        /// </summary>
        private Dictionary<string, EffectAssetItem> dir_EffectAssetItems = new Dictionary<string, EffectAssetItem>();
        /// <summary>
        /// Idle instances per effect name. The queue for a name is created on its first play, so
        /// DisposeEffect accepts only names that have been played.
        /// </summary>
        private Dictionary<string, Queue<BattleEffectModes>> dir_EffectQueues = new Dictionary<string, Queue<BattleEffectModes>>();

        //攻击特效;
        public const string Str_simpleAtk = "skillfx_player_attack_001";

        public const string Str_hitEffect = "skillfx_player_attack_002";
        //技能一特效;
        public const string Str_skill_shifatexiao = "skillfx_player_skill_001";
        //技能能量特效;
        public const string Str_showtime_energy = "UIFX_zhandoushowtime_003";
        //技能前置特效;
        public const string Str_showtime_before = "UIFX_zhandoushowtime_001";
        //技能特效;
        public const string Str_showtime_atk = "UIFX_zhandoushowtime_002";
        //技能警告特效;
        public const string Str_showtime_warning = "uifx_warning_001";
        #region 抓星星特效
        //星星移动特效[需要特效类型];
        public const string Str_CatchStar_StarMoveEff = "uifx_shoujixinxin_001";
        
        public const string Str_CatchStar_StarEndBoomEff = "uifx_shoujixinxin_002";
        
        public const string Str_CatchStar_CloseEff = "skillfx_shoujixinxin_005";
        #endregion

        public const string Str_death_die = "skillfx_boss_death_001";
        public const string Str_showtime_hand = "skillfx_shoujixinxin_006";
        public const string Str_showtime_foot = "skillfx_shoujixinxin_007";

        /// <summary>
        /// 初始化时，需要加载的特效数量
        /// </summary>
        private int needLoadCount = 0;
        /// <summary>
        /// 已经加载的特效数量
        /// </summary>
        private int loadCount = 0;
        /// <summary>
        /// 初始化完成后要进行逻辑操作
        /// </summary>
        private Action initFinishAct;
        public void Init(List<string> skillWithEffect,Action action)
        {
            initFinishAct = action;
            // Counts Load calls: the 13 fixed items below plus one per skill name. With 2 skill
            // names, the finish action runs on the 15th completion.
            needLoadCount = 13 + skillWithEffect.Count;
            EffectAssetItem item2 = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, Str_hitEffect);
            item2.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_hitEffect] = item2;

            EffectAssetItem item1 = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, Str_simpleAtk);
            item1.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_simpleAtk] = item1;

            EffectAssetItem item3 = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, Str_skill_shifatexiao);
            item3.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_skill_shifatexiao] = item3;

            EffectAssetItem item4 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, Str_showtime_energy);
            item4.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_showtime_energy] = item4;

            EffectAssetItem item5 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, Str_showtime_before);
            item5.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_showtime_before] = item5;

            EffectAssetItem item6 = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, Str_showtime_atk);
            item6.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_showtime_atk] = item6;

            EffectAssetItem item7 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, Str_showtime_warning);
            item7.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_showtime_warning] = item7;

            EffectAssetItem item8 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, Str_CatchStar_StarMoveEff);
            item8.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_CatchStar_StarMoveEff] = item8;

            EffectAssetItem item9 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, Str_CatchStar_StarEndBoomEff);
            item9.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_CatchStar_StarEndBoomEff] = item9;

            EffectAssetItem item10 = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, Str_CatchStar_CloseEff);
            item10.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_CatchStar_CloseEff] = item10;

            EffectAssetItem item11 = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, Str_death_die);
            item11.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_death_die] = item11;

            EffectAssetItem item12 = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, Str_showtime_hand);
            item12.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_showtime_hand] = item12;

            EffectAssetItem item13 = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, Str_showtime_foot);
            item13.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[Str_showtime_foot] = item13;

            // A duplicate name still loads and is counted, but its later item replaces the earlier
            // dictionary entry.
            for (int i=0;i< skillWithEffect.Count;i++)
            {
                InitNeedLoadEffect(skillWithEffect[i]);
            }
        }

        private void InitNeedLoadEffect(string _name)
        {
            EffectAssetItem item2 = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, _name);
            item2.Load(OnLoadEffectComplete);
            dir_EffectAssetItems[_name] = item2;
        }

        private void OnLoadEffectComplete()
        {
            loadCount++;
            // An equality test, so the finish action runs when the count reaches exactly the
            // expected total.
            if(needLoadCount==loadCount)
            {
                initFinishAct();
            }
        }

        /// <summary>
        /// Moves the instance from pos to targetPos over duration. On finish it runs act first and
        /// then returns the instance to the pool.
        /// </summary>
        public void PlayEffect(string _type, Transform parent, Vector3 pos, Vector3 targetPos, float duration, Action act = null)
        {
            BattleEffectModes battleEffectModes = PlayEffect(_type, parent, pos);
            if(battleEffectModes == null)
            {
                return;
            }
            TweenPosition tween = TweenPosition.Begin(battleEffectModes.effectObj, duration, targetPos);
            tween.SetOnFinished(() =>
            {
                if (act != null) act();
                DisposeEffect(_type, battleEffectModes);
            });
        }

        /// <summary>
        /// Returns the instance to the pool after duration seconds, 3 by default, running act
        /// first.
        /// </summary>
        public void PlayEffect(string _type, Transform parent, Vector3 pos,Action act=null, float duration = 3)
        {
            BattleEffectModes battleEffectModes = PlayEffect(_type, parent, pos);
            if (battleEffectModes == null)
            {
                return;
            }
            // Declared before assignment so that the callback can remove its own timer.
            Timer effectTimer = null;

            effectTimer = TimerManager.AddTimerReturn(duration, () =>
            {
                if (act != null) act();
                TimerManager.Remove(effectTimer);
                DisposeEffect(_type, battleEffectModes);
            });
        }


        /// <summary>
        /// Offsets x and y each by a random amount in [-randomDis, randomDis] and forces z to 0.
        /// For pos (1,2,5) and randomDis 0.5, x falls in 0.5..1.5, y in 1.5..2.5, and z is 0.
        /// </summary>
        public void PlayEffect(string _type, Transform parent, Vector3 pos, float duration, float randomDis, Action act = null)
        {
            float xRandomDis = UnityEngine.Random.Range(-randomDis, randomDis);
            float yRandomDis = UnityEngine.Random.Range(-randomDis, randomDis);
            Vector3 randomPos = new Vector3(pos.x + xRandomDis, pos.y + yRandomDis, 0);
            PlayEffect(_type, parent, randomPos, act,duration);
        }

        public BattleEffectModes PlayEffect(string _type, Transform parent, Vector3 position)
        {
            BattleEffectModes battleEffectModes;
            GameObject effectObj = null;
            // An unloaded name logs an error and returns null, and each overload then returns
            // without playing.
            if (!dir_EffectAssetItems.ContainsKey(_type))
            {
                Debug.LogError("this effect is note init");
                return null;
            }

            EffectAssetItem effectItem = dir_EffectAssetItems[_type];

            Queue<BattleEffectModes> cur_Queue = null;
            if (dir_EffectQueues.ContainsKey(_type))
            {
                cur_Queue = dir_EffectQueues[_type];
                // An empty queue means every instance of this name is in use, so the pool grows to
                // the peak number of concurrent plays.
                if (cur_Queue.Count == 0)
                {
                    battleEffectModes = new BattleEffectModes();
                    effectObj = UnityEngine.Object.Instantiate(effectItem.Prefab as GameObject);
                    battleEffectModes.effectObj = effectObj;
                    TrailRenderer trailRenderer = effectObj.GetComponentInChildren<TrailRenderer>();
                    battleEffectModes.trailRenderer = trailRenderer;
                }
                else
                {
                    battleEffectModes = cur_Queue.Dequeue();
                    effectObj = battleEffectModes.effectObj;
                }

            }
            else
            {
                cur_Queue = new Queue<BattleEffectModes>();
                dir_EffectQueues[_type] = cur_Queue;
                battleEffectModes = new BattleEffectModes();
                effectObj = UnityEngine.Object.Instantiate(effectItem.Prefab as GameObject);
                battleEffectModes.effectObj = effectObj;
                TrailRenderer trailRenderer = effectObj.GetComponentInChildren<TrailRenderer>();
                battleEffectModes.trailRenderer = trailRenderer;
            }
            // Position is local to the new parent, and scale is reset because reused instances
            // keep their last transform.
            effectObj.transform.parent = parent;
            effectObj.transform.localPosition = position;
            effectObj.transform.localScale = Vector3.one;
            effectObj.SetActive(true);
            battleEffectModes.TrailRenderClear();
            return battleEffectModes;
        }

        /// <summary>
        /// Only names with a pool queue are accepted. For any other name the error is logged and
        /// the instance is left active.
        /// </summary>
        public void DisposeEffect(string _type, BattleEffectModes battleEffectModes)
        {
            if (dir_EffectQueues.ContainsKey(_type))
            {
                battleEffectModes.TrailRenderClear();
                dir_EffectQueues[_type].Enqueue(battleEffectModes);
                battleEffectModes.SetObjActive(false);
            }
            else
            {
                Debug.LogError("not find EffectQueue");
            }
        }

        /// <summary>
        /// Removes the pooled instances from tracking without destroying their GameObjects.
        /// Instances still playing under this name later reach DisposeEffect's error branch.
        /// </summary>
        public void ClearEffectObj(string _type)
        {
            if (dir_EffectQueues.ContainsKey(_type))
            {
                Queue<BattleEffectModes> queue = dir_EffectQueues[_type];
                queue.Clear();
                dir_EffectQueues.Remove(_type);
            }
        }

        /// <summary>
        /// Releases the loaded assets and empties the asset map, so PlayEffect then refuses every
        /// name. The pool queues are left as they are.
        /// </summary>
        public void DestroyAllAssets()
        {
            var assetItemItr = dir_EffectAssetItems.GetEnumerator();
            while (assetItemItr.MoveNext())
            {
                assetItemItr.Current.Value.Destroy();
            }
            dir_EffectAssetItems.Clear();
        }


    }
}
