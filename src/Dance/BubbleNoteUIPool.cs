/*
 * Pools the bubble dance mode's note objects and hit effects so they are reused instead of created
 * for every note. The constructor describes each effect asset and subscribes GetBoomObj to the
 * "BubbleModeShowNoteBoom" message. SetUIPrefab supplies the four note prefabs, LoadEffects loads
 * the effect assets and reports when done, and InitPoolNote then prebuilds objects from both. Each
 * Get method takes a queued object, or instantiates one if the queue is empty, and places it under
 * NoteRoot; the matching Dispose method or the effect's finish callback puts it back. Destroy
 * unsubscribes and destroys everything still queued, along with the assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dance;
using Modules.UI;
using Common;
using Common.Messenger;

namespace Dance
{
	public class BubbleNoteUIPool
	{    
        /// <summary>
        /// Values start at 1, so Hold is 2 and CritBlue through CritRed are 3 to 6. These are also
        /// the hashes that BoomEffectTypeEnumComparer returns.
        /// </summary>
        public enum eBoomEffectType
        {
            Common=1,
            Hold,
            CritBlue,
            CritPurple,
            CritYellow,
            CritRed
        }
        public enum eCritRoundEffectType
        { 
            Blue=0,
            Purple,
            Yellow
        }

        //音符预制件
        private UnityEngine.Object prefab_single;
        private UnityEngine.Object prefab_slide;
        private UnityEngine.Object prefab_double;
        private UnityEngine.Object prefab_long;

        //特效预制件
        private EffectAssetItem longNoteTrailAsset;
        private EffectAssetItem longHoldAsset;
        private EffectAssetItem noteLightingAsset;
        private EffectAssetItem critRoundAsset;//会心音符底光特效

        /// <summary>
        /// Idle note objects. A disposed note stays active and is only moved out of view, so
        /// objects in these four note queues may still be enabled.
        /// </summary>
        private Queue<GameObject> singleNoteQueue = new Queue<GameObject>();
        private Queue<GameObject> slideNoteQueue = new Queue<GameObject>();
        private Queue<GameObject> doubleNoteQueue = new Queue<GameObject>();
        private Queue<GameObject> longNoteQueue = new Queue<GameObject>();
        /// <summary>
        /// Idle long-hold effects, kept inactive until GetLongHoldObj hands one out.
        /// </summary>
        private Queue<GameObject> longHoldQueue = new Queue<GameObject>();

        /// <summary>
        /// Judge-rank effects keyed by judge level, with one asset and one idle queue per level.
        /// The constructor fills both for Miss, Bad, Cool, Great and Perfect.
        /// </summary>
        private Dictionary<MusicTool.eNoteJudgeLevel, EffectAssetItem> rankAssetDic = new Dictionary<MusicTool.eNoteJudgeLevel, EffectAssetItem>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
        private Dictionary<MusicTool.eNoteJudgeLevel, Queue<GameObject>> rankObjQueueDic = new Dictionary<MusicTool.eNoteJudgeLevel, Queue<GameObject>>(DanceCommonDefine.NoteJudgeLevelEnumComparer);

        private static BoomEffectTypeEnumComparer BoomEffectEnumComparer = new BoomEffectTypeEnumComparer();
        /// <summary>
        /// Burst effects keyed by burst type, with one asset and one idle queue per type. The
        /// constructor fills both for all six types.
        /// </summary>
        private Dictionary<eBoomEffectType, EffectAssetItem> boomAssetDic = new Dictionary<eBoomEffectType, EffectAssetItem>(BoomEffectEnumComparer);
        private Dictionary<eBoomEffectType, Queue<GameObject>> boomObjQueueDic = new Dictionary<eBoomEffectType, Queue<GameObject>>(BoomEffectEnumComparer);

        private static CritRoundEffectTypeEnumComparer CritRoundEffectEnumComparer = new CritRoundEffectTypeEnumComparer();
        private Queue<GameObject> critRoundQueue = new Queue<GameObject>();

        /// <summary>
        /// Parent for every object a Get method creates or reparents, and where DisposeCritRound
        /// moves crit glows back. It must be assigned before any Get call or burst message.
        /// </summary>
        public Transform NoteRoot;

        /// <summary>
        /// Shared scratch vector for effect positions. Only x and y are ever written, so z keeps
        /// its initial 0.
        /// </summary>
        private Vector3 tmpPos = Vector3.zero;

        /// <summary>
        /// Compares and hashes by the enum's integer value and is used by both burst dictionaries.
        /// For example, CritYellow hashes to 5.
        /// </summary>
        public class BoomEffectTypeEnumComparer : IEqualityComparer<eBoomEffectType>
        {
            public bool Equals(eBoomEffectType x, eBoomEffectType y)
            {
                return x == y;
            }

            public int GetHashCode(eBoomEffectType x)
            {
                return (int)x;
            }
        }
        public class CritRoundEffectTypeEnumComparer : IEqualityComparer<eCritRoundEffectType>
        {
            public bool Equals(eCritRoundEffectType x, eCritRoundEffectType y)
            {
                return x == y;
            }

            public int GetHashCode(eCritRoundEffectType x)
            {
                return (int)x;
            }
        }

        /// <summary>
        /// Maps a combo level to a crit burst colour: 0 gives CritBlue, 1 gives CritPurple and 2
        /// gives CritYellow. Every other value, including negatives and anything from 3 up, gives
        /// CritRed.
        /// </summary>
        public static eBoomEffectType GetCritBoomType(int comboLvl)
        {
            if (comboLvl == 0)
            {
                return eBoomEffectType.CritBlue;
            }
            else if (comboLvl == 1)
            {
                return eBoomEffectType.CritPurple;
            }
            else if (comboLvl == 2)
            {
                return eBoomEffectType.CritYellow;
            }
            else
            {
                return eBoomEffectType.CritRed;
            }
        }
        /// <summary>
        /// Only builds asset descriptors and empty queues; nothing is loaded until LoadEffects.
        /// Each burst and rank key gets its asset and its queue added together. That is why
        /// GetBoomObj, GetRankEffect and the dispose methods can index both dictionaries without
        /// checks.
        /// </summary>
        public BubbleNoteUIPool()
        {
            //加载特效资源
            longNoteTrailAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Trailing");
            longHoldAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Hold");
            noteLightingAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "Note_Light");
            critRoundAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_BubbleNote_Light_Crit");
            boomAssetDic.Add(eBoomEffectType.Common, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_common"));
            boomObjQueueDic.Add(eBoomEffectType.Common, new Queue<GameObject>());
            boomAssetDic.Add(eBoomEffectType.CritBlue, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_LightElectric_Blue"));
            boomObjQueueDic.Add(eBoomEffectType.CritBlue, new Queue<GameObject>());
            boomAssetDic.Add(eBoomEffectType.CritPurple, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_LightElectric_Purple"));
            boomObjQueueDic.Add(eBoomEffectType.CritPurple, new Queue<GameObject>());
            boomAssetDic.Add(eBoomEffectType.CritYellow, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_LightElectric_Yellow"));
            boomObjQueueDic.Add(eBoomEffectType.CritYellow, new Queue<GameObject>());
            boomAssetDic.Add(eBoomEffectType.CritRed, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_LightElectric_Red"));
            boomObjQueueDic.Add(eBoomEffectType.CritRed, new Queue<GameObject>());
            boomAssetDic.Add(eBoomEffectType.Hold, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Boom_Hold"));
            boomObjQueueDic.Add(eBoomEffectType.Hold, new Queue<GameObject>());
            rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Miss, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Miss"));
            rankObjQueueDic.Add(MusicTool.eNoteJudgeLevel.Miss, new Queue<GameObject>());
            rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Bad, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Bad"));
            rankObjQueueDic.Add(MusicTool.eNoteJudgeLevel.Bad, new Queue<GameObject>());
            rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Cool, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Cool"));
            rankObjQueueDic.Add(MusicTool.eNoteJudgeLevel.Cool, new Queue<GameObject>());
            rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Great, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Great"));
            rankObjQueueDic.Add(MusicTool.eNoteJudgeLevel.Great, new Queue<GameObject>());
            rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Perfect, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Perfect"));
            rankObjQueueDic.Add(MusicTool.eNoteJudgeLevel.Perfect, new Queue<GameObject>());

            //初始化事件
            Messenger<eBoomEffectType, float, float>.AddListener("BubbleModeShowNoteBoom", GetBoomObj);
        }

        //音符Prefab
		public void SetUIPrefab(UnityEngine.Object _singlePrefab, UnityEngine.Object _doublePrefab, UnityEngine.Object _longPrefab, UnityEngine.Object _slidePrefab)
        {
            // The prefabs are only stored here. InitPoolNote and the Get methods instantiate them,
            // so this must run before either.
            prefab_single = _singlePrefab;
            prefab_double = _doublePrefab;
            prefab_long = _longPrefab;
            prefab_slide = _slidePrefab;
		}
        /// <summary>
        /// Tops each queue up to a fixed size, starting from its current count, so a second call
        /// only adds what is missing. The targets are 20 each of single, slide, double and long
        /// notes and 10 long-hold effects. It needs the note prefabs from SetUIPrefab and the
        /// effect prefabs loaded by LoadEffects.
        /// </summary>
        public void InitPoolNote()
        {
			int count = 0, total = 0;
			
            count = this.singleNoteQueue.Count;
			total = 20;
            // Prebuilt notes go under the scene object named "UI Root" and are parked at world x =
            // 3000, out of view; the Get methods later move them under NoteRoot. Find returns null
            // if no such object exists, and this line then throws.
            GameObject parent = GameObject.Find("UI Root").transform.gameObject;
			for (int i = count; i < total; i++) {
				GameObject singleObj = UnityEngine.Object.Instantiate (prefab_single) as GameObject;
                singleObj.transform.parent = parent.transform;
				singleObj.transform.position = new Vector3 ((float)3000.0, (float)0.0, (float)0.0);
				this.singleNoteQueue.Enqueue (singleObj);
				
			}
			count = this.slideNoteQueue.Count;
			total = 20;
			
			for (int i = count; i < total; i++) {
				GameObject aNote = UnityEngine.Object.Instantiate (prefab_slide) as GameObject;
				aNote.transform.parent = parent.transform;
				aNote.transform.position = new Vector3 ((float)3000.0, (float)0.0, (float)0.0);
				this.slideNoteQueue.Enqueue (aNote);
				
			}
			count = this.doubleNoteQueue.Count;
			total = 20;
			
			for (int i = count; i < total; i++) {
				GameObject aNote = UnityEngine.Object.Instantiate (prefab_double) as GameObject;
				aNote.transform.parent = parent.transform;
				aNote.transform.position = new Vector3 ((float)3000.0, (float)0.0, (float)0.0);
                Modules.UI.UI_DoubleNote ui_note = aNote.GetComponent<Modules.UI.UI_DoubleNote>();

                //双押闪电
                GameObject noteLighint = GameObject.Instantiate(noteLightingAsset.Prefab) as GameObject;
                noteLighint.transform.parent = aNote.transform;
                Transform trf_start = aNote.transform.Find("note_2/lighting_1");
                Transform trf_target = aNote.transform.Find("note_1/lighting_1");
                for (int j = 0; j < 4; j++)
                {
                    Transform child = noteLighint.transform.GetChild(j);
                    ui_note.lightingObjList.Add(child.gameObject);

                    UVChainLightning light1 = child.Find("Light_01").GetComponent<UVChainLightning>();
                    light1.start = trf_start;
                    light1.target = trf_target;
                    UVChainLightning light2 = child.Find("Light_02").GetComponent<UVChainLightning>();
                    light2.start = trf_start;
                    light2.target = trf_target;
                }
				this.doubleNoteQueue.Enqueue (aNote);
			}
			count = this.longNoteQueue.Count;
			total = 20;
			
			for (int i = count; i < total; i++) {
				GameObject aNote = UnityEngine.Object.Instantiate (prefab_long) as GameObject;

                Modules.UI.UI_LongNote ui_note = aNote.GetComponent<Modules.UI.UI_LongNote>();
                // Parenting the trail to trs_pointer makes it follow that transform of the long
                // note.
                GameObject trail = GameObject.Instantiate(longNoteTrailAsset.Prefab) as GameObject;
                trail.transform.parent = ui_note.trs_pointer;
                aNote.transform.parent = parent.transform;
                aNote.transform.position = new Vector3((float)3000.0, (float)0.0, (float)0.0);
                this.longNoteQueue.Enqueue(aNote);
			}

            count = longHoldQueue.Count;
            total = 10;
            for (int i = count; i < total; i++)
            {
                GameObject aNote = UnityEngine.Object.Instantiate(longHoldAsset.Prefab) as GameObject;
                aNote.transform.parent = parent.transform;
                // Hold effects, unlike notes, are stored inactive, and only GetLongHoldObj
                // activates them.
                aNote.SetActive(false);
                longHoldQueue.Enqueue(aNote);
            }

            //判定特效
            total = 5;
            foreach (MusicTool.eNoteJudgeLevel rank in System.Enum.GetValues(typeof(MusicTool.eNoteJudgeLevel)))
            {
                for (int i = count; i < total; i++)
                {
                    GameObject aNote = UnityEngine.Object.Instantiate(rankAssetDic[rank].Prefab) as GameObject;
                    // UI_Judge_Rank records the level, so that DisposeRank can find the queue the
                    // object belongs in.
                    UI_Judge_Rank rankCmp = aNote.AddComponent<UI_Judge_Rank>();
                    rankCmp.Rank = rank;
                    aNote.gameObject.SetActive(false);
                    rankObjQueueDic[rank].Enqueue(aNote);
                }
            }
        }

        /// <summary>
        /// Load bookkeeping shared by LoadEffects and loadEffectCallback.
        /// </summary>
        private int totalEffectCount = 0;
        private int loadEffectCount = 0;
        private Action loadFinishCallback;
        /// <summary>
        /// Starts every effect load and calls callback once all of them have reported back. With
        /// the constructor's entries, the expected total is 6 burst assets plus 5 rank assets plus
        /// the 4 single assets, which is 15.
        /// </summary>
        public void LoadEffects(Action callback)
        {
            loadFinishCallback = callback;
            // Resetting the count lets a later call start a fresh tally.
            loadEffectCount = 0;
            totalEffectCount = boomAssetDic.Count + rankAssetDic.Count + 4;

            foreach (var asset in boomAssetDic)
            {
                asset.Value.Load(loadEffectCallback);
            }
            foreach (var asset in rankAssetDic)
            {
                asset.Value.Load(loadEffectCallback);
            }
            critRoundAsset.Load(loadEffectCallback);
            longNoteTrailAsset.Load(loadEffectCallback);
            longHoldAsset.Load(loadEffectCallback);
            noteLightingAsset.Load(loadEffectCallback);
        }
        /// <summary>
        /// Counts completions. The finish callback fires only when the count equals the total
        /// exactly. A load that never reports back leaves it uncalled, and reports beyond the total
        /// do nothing.
        /// </summary>
        private void loadEffectCallback()
        {
            loadEffectCount++;
            if (loadEffectCount == totalEffectCount)
            {
                if (loadFinishCallback != null)
                    loadFinishCallback();
            }
        }

        /// <summary>
        /// Reuses a queued note or instantiates a new one, puts it under NoteRoot, and tags it with
        /// the burst type to show when it is hit. A new single note gets no extra setup.
        /// </summary>
        public UI_SingleNote GetSingleNote(eBoomEffectType boomEffect = eBoomEffectType.Common)
        {
            GameObject newNoteObj;
            if (singleNoteQueue.Count > 0)
            {
                newNoteObj = singleNoteQueue.Dequeue();
            }
            else
            {
                newNoteObj = UnityEngine.Object.Instantiate(prefab_single) as GameObject;
            }
            // Reparenting through transform.parent keeps the world position and changes the local
            // values, so local scale and position are reset afterwards. This places the note at
            // NoteRoot's origin with unit scale.
            newNoteObj.transform.parent = NoteRoot;
            newNoteObj.transform.localScale = Vector3.one;
            newNoteObj.transform.localPosition = Vector3.zero;

            UI_SingleNote ui_note = newNoteObj.GetComponent<UI_SingleNote>();
            ui_note.BoomType = boomEffect;

            return ui_note;
        }
        /// <summary>
        /// The Contains check turns a second dispose of the same note into a no-op, so the note
        /// never sits in the queue twice. The note is not deactivated, only moved to local x = 3000
        /// under its current parent. Any crit glow on it is returned to its own pool and cleared
        /// from the note.
        /// </summary>
        public void DisposeSingleNote(Modules.UI.UI_SingleNote ui_note)
        {
            if (!singleNoteQueue.Contains(ui_note.gameObject))
            {
                ui_note.gameObject.transform.localPosition = new Vector3(3000, 0, 0);
                singleNoteQueue.Enqueue(ui_note.gameObject);

                if (ui_note.critRound != null)
                {
                    DisposeCritRound(ui_note.critRound);
                    ui_note.critRound = null;
                }
            }
        }
        /// <summary>
        /// Same flow as GetSingleNote, using the slide queue and the slide prefab.
        /// </summary>
        public UI_SlideNote GetSlideNote(eBoomEffectType boomEffect = eBoomEffectType.Common)
        {
            GameObject newNoteObj;
            if (slideNoteQueue.Count > 0)
            {
                newNoteObj = slideNoteQueue.Dequeue();
            }
            else
            {
                newNoteObj = UnityEngine.Object.Instantiate(prefab_slide) as GameObject;
            }
            newNoteObj.transform.parent = NoteRoot;
            newNoteObj.transform.localScale = Vector3.one;
            newNoteObj.transform.localPosition = Vector3.zero;

            UI_SlideNote ui_note = newNoteObj.GetComponent<UI_SlideNote>();
            ui_note.BoomType = boomEffect;

            return ui_note;
        }
        /// <summary>
        /// Same flow as DisposeSingleNote, for slide notes.
        /// </summary>
        public void DisposeSlideNote(Modules.UI.UI_SlideNote ui_note)
        {
            if (!slideNoteQueue.Contains(ui_note.gameObject))
            {
                ui_note.gameObject.transform.localPosition = new Vector3(3000, 0, 0);
                slideNoteQueue.Enqueue(ui_note.gameObject);

                if (ui_note.critRound != null)
                {
                    DisposeCritRound(ui_note.critRound);
                    ui_note.critRound = null;
                }
            }
        }
        /// <summary>
        /// Unlike the other notes, a double note sits at local z = 1 and is explicitly activated. A
        /// queued double note already carries its lightning. Only a newly made one is wired here,
        /// the same way InitPoolNote wires prebuilt ones.
        /// </summary>
        public UI_DoubleNote GetDoubleNote(int comboLvl, eBoomEffectType boomEffect = eBoomEffectType.Common)
        {
            GameObject newNoteObj;
            Modules.UI.UI_DoubleNote aNoteComponent=null;
            if (doubleNoteQueue.Count > 0)
            {
                newNoteObj = doubleNoteQueue.Dequeue();
                aNoteComponent = newNoteObj.GetComponent<Modules.UI.UI_DoubleNote>();
            }
            else
            {
                //第一次自行创建
                newNoteObj = UnityEngine.Object.Instantiate(prefab_double) as GameObject;
                aNoteComponent = newNoteObj.GetComponent<Modules.UI.UI_DoubleNote>();
                //创建双押闪电
                GameObject noteLighint = GameObject.Instantiate(noteLightingAsset.Prefab) as GameObject;
                noteLighint.transform.parent = newNoteObj.transform;

                Transform trf_start = newNoteObj.transform.Find("note_2/lighting_1");
                Transform trf_target = newNoteObj.transform.Find("note_1/lighting_1");
                for (int j = 0; j < 4; j++)
                {
                    Transform child = noteLighint.transform.GetChild(j);
                    aNoteComponent.lightingObjList.Add(child.gameObject);

                    UVChainLightning light1 = child.Find("Light_01").GetComponent<UVChainLightning>();
                    light1.start = trf_start;
                    light1.target = trf_target;
                    UVChainLightning light2 = child.Find("Light_02").GetComponent<UVChainLightning>();
                    light2.start = trf_start;
                    light2.target = trf_target;
                }
            }
            //前为parent，后为child
            newNoteObj.transform.parent = NoteRoot;
            newNoteObj.transform.localScale = Vector3.one;
            newNoteObj.transform.localPosition = new Vector3(0, 0, 1);
            newNoteObj.SetActive(true);
            aNoteComponent.BoomType = boomEffect;
            return aNoteComponent;
        }
        /// <summary>
        /// Both crit glows are released and cleared whenever critRound_1 is set.
        /// </summary>
        public void DisposeDoubleNote(Modules.UI.UI_DoubleNote ui_note)
        {
            if (!doubleNoteQueue.Contains(ui_note.gameObject))
            {
                ui_note.gameObject.transform.localPosition = new Vector3(3000, 0, 0);
                doubleNoteQueue.Enqueue(ui_note.gameObject);

                if (ui_note.critRound_1 != null)
                {
                    DisposeCritRound(ui_note.critRound_1);
                    DisposeCritRound(ui_note.critRound_2);
                    ui_note.critRound_1 = null;
                    ui_note.critRound_2 = null;
                }
            }
        }
        /// <summary>
        /// Defaults to the Hold burst. A new instance gets a trail under trs_pointer with its local
        /// scale, position and rotation reset. Queued instances already carry the trail that
        /// InitPoolNote added.
        /// </summary>
        public UI_LongNote GetLongNote(eBoomEffectType boomEffect=eBoomEffectType.Hold)
        {
            GameObject newNoteObj;
            if (longNoteQueue.Count > 0)
            {
                newNoteObj = longNoteQueue.Dequeue();  
            }
            else
            {    
                newNoteObj = UnityEngine.Object.Instantiate(prefab_long) as GameObject;

                GameObject trail = GameObject.Instantiate(longNoteTrailAsset.Prefab) as GameObject;
                trail.transform.parent = newNoteObj.GetComponent<Modules.UI.UI_LongNote>().trs_pointer;
                trail.transform.localScale = Vector3.one;
                trail.transform.localPosition = Vector3.zero;
                trail.transform.localEulerAngles = Vector3.zero;
            }

            //前为parent，后为child
            newNoteObj.transform.parent = NoteRoot;
            newNoteObj.transform.localScale = Vector3.one;
            newNoteObj.transform.localPosition = Vector3.zero;

            UI_LongNote ui_note = newNoteObj.GetComponent<UI_LongNote>();
            ui_note.BoomType = boomEffect;

            return ui_note;
        }
        /// <summary>
        /// Same flow as DisposeSingleNote, for long notes.
        /// </summary>
        public void DisposeLongNote(Modules.UI.UI_LongNote ui_note)
        {
            if (!longNoteQueue.Contains(ui_note.gameObject))
            {
                ui_note.gameObject.transform.localPosition = new Vector3(3000, 0, 0);
                longNoteQueue.Enqueue(ui_note.gameObject);

                if (ui_note.critRound != null)
                {
                    DisposeCritRound(ui_note.critRound);
                    ui_note.critRound = null;
                }
            }
        }

        /// <summary>
        /// Handler for the "BubbleModeShowNoteBoom" message; it shows a burst of the given type at
        /// local (x, y, 0). No bursts are prebuilt. A pooled burst keeps the NoteRoot parent it got
        /// when it was created; its finish callback is set again and it is activated.
        /// </summary>
        void GetBoomObj(eBoomEffectType type, float x, float y)
        {
            if (boomObjQueueDic[type].Count > 0)
            {
                GameObject boomObj = boomObjQueueDic[type].Dequeue();
                tmpPos.x = x;
                tmpPos.y = y;
                boomObj.transform.localPosition = tmpPos;
                boomObj.GetComponent<BubbleNoteBoom>().finishCallback = DisposeBoomObj;
                boomObj.SetActive(true);
            }
            else
            {
                // A new burst has Unity's "(Clone)" suffix (7 characters) cut from its name, so
                // "UIFX_Note_Boom_common(Clone)" becomes "UIFX_Note_Boom_common". It gets a
                // BubbleNoteBoom that stores its type, so DisposeBoomObj can return it to the
                // right queue.
                GameObject newBoomObj = UnityEngine.Object.Instantiate(boomAssetDic[type].Prefab) as GameObject;
                newBoomObj.name = newBoomObj.name.Substring(0, newBoomObj.name.Length - 7);
                newBoomObj.transform.parent = NoteRoot;
                newBoomObj.transform.localScale = new Vector3(1, 1, 1);
                tmpPos.x = x;
                tmpPos.y = y;
                newBoomObj.transform.localPosition = tmpPos;
                BubbleNoteBoom newBoom = newBoomObj.AddComponent<BubbleNoteBoom>();
                newBoom.Type = type;
                newBoom.finishCallback = DisposeBoomObj;
                newBoomObj.SetActive(true);
            }
        }
        /// <summary>
        /// Finish callback of a burst: hides it and queues it by type. Once the dance has ended,
        /// the object is left untouched instead.
        /// </summary>
        void DisposeBoomObj(eBoomEffectType type, GameObject obj)
        {
            if (!AppInterface.DanceModule.IsDanceEnd)
            {
                obj.SetActive(false);
                boomObjQueueDic[type].Enqueue(obj);
            }
        }

        /// <summary>
        /// Sets localPosition relative to the object's existing parent. That parent is UI Root for
        /// the objects InitPoolNote built, and NoteRoot for objects created here. The caller holds
        /// the returned object until it passes it to DisposeLongHoldObj.
        /// </summary>
        public GameObject GetLongHoldObj(float x, float y)
        {
            if (longHoldQueue.Count > 0)
            {
                GameObject holdObj = longHoldQueue.Dequeue();
                tmpPos.x = x;
                tmpPos.y = y;
                holdObj.transform.localPosition = tmpPos;
                holdObj.SetActive(true);
                return holdObj;
            }
            else
            {
                // The name loses its 7-character "(Clone)" suffix, the same as for bursts.
                GameObject newBoomObj = UnityEngine.Object.Instantiate(longHoldAsset.Prefab) as GameObject;
                newBoomObj.name = newBoomObj.name.Substring(0, newBoomObj.name.Length - 7);
                newBoomObj.transform.parent = NoteRoot;
                newBoomObj.transform.localScale = new Vector3(1, 1, 1);
                tmpPos.x = x;
                tmpPos.y = y;
                newBoomObj.transform.localPosition = tmpPos;
                newBoomObj.SetActive(true);
                return newBoomObj;
            }
        }
        /// <summary>
        /// Hides the hold effect and queues it, unless the dance has ended.
        /// </summary>
        public void DisposeLongHoldObj(GameObject obj)
        {
            if (!AppInterface.DanceModule.IsDanceEnd)
            {
                obj.SetActive(false);
                longHoldQueue.Enqueue(obj);
            }
        }

        //显示判定
        public Modules.UI.UI_Judge_Rank GetRankEffect(MusicTool.eNoteJudgeLevel rank, Vector3 pos)
        {
            // Places a judge-rank effect at a world position under NoteRoot, whereas bursts use
            // local positions. Queued objects are inactive, and this method does not activate
            // them. Both paths set the finish callback, so the effect comes back through
            // DisposeRank.
            if (rankObjQueueDic[rank].Count > 0)
            {
                GameObject rankObj = rankObjQueueDic[rank].Dequeue();
                rankObj.transform.parent = NoteRoot;
                rankObj.transform.position = pos;
                rankObj.transform.localScale = Vector3.one;
                UI_Judge_Rank cmp = rankObj.GetComponent<UI_Judge_Rank>();
                cmp.finishCallback = this.DisposeRank;
                return cmp;
            }
            else
            {
                // A new rank effect loses its "(Clone)" suffix and gets a UI_Judge_Rank that holds
                // its level.
                GameObject newRank = UnityEngine.Object.Instantiate(rankAssetDic[rank].Prefab) as GameObject;
                newRank.name = newRank.name.Substring(0, newRank.name.Length - 7);
                newRank.transform.parent = NoteRoot;
                newRank.transform.localScale = Vector3.one;
                newRank.transform.position = pos;
                UI_Judge_Rank cmp = newRank.AddComponent<UI_Judge_Rank>();
                cmp.Rank = rank;
                cmp.finishCallback = this.DisposeRank;
                return cmp;
            }
        }
        /// <summary>
        /// Hides the effect and queues it by the level stored on its component, unless the dance
        /// has ended.
        /// </summary>
        public void DisposeRank(Modules.UI.UI_Judge_Rank ui_rank)
        {
            if (!AppInterface.DanceModule.IsDanceEnd)
            {
                ui_rank.gameObject.SetActive(false);
                rankObjQueueDic[ui_rank.Rank].Enqueue(ui_rank.gameObject);
            }
        }
      
        //显示会心底光
        public GameObject GetCritRoundObj()
        {
            // Hands out an active crit glow without changing its parent, so the caller places it.
            // When the glow is returned, DisposeCritRound moves it back under NoteRoot.
            if (critRoundQueue.Count > 0)
            {
                GameObject obj = critRoundQueue.Dequeue();
                obj.SetActive(true);
                return obj;
            }
            else
            {
                //第一次自行创建
                GameObject roundObj = GameObject.Instantiate(critRoundAsset.Prefab) as GameObject;
                roundObj.SetActive(true);
                return roundObj;
            }
        }
        /// <summary>
        /// Called by the note dispose methods. Once the dance has ended, the glow is left where it
        /// is instead of being reparented and queued.
        /// </summary>
        public void DisposeCritRound(GameObject obj)
        {
            if (!AppInterface.DanceModule.IsDanceEnd)
            {
                obj.transform.parent = NoteRoot;
                obj.SetActive(false);
                critRoundQueue.Enqueue(obj);
            }
        }

        //销毁所有跳舞相关特效
        public void Destroy()
        {
            // The listener is removed first; otherwise a later message would reach GetBoomObj
            // after the dictionaries below are cleared. Only objects currently in the queues are
            // destroyed. Objects that were handed out and not returned are not reached. Afterwards
            // the burst and rank dictionaries are empty, so lookups by their Get and dispose
            // methods would throw.
            Messenger<eBoomEffectType, float, float>.RemoveListener("BubbleModeShowNoteBoom", GetBoomObj);

            foreach (GameObject obj in singleNoteQueue) {
                UnityEngine.Object.Destroy(obj);
            } singleNoteQueue.Clear();
            foreach (GameObject obj in slideNoteQueue)
            {
                UnityEngine.Object.Destroy(obj);
            } slideNoteQueue.Clear();
            foreach (GameObject obj in doubleNoteQueue)
            {
                UnityEngine.Object.Destroy(obj);
            } doubleNoteQueue.Clear();
            foreach (GameObject obj in longNoteQueue)
            {
                UnityEngine.Object.Destroy(obj);
            } longNoteQueue.Clear();
            foreach (GameObject obj in longHoldQueue)
            {
                UnityEngine.Object.Destroy(obj);
            } longHoldQueue.Clear();

            foreach (var kvp in boomObjQueueDic){
                foreach (GameObject obj in kvp.Value)
                {
                    UnityEngine.Object.Destroy(obj);
                }
                kvp.Value.Clear();
            }
            boomObjQueueDic.Clear();

            foreach (var kvp in rankObjQueueDic)
            {
                foreach (GameObject obj in kvp.Value)
                {
                    UnityEngine.Object.Destroy(obj);
                }
                kvp.Value.Clear();
            }
            rankObjQueueDic.Clear();

            // The crit-glow queue is drained with Dequeue, so it ends empty without a separate
            // Clear.
            while (critRoundQueue.Count > 0)
            {
                UnityEngine.Object.Destroy(critRoundQueue.Dequeue());
            }

            // Asset descriptors are released only after the instances made from them.
            foreach (var kvp in rankAssetDic){
                kvp.Value.Destroy();
            }
            rankAssetDic.Clear();
            foreach (var kvp in boomAssetDic){
                kvp.Value.Destroy();
            }
            boomAssetDic.Clear();
            critRoundAsset.Destroy();
            longNoteTrailAsset.Destroy();
            longHoldAsset.Destroy();
            noteLightingAsset.Destroy();
        }
    }//BubbleNoteUIPool
}//Dance
