/*
 * Pools the note objects of a rhythm-game UI and loads, instantiates and hands out its hit, hold,
 * combo and judgment effects. The constructor only builds the effect asset descriptors.
 * LoadEffects starts every load, and a shared counter in loadEffectCallback runs the Init methods
 * and then the caller's callback once every load has reported. SetUIPrefab must supply the note
 * prefabs before InitPoolNote prewarms the four note pools. After that, each Get/DisPose pair
 * reuses objects by treating an inactive GameObject as free. Judgment effects are instantiated per
 * hit wave by a coroutine and replayed by index, and Destroy tears down the pools, the spawned
 * judgment effects and the asset items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dance.MusicTool;
using Modules.UI;
using UnityEngine;
using Common;
using Object = UnityEngine.Object;

namespace Dance
{
    /// <summary> 特效生成类 </summary>

    public class GALSAVANNoteManager
    {
        /// <summary> 光效 </summary>
        public EffectAssetItem noteLightingAsset;
        
        /// <summary> UI根节点 </summary>
        public Transform NoteRoot;
        
        /// <summary> 音符 </summary>
        public Object singlePrefab;
        
        /// <summary>
        /// longPrefab fills the long-start pool and slidePrefab fills the slider pool; both are
        /// assigned by SetUIPrefab.
        /// </summary>
        public Object longPrefab;
        public Object slidePrefab;

        /// <summary> 爆发特效类型 </summary>
        public enum eBoomEffectType
        {
            /// <summary>普通</summary>
            Common = 1,

            /// <summary>长按</summary>
            Hold = 2,

            /// <summary>蓝色暴击</summary>
            CritBlue = 3,

            /// <summary>紫色暴击</summary>
            CritPurple = 4,

            /// <summary>金黄暴击</summary>
            CritYellow = 5,

            /// <summary>红色暴击</summary>
            CritRed = 6,
        }

        //暴击爆发特效类型比较器，解决枚举装箱问题
        public class BoomEffectTypeEnumComparer : IEqualityComparer<eBoomEffectType>
        {
            public bool Equals(eBoomEffectType x, eBoomEffectType y)
            {
                return x == y;
            }

            /// <summary>
            /// Uses the underlying number as the hash, so CritYellow hashes to 5 and no two members
            /// collide.
            /// </summary>
            public int GetHashCode(eBoomEffectType x)
            {
                return (int)x;
            }
        }

        /// <summary>
        /// Descriptor for the double-line effect. It is loaded in LoadEffects, handed out as a
        /// prefab by GetDoubleLineObj and released in Destroy.
        /// </summary>
        private EffectAssetItem doubleLineAsset;

        public enum eCritRoundEffectType
        {
            /// <summary>蓝色暴击</summary>
            Blue = 0,

            /// <summary>紫色暴击</summary>
            Purple = 1,

            /// <summary>金黄暴击</summary>
            Yellow = 2
        }
        //暴击爆发特效类型比较器，解决枚举装箱问题
        public class CritRoundEffectTypeEnumComparer : IEqualityComparer<eCritRoundEffectType>
        {
            public bool Equals(eCritRoundEffectType x, eCritRoundEffectType y)
            {
                return x == y;
            }

            /// <summary>
            /// Same scheme as above: Blue, Purple and Yellow hash to 0, 1 and 2.
            /// </summary>
            public int GetHashCode(eCritRoundEffectType x)
            {
                return (int)x;
            }
        }

        private static CritRoundEffectTypeEnumComparer CritRoundEffectEnumComparer = new CritRoundEffectTypeEnumComparer();

        /// <summary>
        /// Maps a combo level to a crit burst type. 0 gives CritBlue, 1 gives CritPurple and 2
        /// gives CritYellow; every other value, including negatives and anything of 3 or more,
        /// falls through to CritRed.
        /// </summary>
        public static eBoomEffectType GetCritBoomType(int comboLvl)
        {
            if (comboLvl == 0)
                return eBoomEffectType.CritBlue;
            if (comboLvl == 1)
                return eBoomEffectType.CritPurple;
            if (comboLvl == 2)
                return eBoomEffectType.CritYellow;
            return eBoomEffectType.CritRed;
        }

        /// <summary>
        /// Four note pools. An entry counts as free exactly when its GameObject is inactive, so the
        /// Get methods activate what they hand out and the DisPose methods deactivate it.
        /// LongNoteList holds instances of nodeNotePrefab and longStartList holds instances of
        /// longPrefab.
        /// </summary>
        private List<GameObject> simpNoteList = new List<GameObject>();
        
        private List<GameObject> LongNoteList = new List<GameObject>();
        
        private List<GameObject> longStartList = new List<GameObject>();

        private List<GameObject> SliderList = new List<GameObject>();

        /// <summary>
        /// Judgment effects keyed by eNoteJudgeLevel. DoGetRankEffect reads them as Miss plus an
        /// offset, so the order of the spawned instances follows the enum values, not the insertion
        /// order here.
        /// </summary>
        private Dictionary<eNoteJudgeLevel, EffectAssetItem> rankAssetDic = new Dictionary<eNoteJudgeLevel, EffectAssetItem>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
        private List<GameObject> critRoundQueue = new List<GameObject>();
        
        /// <summary>
        /// The order of each list fixes the index that consumers use on the matching list built
        /// after loading. For example, hitFxObj[i] is the prefab of hitAssets[i].
        /// </summary>
        private List<EffectAssetItem> hitAssets = new List<EffectAssetItem>();
        private List<EffectAssetItem> comboScreenAssets = new List<EffectAssetItem>();
        private List<EffectAssetItem> keepHoldAssets = new List<EffectAssetItem>();
        private List<EffectAssetItem> comboLevelAssets = new List<EffectAssetItem>();

        private Vector2 m_ScreenPos;//屏幕像素大小
        /// <summary>
        /// Keyed by the hit-wave number passed to GetRankEffects; each value holds that wave's
        /// judgment effect instances.
        /// </summary>
        private Dictionary<int, List<GameObject>> allRankEffectDir = new Dictionary<int,List<GameObject>>();//所有的判定特效动画集合
        /// <summary>
        /// Overwritten by every SetRankEffectShow call with the lookup result, and set to null when
        /// the wave is unknown.
        /// </summary>
        private List<GameObject> showRankList = new List<GameObject>();
        private List<GameObject> screenFxObj = new List<GameObject>();//屏幕背景特效集合
        private List<GameObject> comboLevelFxObj = new List<GameObject>();//combo等级特效集合
        private List<GameObject> hitFxObj = new List<GameObject>();//击打特效集合
        private List<GameObject> pressFxObj = new List<GameObject>();//长按特效集合

        /// <summary>
        /// Builds descriptors only; nothing is loaded until LoadEffects runs. The screen size is
        /// sampled once here, and InitScreenComboFx uses that snapshot later.
        /// </summary>
        public GALSAVANNoteManager()
        {
            noteLightingAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "Note_Light");
            doubleLineAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_galsavan_lianxian_001");

            rankAssetDic.Add(eNoteJudgeLevel.Miss, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Miss"));
            rankAssetDic.Add(eNoteJudgeLevel.Bad, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Bad"));
            rankAssetDic.Add(eNoteJudgeLevel.Cool, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Cool"));
            rankAssetDic.Add(eNoteJudgeLevel.Great, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Great"));
            rankAssetDic.Add(eNoteJudgeLevel.Perfect, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Perfect"));

            hitAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Boom_Blue"));
            hitAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Boom_Violet"));
            hitAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Boom_Gold"));
            hitAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Boom_Red"));

            keepHoldAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Hold_Blue"));
            keepHoldAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Hold_Violet"));
            keepHoldAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Hold_Gold"));
            keepHoldAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Hold_Red"));
                                               
            comboLevelAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Promote_Violet"));
            comboLevelAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Promote_Gold"));
            comboLevelAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_GALSAVAN_Note_Promote_Red"));

            comboScreenAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_galsavan_combo_002"));
            comboScreenAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_galsavan_combo_003"));
            comboScreenAssets.Add(new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_galsavan_combo_004"));

            m_ScreenPos = new Vector2(Screen.width, Screen.height);
        }

        private int totalEffectCount;
        private int loadEffectCount;

        private Action loadFinishCallback;
        /// <summary>
        /// Starts loading every effect asset and stores the callback; a later call replaces the
        /// stored callback.
        /// </summary>
        public void LoadEffects(Action callback = null)
        {
            loadFinishCallback = callback;
            loadEffectCount = 0;
            // Expected number of completion calls. With the assets added in the constructor this
            // is 5 + 4 + 4 + 3 + 3 + 2 = 21, where the 2 covers noteLightingAsset and
            // doubleLineAsset loaded below. Every asset loaded in this method must be counted in
            // this sum, and every counted asset must be loaded, or the Init steps run too early or
            // never.
            totalEffectCount = rankAssetDic.Count + hitAssets.Count + keepHoldAssets.Count + comboScreenAssets.Count + comboLevelAssets.Count + 2;
            using (var enumerator = rankAssetDic.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.Load(loadEffectCallback);
                }
            }

            using (var enumerator = hitAssets.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Load(loadEffectCallback);
                }
            }

            using (var enumerator = keepHoldAssets.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Load(loadEffectCallback);
                }
            }

            using (var enumerator = comboScreenAssets.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Load(loadEffectCallback);
                }
            }

            using (var enumerator = comboLevelAssets.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Load(loadEffectCallback);
                }
            }

            //load特效
            noteLightingAsset.Load(loadEffectCallback);
            doubleLineAsset.Load(loadEffectCallback);
        }

        /// <summary>
        /// Shared completion handler for all loads. The Init methods read Prefab from the loaded
        /// assets, so they and the caller's callback run only when the count reaches the total. The
        /// check uses ==, so any calls past the total do nothing.
        /// </summary>
        private void loadEffectCallback()
        {
            loadEffectCount++;
            if (loadEffectCount == totalEffectCount)
            {
                InitHitFxObj();
                InitPressFxObj();
                InitScreenComboFx();
                InitComboLevelFx();
                if (loadFinishCallback != null)
                    loadFinishCallback();
            }
        }

        /// <summary>
        /// 获取UI prefab
        /// </summary>
        public void SetUIPrefab(Object _singlePrefab, Object _longPrefab, Object _slideLPrefab, Object _singleNotePrefab,Object _doubleLink)
        {
            this.singlePrefab = _singlePrefab;
            this.longPrefab = _longPrefab;
            this.slidePrefab = _slideLPrefab;
            // The fourth argument becomes nodeNotePrefab, which the long-node pool instantiates.
            nodeNotePrefab = _singleNotePrefab;
            doubleLinkPrefab = _doubleLink;
        }

        /// <summary>
        /// Tops each pool up to a fixed size: 25 single notes, 35 long nodes, 10 long starts and 10
        /// sliders. Each loop starts at the pool's current count, so a second call creates only the
        /// shortfall, and a pool already at or above its size gets nothing. The prefabs from
        /// SetUIPrefab must be set before this runs.
        /// </summary>
        public void InitPoolNote()
        {
            //单点音符特效
            int len = simpNoteList.Count;
            int max = 25;
            for (int i = len; i < max; i++)
            {
                GameObject go = Object.Instantiate(singlePrefab) as GameObject;
                go.gameObject.SetActive(false);
                simpNoteList.Add(go);
            }

            //Long修复
            max = 35;
            for (int i = LongNoteList.Count; i < max; i++)
            {
                GameObject go = Object.Instantiate(nodeNotePrefab) as GameObject;
                go.gameObject.SetActive(false);
                LongNoteList.Add(go);
            }
            max = 10;
            for (int i = longStartList.Count; i < max; i++)
            {
                GameObject go = Object.Instantiate(longPrefab) as GameObject;
                go.gameObject.SetActive(false);
                longStartList.Add(go);
            }
            // Reuses max = 10 from the long-start loop above.
            for (int i = SliderList.Count; i < max; i++)
            {
                GameObject go = Object.Instantiate(slidePrefab) as GameObject;
                go.gameObject.SetActive(false);
                SliderList.Add(go);
            }
        }
        
        /// <summary>
        /// 取一个可用的单点objecty音符
        /// </summary>
        /// <returns></returns>
        public GameObject GetSimpleNote()
        {
            // Scans linearly for the first inactive entry, activates it and returns it. When every
            // entry is active, or the pool is empty, a new instance is created, added to the pool
            // and returned. That new instance gets no SetActive call, so its active state is
            // whatever the prefab has.
            if (simpNoteList.Count > 0)
            {
                for (int i = 0; i < simpNoteList.Count; i++)
                {
                    if (simpNoteList[i].activeSelf == false)
                    {
                        simpNoteList[i].SetActive(true);
                        return simpNoteList[i];
                    }
                }
                //当列表用光了以后，生成一个新的
                GameObject go = Object.Instantiate(singlePrefab) as GameObject;
                simpNoteList.Add(go);
                return go;
            }
            else
            {
                GameObject go = Object.Instantiate(singlePrefab) as GameObject;
                simpNoteList.Add(go);
                return go;
            }
        }

        /// <summary>
        /// 回收使用过的单点音符
        /// </summary>
        /// <param name="go"></param>
        public void DisPoseSimpleNote(GameObject go)
        {
            // Deactivating marks the object free for the next Get call. An object not yet in the
            // pool is adopted, so the pool can also grow through returns. Contains is a linear
            // search over the pool.
            if (simpNoteList.Contains(go))
            {
                go.SetActive(false);
            }
            else
            {
                simpNoteList.Add(go);
                go.SetActive(false);
            }
        }

        /// <summary>
        /// 获取Long Note
        /// </summary>
        /// <returns></returns>
        public GameObject GetLongStartNote()
        {
            // Same scan-or-create scheme as GetSimpleNote, applied to the long-start pool and
            // longPrefab.
            if (longStartList.Count > 0)
            {
                for (int i = 0; i < longStartList.Count; i++)
                {
                    if (longStartList[i].activeSelf == false)
                    {
                        longStartList[i].SetActive(true);
                        return longStartList[i];
                    }
                }
                //当列表用光了以后，生成一个新的
                GameObject go = Object.Instantiate(longPrefab) as GameObject;
                longStartList.Add(go);
                return go;
            }
            else
            {
                GameObject go = Object.Instantiate(longPrefab) as GameObject;
                longStartList.Add(go);
                return go;
            }
        }

        /// <summary>
        /// 回收使用过的Long音符
        /// </summary>
        /// <param name="go"></param>
        public void DisPoseLongStartNote(GameObject go)
        {
            // Same return-or-adopt scheme as DisPoseSimpleNote, applied to the long-start pool.
            if (longStartList.Contains(go))
            {
                go.SetActive(false);
            }
            else
            {
                longStartList.Add(go);
                go.SetActive(false);
            }
        }

        /// <summary>
        /// 获取Long Node Note
        /// </summary>
        /// <returns></returns>
        public GameObject GetLongNodeNote()
        {
            // Same scan-or-create scheme as GetSimpleNote, applied to the long-node pool and
            // nodeNotePrefab.
            if (LongNoteList.Count > 0)
            {
                for (int i = 0; i < LongNoteList.Count; i++)
                {
                    if (LongNoteList[i].activeSelf == false)
                    {
                        LongNoteList[i].SetActive(true);
                        return LongNoteList[i];
                    }
                }
                //当列表用光了以后，生成一个新的
                GameObject go = Object.Instantiate(nodeNotePrefab) as GameObject;
                LongNoteList.Add(go);
                return go;
            }
            else
            {
                GameObject go = Object.Instantiate(nodeNotePrefab) as GameObject;
                LongNoteList.Add(go);
                return go;
            }
        }

        /// <summary>
        /// 回收使用过的Long音符
        /// </summary>
        /// <param name="go"></param>
        public void DisPoseLongNodeNote(GameObject go)
        {
            // Same return-or-adopt scheme as DisPoseSimpleNote, applied to the long-node pool.
            if (LongNoteList.Contains(go))
            {
                go.SetActive(false);
            }
            else
            {
                LongNoteList.Add(go);
                go.SetActive(false);
            }
        }

        /// <summary>
        /// 取一个可用的slider objecty
        /// </summary>
        /// <returns></returns>
        public GameObject GetSliderNote()
        {
            // Same scan-or-create scheme as GetSimpleNote, applied to the slider pool and
            // slidePrefab.
            if (SliderList.Count > 0)
            {
                for (int i = 0; i < SliderList.Count; i++)
                {
                    if (SliderList[i].activeSelf == false)
                    {
                        SliderList[i].SetActive(true);
                        return SliderList[i];
                    }
                }
                //当列表用光了以后，生成一个新的
                GameObject go = Object.Instantiate(slidePrefab) as GameObject;
                SliderList.Add(go);
                return go;
            }
            else
            {
                GameObject go = Object.Instantiate(slidePrefab) as GameObject;
                SliderList.Add(go);
                return go;
            }
        }

        /// <summary>
        /// 回收使用过的slider音符
        /// </summary>
        /// <param name="go"></param>
        public void DisPoseSliderNote(GameObject go)
        {
            // Same return-or-adopt scheme as DisPoseSimpleNote, applied to the slider pool.
            if (SliderList.Contains(go))
            {
                go.SetActive(false);
            }
            else
            {
                SliderList.Add(go);
                go.SetActive(false);
            }
        }

        /// <summary>
        /// Prefab for the long-node pool, set by SetUIPrefab.
        /// </summary>
        public Object nodeNotePrefab;

        /// <summary> 获取判定特效 </summary>
        /// <param name="fx_root"> 判定特效的父对象 </param>
        /// <param name="num"> 第几波击打 </param>
        public void GetRankEffects(GameObject fx_root, int num)
        {
            // The coroutine runs on the shared UICoroutine host. The effects for wave num exist
            // only once it has finished, and a SetRankEffectShow call for that wave before then
            // finds nothing.
            UICoroutine.uiCoroutine.StartCoroutine(DoGetRankEffect(fx_root, num));
        }

        /// <summary> 执行获取特效的协程 </summary>
        /// <param name="fx_root"> 判定特效的根对象 </param>
        /// <param name="num"> 第几波击打的索引 </param>
        /// <returns></returns>
        private IEnumerator DoGetRankEffect(GameObject fx_root, int num)
        {
            // Builds one instance per judgment level under fx_root; each stays inactive until
            // SetRankEffectShow turns it on.
            List<GameObject> tempList = new List<GameObject>();
            for (int i = 0; i < rankAssetDic.Count; i++)
            {
                bool isComple = false;
                // Walks the levels from Miss upward by offset i. A level missing from rankAssetDic
                // adds nothing and waits one frame instead, which shifts every later level down
                // one index in tempList.
                eNoteJudgeLevel type = (eNoteJudgeLevel)((int)eNoteJudgeLevel.Miss + i);
                EffectAssetItem asset;
                rankAssetDic.TryGetValue(type, out asset);
                GameObject go;
                
                if (asset != null)
                {
                    // NGUITools.AddChild instantiates the prefab as a child of fx_root.
                    go = NGUITools.AddChild(fx_root, asset.Prefab as GameObject);
                    go.SetActive(false);
                    tempList.Add(go);
                    isComple = true;
                }

                if (isComple == false)
                    yield return null;
            }
            // A wave number already present keeps its first list. The instances just created stay
            // under fx_root but are not stored.
            if ( !allRankEffectDir.ContainsKey(num))
            {
                allRankEffectDir.Add(num, tempList);
            }
        }
        
        /// <summary> 设置判定特效显示(第num波击打，判定特效级别level) </summary>
        public void SetRankEffectShow(int num, int level)
        {
            // level indexes the wave's list directly, so it must be below that list's count. With
            // every asset present, index 0 is the Miss effect.
            allRankEffectDir.TryGetValue(num, out showRankList);
            if (showRankList != null && showRankList.Count > 0)
            {
                // Turning the object off and then on restarts it, even when it is already showing.
                showRankList[level].SetActive(false);
                showRankList[level].SetActive(true);
            }
        }

        /// <summary> 初始化连击屏幕背景特效 </summary>
        private void InitScreenComboFx()
        {
            for (int i = 0; i < comboScreenAssets.Count; i++)
            {
                GameObject go = GameObject.Instantiate((GameObject)(comboScreenAssets[i].Prefab));
                go.SetActive(false);
                go.transform.localScale = Vector3.one;
                // Scales the first child's width by the screen aspect relative to 1280 by 720. At
                // 1920×1080 the factor is 1.7778 / 1280 × 720 = 1.0, and at 2340×1080 it is
                // 1.21875. The prefab needs at least one child.
                go.transform.GetChild(0).localScale = new Vector3(m_ScreenPos.x / m_ScreenPos.y / 1280 * 720, 1, 1);
                screenFxObj.Add(go);
            }
        }

        /// <summary>
        /// Returns the live list. It is filled only after all effects have loaded, and its indices
        /// match comboScreenAssets.
        /// </summary>
        public List<GameObject> GetScreenFxObj()
        {
            return screenFxObj;
        }
        
        /// <summary> 初始化连击等级特效 </summary>
        private void InitComboLevelFx()
        {
            for (int i = 0; i < comboLevelAssets.Count; i++)
            {
                GameObject go = GameObject.Instantiate((GameObject)(comboLevelAssets[i].Prefab));
                go.SetActive(false);
                go.transform.localScale = Vector3.one;
                comboLevelFxObj.Add(go);
            }
        }

        /// <summary>
        /// Returns the live list of combo-level instances. It is filled after loading, and its
        /// indices match comboLevelAssets.
        /// </summary>
        public List<GameObject> GetComboLecelFxObj()
        {
            return comboLevelFxObj;
        }

        /// <summary> 初始化点击特效 </summary>
        private void InitHitFxObj()
        {
            // Stores the loaded prefabs themselves rather than instances, in the order of
            // hitAssets.
            for (int i = 0; i < hitAssets.Count; i++)
            {
                hitFxObj.Add((GameObject)(hitAssets[i].Prefab));
            }
        }

        /// <summary> 获取击打特效 </summary>
        /// <returns></returns>
        public List<GameObject> GetHitFx()
        {
            return hitFxObj;
        }

        /// <summary> 初始化长按特效 </summary>
        private void InitPressFxObj()
        {
            // Also stores prefabs rather than instances, in the order of keepHoldAssets.
            for (int i = 0; i < keepHoldAssets.Count; i++)
            {
                pressFxObj.Add((GameObject)(keepHoldAssets[i].Prefab));
            }
        }

        /// <summary> 获取长按特效集合 </summary>
        /// <returns></returns>
        public List<GameObject> GetKeepPressFxObj()
        {
            return pressFxObj;
        }

        public Object doubleLinkPrefab;

        /// <summary>
        /// Returns the loaded prefab of doubleLineAsset, not an instance, so the caller must
        /// instantiate it.
        /// </summary>
        public GameObject GetDoubleLineObj()
        {
            return (GameObject)doubleLineAsset.Prefab;
        }
        
        /// <summary> 销毁第num波击打结点缓存的判定特效 </summary>
        /// <param name="num"></param>
        public void DisPoseRankEffect(int num)
        {
        }

        /// <summary> 显示击打结果动画(重置动画播放位置) </summary>
        public void SetClickEffectShow()
        {
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Destroy()
        {
            // Pool instances are destroyed before the asset items are released.
            foreach (var item in simpNoteList)
                GameObject.Destroy(item);
            simpNoteList.Clear();

            foreach (var item in longStartList)
                GameObject.Destroy(item);
            longStartList.Clear();

            foreach (var item in LongNoteList)
                GameObject.Destroy(item);
            LongNoteList.Clear();

            foreach (var item in SliderList)
                GameObject.Destroy(item);
            SliderList.Clear();
            //释放判定特效资源
            using (var enumerator = rankAssetDic.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.Destroy();
                }
            }
            // After this clear, a later LoadEffects call finds this dictionary empty; the lists
            // cleared below are likewise empty.
            rankAssetDic.Clear();

            noteLightingAsset.Destroy();
            doubleLineAsset.Destroy();
            // Destroys every judgment effect instance spawned by DoGetRankEffect, across all
            // waves.
            using (var enumerator = allRankEffectDir.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    foreach (var item in enumerator.Current.Value)
                        GameObject.Destroy(item);
                    enumerator.Current.Value.Clear();
                }
            }
            allRankEffectDir.Clear();
            using (var enumerator = comboScreenAssets.GetEnumerator())
            {
                while(enumerator.MoveNext()) { enumerator.Current.Destroy(); }
            }
            comboScreenAssets.Clear();
            using (var enumerator = hitAssets.GetEnumerator())
            {
                while(enumerator.MoveNext()) { enumerator.Current.Destroy(); }
            }
            hitAssets.Clear();
            using (var enumerator = keepHoldAssets.GetEnumerator())
            {
                while(enumerator.MoveNext()) { enumerator.Current.Destroy(); }
            }
            keepHoldAssets.Clear();
            using (var enumerator = comboLevelAssets.GetEnumerator())
            {
                while(enumerator.MoveNext()) { enumerator.Current.Destroy(); }
            }
            comboLevelAssets.Clear();
        }
    }
}
