/*
 * Pools the dance-ball mode's note objects, judge-rank labels and two colours of hit burst effect
 * so they are reused instead of created each time. The constructor stores the roots and prefabs
 * and starts loading both burst effect assets. The burst prefabs are set only once both loads have
 * called back, and only then does onLoadComplete fire, so GetBoomEffect must wait for it. Each Get
 * method takes an object from its pool or instantiates one under NoteRoot or EffectRoot. Each
 * object goes back to its pool through DisposeNote or through the UI_Judge_Rank finishCallback.
 * Destroy releases the effect assets and empties every pool.
 */
using System;
using System.Collections.Generic;
using Common;
using Modules.UI;
using UnityEngine;

namespace Dance
{
    public class DanceBallNoteManager
    {
        private GameObject NoteRoot;
        private GameObject EffectRoot;

        private GameObject m_prefabSingle;
        private GameObject m_prefabLong;
        private GameObject m_prefabSlider;
        private GameObject m_prefabLongSingle;
        private UI_Judge_Rank ui_rankPrefab;

        /// <summary>
        /// One queue per note channel, each holding deactivated instances of a single prefab, so an
        /// object must come back to the queue of the channel it was taken for.
        /// </summary>
        private Queue<GameObject> m_Pool_SingleNote = new Queue<GameObject>(); //音符池
        private Queue<GameObject> m_Pool_LongNote = new Queue<GameObject>(); //长按池
        private Queue<GameObject> m_Pool_SliderNote = new Queue<GameObject>(); //滑动池
        private Queue<GameObject> m_Pool_LongSingleNote = new Queue<GameObject>(); //中间单点的长按池
        private Queue<UI_Judge_Rank> m_Pool_RankLevel = new Queue<UI_Judge_Rank>(); //判定池

        private Queue<GameObject> m_Pool_BoomEffect_Blue = new Queue<GameObject>(); //蓝色爆炸特效池
        private Queue<GameObject> m_Pool_BoomEffect_Green = new Queue<GameObject>(); //绿色爆炸特效池
        /// <summary>
        /// Invoked once both burst effect assets have loaded; before that the burst prefab fields
        /// are null.
        /// </summary>
        private System.Action onLoadComplete;
        public DanceBallNoteManager(System.Action onLoadComplete,GameObject _noteRoot,GameObject _effectRoot,UI_Judge_Rank _ui_rankPrefab,GameObject _singlePrefab,GameObject _longPrefab,GameObject _sliderPrefab,GameObject _longSinglePrefab)
        {
            this.onLoadComplete = onLoadComplete;
            NoteRoot = _noteRoot;
            EffectRoot = _effectRoot;
            ui_rankPrefab = _ui_rankPrefab;
            m_prefabSingle = _singlePrefab;
            m_prefabLong = _longPrefab;
            m_prefabSlider = _sliderPrefab;
            m_prefabLongSingle = _longSinglePrefab;
            LoadAsset();
        }

        private EffectAssetItem m_Effect_NoteBoomAsset_Blue = null;
        private GameObject effectBoomPrefab_Blue = null;
        private EffectAssetItem m_Effect_NoteBoomAsset_Green = null;
        private GameObject effectBoomPrefab_Green = null;

        /// <summary>
        /// The expected callback total is set before either Load starts, so a callback that arrives
        /// during Load already compares against 2.
        /// </summary>
        void LoadAsset()
        {
            needCount = 2;
            m_Effect_NoteBoomAsset_Blue = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_wuhui_blue_002");
            m_Effect_NoteBoomAsset_Blue.Load(OnLoadRes);
            m_Effect_NoteBoomAsset_Green = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_wuhui_green_002");
            m_Effect_NoteBoomAsset_Green.Load(OnLoadRes);
        }
        
        int needCount = 0;
        int loadCount = 0;
        /// <summary>
        /// Counts load callbacks. The equality test matches only on the second one, so the prefabs
        /// are read and onLoadComplete runs at most once, even if a further callback arrives.
        /// </summary>
        void OnLoadRes()
        {
            loadCount++;
            if(needCount == loadCount)
            {
                effectBoomPrefab_Blue = m_Effect_NoteBoomAsset_Blue.Prefab as GameObject;
                effectBoomPrefab_Green = m_Effect_NoteBoomAsset_Green.Prefab as GameObject;
                onLoadComplete.Invoke();
            }
        }

        /// <summary>
        /// 获得爆炸的特效
        /// </summary>
        public void GetBoomEffect(Vector3 pos,bool isBlue)
        {
            UI_Judge_Rank levelEffect = null;
            GameObject effectObj = null;
            // The colour flag picks both the pool and the prefab, so blue and green instances
            // never mix.
            Queue<GameObject> queue = isBlue?m_Pool_BoomEffect_Blue:m_Pool_BoomEffect_Green;
            GameObject prefab = isBlue?effectBoomPrefab_Blue:effectBoomPrefab_Green;
            if (queue.Count > 0)
            {
                effectObj = queue.Dequeue();
                levelEffect = effectObj.GetComponent<UI_Judge_Rank>();
            }
            else
            {
                // A new instance gets its UI_Judge_Rank added here, and a pooled one already
                // carries it from this branch.
                effectObj = GameObject.Instantiate(prefab, EffectRoot.transform);
                effectObj.transform.localPosition = Vector3.one;
                levelEffect = effectObj.AddComponent<UI_Judge_Rank>();
            }
            effectObj.transform.localPosition = pos;
            // The name is how DisposeBoomEffect picks the return pool, and any other name sends
            // the object to the green pool, so renaming it elsewhere mixes the pools.
            effectObj.name = isBlue?"blueEffect":"greenEffect";
            // Lifetime and callback are set on every use, which resets a reused instance; the
            // callback deactivates the object and queues it again when invoked.
            levelEffect.life = 1f;
            levelEffect.finishCallback = DisposeBoomEffect;
            effectObj.SetActive(true);
        }

        /// <summary>
        /// Any name other than "blueEffect" goes to the green pool.
        /// </summary>
        private void DisposeBoomEffect(UI_Judge_Rank obj)
        {
            obj.gameObject.SetActive(false);
            if(obj.gameObject.name.Equals("blueEffect"))
                m_Pool_BoomEffect_Blue.Enqueue(obj.gameObject);
            else
                m_Pool_BoomEffect_Green.Enqueue(obj.gameObject);
        }


        /// <summary>
        /// 获得音符对象
        /// </summary>
        public GameObject GetNote(MusicTool.eDanceNoteChannel type)
        {
            // Takes the channel's pooled instance or instantiates its prefab under NoteRoot. Only
            // the four listed channels are handled, and any other value leaves obj null when
            // SetActive is reached.
            GameObject obj = null;
            switch (type)
            {
                case MusicTool.eDanceNoteChannel.Single:
                    if (m_Pool_SingleNote.Count == 0)
                    {
                        obj = GameObject.Instantiate(m_prefabSingle, NoteRoot.transform);
                    }
                    else
                    {
                        obj = m_Pool_SingleNote.Dequeue();
                    }
                    break;
                case MusicTool.eDanceNoteChannel.Long:
                    if (m_Pool_LongNote.Count == 0)
                    {
                        obj = GameObject.Instantiate(m_prefabLong, NoteRoot.transform);
                    }
                    else
                    {
                        obj = m_Pool_LongNote.Dequeue();
                    }
                    break;
                case MusicTool.eDanceNoteChannel.DragSignle:
                    if (m_Pool_LongSingleNote.Count == 0)
                    {
                        obj = GameObject.Instantiate(m_prefabLongSingle, NoteRoot.transform);
                    }
                    else
                    {
                        obj = m_Pool_LongSingleNote.Dequeue();
                    }
                    break;
                case MusicTool.eDanceNoteChannel.Slide:
                    if (m_Pool_SliderNote.Count == 0)
                    {
                        obj = GameObject.Instantiate(m_prefabSlider, NoteRoot.transform);
                    }
                    else
                    {
                        obj = m_Pool_SliderNote.Dequeue();
                    }
                    break;
            }
            
            // The object is reactivated here because DisposeNote deactivates before pooling.
            // Position and other state are left as the previous user set them.
            obj.SetActive(true);
            return obj;
        }
        
        /// <summary>
        /// 释放一个音符
        /// </summary>
        public void DisposeNote(MusicTool.eDanceNoteChannel type, GameObject obj)
        {
            // The channel must match the one passed to GetNote, or the object lands in another
            // channel's pool and is later handed out as the wrong note kind. A channel outside the
            // switch is deactivated but not pooled.
            obj.SetActive(false);
            switch (type)
            {
                case MusicTool.eDanceNoteChannel.Single:
                    m_Pool_SingleNote.Enqueue(obj);
                    break;
                case MusicTool.eDanceNoteChannel.Long:
                    m_Pool_LongNote.Enqueue(obj);
                    break;
                case MusicTool.eDanceNoteChannel.DragSignle:
                    m_Pool_LongSingleNote.Enqueue(obj);
                    break;
                case MusicTool.eDanceNoteChannel.Slide:
                    m_Pool_SliderNote.Enqueue(obj);
                    break;
            }
        }

        /// <summary>
        /// 获得判定结果
        /// </summary>
        public void GetRankShow(MusicTool.eNoteJudgeLevel level,Vector3 pos)
        {
            // A pooled label keeps its old sprite until spriteName is set below, and the prefab
            // must carry a UISprite for that lookup.
            UI_Judge_Rank levelEffect = null;
            if (m_Pool_RankLevel.Count > 0)
            {
                levelEffect = m_Pool_RankLevel.Dequeue();
            }
            else
            {
                levelEffect = GameObject.Instantiate(ui_rankPrefab, EffectRoot.transform);
            }
            levelEffect.transform.localPosition = pos;
            levelEffect.gameObject.SetActive(true);
            levelEffect.Rank = level;
            // When the callback runs, DisposeRankLevel deactivates the label and queues it again.
            levelEffect.finishCallback = DisposeRankLevel;
            levelEffect.GetComponent<UISprite>().spriteName = GetJudjeLevelStr(level);
        }

        private void DisposeRankLevel(UI_Judge_Rank ui)
        {
            ui.gameObject.SetActive(false);
            m_Pool_RankLevel.Enqueue(ui);
        }

        /// <summary>
        /// Maps each judge level to a sprite name; a level not in the switch returns an empty
        /// string.
        /// </summary>
        private string GetJudjeLevelStr(MusicTool.eNoteJudgeLevel level)
        {
            string _str = "";
            switch (level)
            {
                case MusicTool.eNoteJudgeLevel.Miss:
                    _str = "state_miss";
                    break;
                case MusicTool.eNoteJudgeLevel.Bad:
                    _str = "state_cool";
                    break;
                case MusicTool.eNoteJudgeLevel.Cool:
                    _str = "state_great";
                    break;
                case MusicTool.eNoteJudgeLevel.Great:
                    _str = "state_perfect";
                    break;
                case MusicTool.eNoteJudgeLevel.Perfect:
                    _str = "state_sperfect";
                    break;
            }
            return _str;
        }

        public void Destroy()
        {
            
            // Each loaded effect asset is released and nulled, so a second Destroy call skips it.
            if (m_Effect_NoteBoomAsset_Blue != null)
            {
                m_Effect_NoteBoomAsset_Blue.Destroy();
                m_Effect_NoteBoomAsset_Blue = null;
            }
            m_Pool_BoomEffect_Blue.Clear();
            if (m_Effect_NoteBoomAsset_Green != null)
            {
                m_Effect_NoteBoomAsset_Green.Destroy();
                m_Effect_NoteBoomAsset_Green = null;
            }
            m_Pool_BoomEffect_Green.Clear();
            // Clearing only drops the queued references. Pooled GameObjects are not destroyed here
            // and stay under their roots, and objects currently handed out are not tracked at all.
            m_Pool_SingleNote.Clear();
            m_Pool_LongNote.Clear();
            m_Pool_LongSingleNote.Clear();
            m_Pool_SliderNote.Clear();
            m_Pool_RankLevel.Clear();
        }
    }
}
