/*
 * Drives the burst audition overlay: message handlers from the dance logic show and hide the UI,
 * load a group of arrows, and play judge-level and warning effects. Update sweeps a cursor across
 * a bar that restarts every four-beat period of the BGM clock. OnShowWnd creates 12 arrow cells
 * once and starts a coroutine that loads every effect asset, waits for all load callbacks, and
 * then instantiates the effects; OnHideWnd destroys them again. Input arrives through OnDrumDown.
 * Arrow keys are checked against the current group's expected arrows, and the beat key is judged
 * by the cursor fraction that UpdateCursor last stored, against the group's timing ranges.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public sealed class UI_DanceBurstAu : UIWndBase, IAuditionDrumDown
    {
        [SerializeField]
        private GameObject prefabArrows;

        [SerializeField]
        private GameObject hideRoot;
        [SerializeField]
        private UICenterGrid arrowGrid;
        [SerializeField]
        private TweenAlpha taBeatBG;
        [SerializeField]
        private Transform beginCursor;
        [SerializeField]
        private Transform endCursor;
        [SerializeField]
        private Transform effRoot;
        [SerializeField]
        private Transform transCursor;

        [SerializeField]
        private UILabel lbl_Level;
        [SerializeField]
        private UILabel lbl_LevelValue;
        [SerializeField]
        private UILabel lbl_PerfectCount;
        [SerializeField]
        private TweenAlpha ta_Perfect;
        [SerializeField]
        private Transform starEffRoot;

        /// <summary>
        /// In LoadUIEff, each button's BeatType selects which arrow-button effect is parented under
        /// it. Every BeatType used here must be one of the five keys loaded into arrowBtnAssetDic.
        /// </summary>
        [SerializeField]
        private UI_AuditionDrumBeat[] arryDrumBeat;


        /// <summary>
        /// Filled by LoadUIEff and instantiated into rankObjDic. Both dictionaries are cleared in
        /// OnHideWnd, so the next show can Add the same keys again without a duplicate-key
        /// exception.
        /// </summary>
        private Dictionary<Dance.MusicTool.eNoteJudgeLevel, EffectAssetItem> rankAssetDic = new Dictionary<Dance.MusicTool.eNoteJudgeLevel, EffectAssetItem>(Dance.DanceCommonDefine.NoteJudgeLevelEnumComparer);
        private Dictionary<Dance.MusicTool.eNoteJudgeLevel, GameObject> rankObjDic = new Dictionary<Dance.MusicTool.eNoteJudgeLevel, GameObject>(Dance.DanceCommonDefine.NoteJudgeLevelEnumComparer);

        private Dictionary<Dance.AuditionBeatType, EffectAssetItem> arrowBtnAssetDic = new Dictionary<Dance.AuditionBeatType, EffectAssetItem>(Dance.DanceCommonDefine.AuditionBeatTypeEnumComparer);
        private Dictionary<Dance.AuditionBeatType, GameObject> arrowBtnObjDic = new Dictionary<Dance.AuditionBeatType, GameObject>(Dance.DanceCommonDefine.AuditionBeatTypeEnumComparer);

        /// <summary>
        /// These two lists are filled in pairs, one entry per arrow cell, so index i in either list
        /// matches arrowsList[i]. Blue bursts play on an accepted arrow key, and yellow bursts play
        /// on a beat that lands in a range.
        /// </summary>
        private List<GameObject> boomBlueObjList = new List<GameObject>();
        private List<GameObject> boomYellowObjList = new List<GameObject>();

        private EffectAssetItem boomBlueAsset;
        private EffectAssetItem boomYellowAsset;
        private EffectAssetItem starAsset;
        private EffectAssetItem warning1Asset;
        private EffectAssetItem warning2Asset;

        private GameObject starObj = null;
        private GameObject warning1Obj = null;
        private GameObject warning2Obj = null;

        /// <summary>
        /// This is a fixed pool of 12 cells, and a group's arrows fill it from index 0. A group
        /// with more than 12 arrows would index past the pool.
        /// </summary>
        private List<UI_BurstAuArrows> arrowsList = new List<UI_BurstAuArrows>();

        private Dance.BurstAuGroup curGroup = null;
        /// <summary>
        /// Set by OnDisplayArrows. It opens the beat-key window and sets the beat background tween
        /// to half a beat.
        /// </summary>
        private float oneBeatTime;
        /// <summary>
        /// BGM time before which the beat key is ignored for the current group; never negative.
        /// </summary>
        private float openClickBeatTime;

        /// <summary>
        /// These come from OnDisplayUI, and UpdateCursor divides by fourBeatTime. It must be
        /// nonzero whenever hideRoot is active.
        /// </summary>
        private float musicBeginTime;
        private float fourBeatTime;

        /// <summary>
        /// Passed to every arrow SetState call, and it enables the love fly broadcast on a
        /// successful beat.
        /// </summary>
        private bool isCoupleLove;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_burst_au;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger<float, float>.AddListener("AuditionDisplayUI", OnDisplayUI);
            Messenger.AddListener("AuditionHideUI", OnHideUI);

            Messenger<Dance.BurstAuGroup, float>.AddListener("BurstAuDisplayArrows", OnDisplayArrows);
            Messenger.AddListener("AuditionHideArrows", OnHideArrows);

            Messenger<Dance.MusicTool.eNoteJudgeLevel, ushort>.AddListener("AuditionShowJudgeLevel", OnShowJudgeLevel);
            Messenger<int>.AddListener("AuditionModelChangeComboLvl", OnChangeComboLvl);
            Messenger<float>.AddListener("BurstReverseKeyWarning", OnShowReverseWarningEffect);
            Messenger<float>.AddListener("BurstDoubleKeyWarning", OnShowDoubleWarningEffect);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<float, float>.RemoveListener("AuditionDisplayUI", OnDisplayUI);
            Messenger.RemoveListener("AuditionHideUI", OnHideUI);

            Messenger<Dance.BurstAuGroup, float>.RemoveListener("BurstAuDisplayArrows", OnDisplayArrows);
            Messenger.RemoveListener("AuditionHideArrows", OnHideArrows);

            Messenger<Dance.MusicTool.eNoteJudgeLevel, ushort>.RemoveListener("AuditionShowJudgeLevel", OnShowJudgeLevel);
            Messenger<int>.RemoveListener("AuditionModelChangeComboLvl", OnChangeComboLvl);
            Messenger<float>.RemoveListener("BurstReverseKeyWarning", OnShowReverseWarningEffect);
            Messenger<float>.RemoveListener("BurstDoubleKeyWarning", OnShowDoubleWarningEffect);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Cells are created on the first show only; later shows reuse the same pool.
            if (arrowsList.Count == 0)
            {
                for (int i = 0; i < 12; i++)
                {
                    UI_BurstAuArrows arrows = NGUITools.AddChild(arrowGrid.gameObject, prefabArrows).GetComponent<UI_BurstAuArrows>();

                    arrowsList.Add(arrows);
                }
            }

            // The grid lays out only active cells, ordered by name. CreateArrowsCell renames each
            // used cell to its index.
            arrowGrid.hideInactive = true;
            arrowGrid.isSortByName = true;
            arrowGrid.gameObject.SetActive(false);

            taBeatBG.enabled = false;
            // PingPong keeps the beat background pulsing back and forth once ResetPlayBeatBgAnim
            // starts it.
            taBeatBG.style = UITweener.Style.PingPong;

            hideRoot.SetActive(false);
            // The level label stays invisible until OnDisplayArrows shows a group.
            lbl_Level.alpha = 0;
            lbl_PerfectCount.gameObject.SetActive(false);

            ta_Perfect.duration = 1.2f;

            // The coroutine runs on the shared UICoroutine host. ReadyShow stays false until the
            // effects exist.
            UICoroutine.uiCoroutine.StartCoroutine(LoadUIEff());

            isCoupleLove = ClientData.ClientRoom.Singleton.CurrRoomInfo.teamType == JallaRa.ERoomTeamType.ERoomTeamType_Couple;

            InputManager.Singleton.Init(DanceMode.BurstAu);

            // On PC, the click processor receives this window so it can route input to it.
            if (InputManager.CurrentPlatform == CurrentPlatform.PC)
            {
                InputManager.PCBurstAuClickProcess.UI_DanceBurstAu = this;
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            InputManager.Singleton.Stop(DanceMode.BurstAu);
            curGroup = null;

            // Instances are destroyed first, then their source assets are released. Each
            // dictionary is emptied so the next LoadUIEff can add the same keys again.
            foreach (var item in rankObjDic)
            {
                Destroy(item.Value);
            }
            rankObjDic.Clear();

            foreach (var item in rankAssetDic)
            {
                item.Value.Destroy();
            }
            rankAssetDic.Clear();

            foreach (var item in arrowBtnObjDic)
            {
                Destroy(item.Value);
            }
            arrowBtnObjDic.Clear();

            foreach (var item in arrowBtnAssetDic)
            {
                item.Value.Destroy();
            }
            arrowBtnAssetDic.Clear();

            // Uses the blue count for both lists, which relies on LoadUIEff adding to them in
            // pairs.
            for (int index = 0, count = boomBlueObjList.Count; index < count; index++)
            {
                Destroy(boomBlueObjList[index]);
                Destroy(boomYellowObjList[index]);
            }
            boomBlueObjList.Clear();
            boomYellowObjList.Clear();

            boomBlueAsset.Destroy();
            boomBlueAsset = null;
            boomYellowAsset.Destroy();
            boomYellowAsset = null;

            Destroy(starObj);
            starObj = null;
            starAsset.Destroy();
            starAsset = null;

            Destroy(warning1Obj);
            warning1Obj = null;
            warning1Asset.Destroy();
            warning1Asset = null;

            Destroy(warning2Obj);
            warning2Obj = null;
            warning2Asset.Destroy();
            warning2Asset = null;
        }

        /// <summary>
        /// Shared by OnLoadUIEff and the coroutine's wait loop. The callback counts completed
        /// loads, and the loop polls the flag once per frame.
        /// </summary>
        private int loadUICount;

        private bool isLoadFinished;

        private IEnumerator LoadUIEff()
        {
            ReadyShow = false;
            isLoadFinished = false;
            loadUICount = 0;

            #region 资源加载
            // OnShowJudgeLevel indexes rankObjDic directly. A judge level not added here would
            // throw when that level is shown.
            rankAssetDic.Add(Dance.MusicTool.eNoteJudgeLevel.Miss, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Miss"));
            rankAssetDic.Add(Dance.MusicTool.eNoteJudgeLevel.Bad, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Bad"));
            rankAssetDic.Add(Dance.MusicTool.eNoteJudgeLevel.Cool, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Cool"));
            rankAssetDic.Add(Dance.MusicTool.eNoteJudgeLevel.Great, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Great"));
            rankAssetDic.Add(Dance.MusicTool.eNoteJudgeLevel.Perfect, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Perfect"));
            foreach (var item in rankAssetDic)
            {
                item.Value.Load(OnLoadUIEff);
            }

            arrowBtnAssetDic.Add(Dance.AuditionBeatType.UP, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Up"));
            arrowBtnAssetDic.Add(Dance.AuditionBeatType.Down, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Down"));
            arrowBtnAssetDic.Add(Dance.AuditionBeatType.Left, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Left"));
            arrowBtnAssetDic.Add(Dance.AuditionBeatType.Right, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Right"));
            arrowBtnAssetDic.Add(Dance.AuditionBeatType.Beat, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Beat"));
            foreach (var item in arrowBtnAssetDic)
            {
                item.Value.Load(OnLoadUIEff);
            }

            boomBlueAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Note_Boom_Blue");
            boomYellowAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Note_Boom_Yellow");
            starAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Star");
            warning1Asset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_fanjianyujing_001");
            warning2Asset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_shuangjianyujing_001");

            // These five single assets are the "+ 5" that OnLoadUIEff adds to the dictionary
            // counts.
            boomBlueAsset.Load(OnLoadUIEff);
            boomYellowAsset.Load(OnLoadUIEff);
            starAsset.Load(OnLoadUIEff);
            warning1Asset.Load(OnLoadUIEff);
            warning2Asset.Load(OnLoadUIEff);
            while (!isLoadFinished) yield return null;
            #endregion

            #region 特效物体实例化
            // Reached only after all 15 load callbacks (5 rank + 5 arrow + 5 single) have set
            // isLoadFinished.
            foreach (var item in rankAssetDic)
            {
                GameObject obj = GameObject.Instantiate(item.Value.Prefab) as GameObject;
                obj.transform.parent = effRoot;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.SetActive(false);

                rankObjDic.Add(item.Key, obj);
            }

            // The perfect-count label is reparented into the Perfect effect's hierarchy, so it
            // moves and shows with that effect. The child path must exist in the prefab.
            lbl_PerfectCount.cachedTransform.parent = rankObjDic[Dance.MusicTool.eNoteJudgeLevel.Perfect].transform.Find("Note_Perfect/size/au_perfect");
            lbl_PerfectCount.cachedTransform.localPosition = new Vector3(-2.5f, 0.143f, 0);

            foreach (var item in arrowBtnAssetDic)
            {
                GameObject obj = GameObject.Instantiate(item.Value.Prefab) as GameObject;
                obj.transform.parent = effRoot;
                obj.transform.localScale = Vector3.one;
                obj.SetActive(false);

                arrowBtnObjDic.Add(item.Key, obj);
            }
            // Each drum button gets its matching arrow-button effect as a child at its origin.
            // OnDrumDown's flash then appears on the pressed button.
            for (int index = 0, count = arryDrumBeat.Length; index < count; index++)
            {
                arrowBtnObjDic[arryDrumBeat[index].BeatType].transform.parent = arryDrumBeat[index].transform;
                arrowBtnObjDic[arryDrumBeat[index].BeatType].transform.localPosition = Vector3.zero;
            }

            // One blue and one yellow burst per cell. These positions are provisional;
            // CreateArrowsCell moves the bursts after each grid Reposition.
            for (int i = 0, count = arrowsList.Count; i < count; i++)
            {
                GameObject boomObj = GameObject.Instantiate(boomBlueAsset.Prefab) as GameObject;
                boomObj.transform.parent = effRoot;
                boomObj.transform.position = arrowsList[i].transform.position;
                boomObj.SetActive(false);
                boomBlueObjList.Add(boomObj);

                boomObj = GameObject.Instantiate(boomYellowAsset.Prefab) as GameObject;
                boomObj.transform.parent = effRoot;
                boomObj.transform.position = arrowsList[i].transform.position;
                boomObj.SetActive(false);
                boomYellowObjList.Add(boomObj);
            }

            starObj = GameObject.Instantiate(starAsset.Prefab) as GameObject;
            starObj.transform.parent = starEffRoot;
            starObj.transform.position = starEffRoot.position;

            // Both warning effects sit 112 units above effRoot. Each gets a DelayDisabled that
            // targets the object itself with a 2 second delay, so the warning handlers only call
            // SetActive(true).
            warning1Obj = GameObject.Instantiate(warning1Asset.Prefab) as GameObject;
            warning1Obj.transform.parent = effRoot;
            warning1Obj.transform.localScale = Vector3.one;
            warning1Obj.transform.localPosition = new Vector3(0, 112, 0);
            warning1Obj.AddComponent<UIParticlesEffectAutoSort>();
            DelayDisabled waring1DD = warning1Obj.AddComponent<DelayDisabled>();
            waring1DD.target02 = warning1Obj;
            waring1DD.delayTime02 = 2f;
            warning1Obj.SetActive(false);

            warning2Obj = GameObject.Instantiate(warning2Asset.Prefab) as GameObject;
            warning2Obj.transform.parent = effRoot;
            warning2Obj.transform.localScale = Vector3.one;
            warning2Obj.transform.localPosition = new Vector3(0, 112, 0);
            warning2Obj.AddComponent<UIParticlesEffectAutoSort>();
            DelayDisabled waring2DD = warning2Obj.AddComponent<DelayDisabled>();
            waring2DD.target02 = warning2Obj;
            warning2Obj.SetActive(false);
            waring2DD.delayTime02 = 2f;

            #endregion

            // Only now is the window marked ready, after every effect object exists.
            ReadyShow = true;
        }

        private void OnLoadUIEff()
        {
            loadUICount++;
            // Expected total with the current assets: 5 + 5 + 5 = 15. Adding an asset to either
            // dictionary raises the target automatically, but a new single asset also needs this
            // constant changed.
            if (loadUICount == rankAssetDic.Count + arrowBtnAssetDic.Count + 5)
                isLoadFinished = true;
        }

        private void CreateArrowsCell(Dance.BurstAuGroup group)
        {
            // All 12 cells are reset first. Cells beyond this group's count are left in their
            // reset state.
            ResetAllArrows();
            for (int i = 0, count = group.arrowsList.Count; i < count; i++)
            {
                arrowsList[i].arrowDir = (byte)group.arrowsList[i].arrowsDir;
                arrowsList[i].arrowType = group.arrowsList[i].arrowType;

                arrowsList[i].SetState(UI_BurstAuArrows.ArrowState.eNone, isCoupleLove);

                // Index names give the grid its display order.
                arrowsList[i].gameObject.name = i.ToString();
                arrowsList[i].gameObject.SetActive(true);
            }

            // Reposition runs after the cells are activated, because the hidden grid lays out only
            // active cells.
            arrowGrid.gameObject.SetActive(true);
            arrowGrid.Reposition();

            // Bursts are moved only after Reposition, because the cell positions change there.
            for (int i = 0, count = group.arrowsList.Count; i < count; i++)
            {
                boomBlueObjList[i].transform.position = arrowsList[i].transform.position;
                boomYellowObjList[i].transform.position = arrowsList[i].transform.position;
            }

            // For example, a displayTime of 10.0 and a oneBeatTime of 0.5 give 10.5. A negative
            // sum is clamped to 0.
            openClickBeatTime = (float)group.displayTime + oneBeatTime;//开始算一拍时间
            openClickBeatTime = Mathf.Max(0, openClickBeatTime);

            //按192步的音乐播放时间，计算每段的判断时间点
            float stepTime = 0.25f;
            // Rewrites the group's ranges in place on every display. With a stepTime of 0.25 and
            // an offset of 0.75, a StartBeat of 0.4 becomes 0.85 and an EndBeat of 1 becomes 1.0.
            float fixEndTime = 0.75f;
            for (int i = 0, count = group.rangeList.Count; i < count; i++)
            {

                group.rangeList[i].StartTime = fixEndTime + group.rangeList[i].StartBeat * stepTime;
                group.rangeList[i].EndTime = fixEndTime + group.rangeList[i].EndBeat * stepTime;
            }
        }

        private void ResetAllArrows()
        {
            for (int i = 0, count = arrowsList.Count; i < count; i++)
            {
                arrowsList[i].Reset();
            }
        }

        /// <summary>
        /// Toggling off then on restarts the button's effect even if it is still playing. The
        /// judging below runs only while arrows are shown and a group is set.
        /// </summary>
        public void OnDrumDown(Dance.AuditionBeatType beatType)
        {
            if (arrowBtnObjDic.ContainsKey(beatType))
            {
                arrowBtnObjDic[beatType].SetActive(false);
                arrowBtnObjDic[beatType].SetActive(true);
            }

            if (arrowGrid.gameObject.activeSelf && curGroup != null)
            {
                if (beatType == Dance.AuditionBeatType.Beat)
                {
                    // The beat key counts only once the opening beat has passed and the group
                    // reports HasOneHit. isHitBeat is set whether or not the timing matched a
                    // range.
                    if (AudioManager.GetAudioTime(eAudioChannel.BGM) >= openClickBeatTime && curGroup.HasOneHit())
                    {
                        // moveRate is the 0 to 1 cursor fraction stored by the last UpdateCursor.
                        if (JudgeBeatRound(moveRate))
                        {
                            for (int i = 0; i < curGroup.arrowsList.Count; i++)
                            {
                                boomYellowObjList[i].SetActive(false);
                                boomYellowObjList[i].SetActive(true);
                            }

                            if (isCoupleLove)
                            {
                                List<Vector3> listPos = new List<Vector3>();
                                for (int i = 0; i < arrowsList.Count; i++)
                                {
                                    // The i bound against curGroup.arrowsList guards the pool
                                    // cells that lie beyond the group.
                                    if (arrowsList[i].gameObject.activeSelf && arrowsList[i].spLove != null && i < curGroup.arrowsList.Count && curGroup.arrowsList[i].IsHit)
                                    {
                                        listPos.Add(arrowsList[i].spLove.cachedTransform.position);
                                    }
                                }

                                Messenger<List<Vector3>>.Broadcast("OnShowLoveFlyAnim", listPos);
                            }
                        }
                        curGroup.isHitBeat = true;
                    }

                    // The beat key never falls through to the arrow-direction handling.
                    return;
                }

                int nextArrowIndex;
                // The beat type is cast straight to an arrow direction. When CheckNextHit accepts
                // it, the cell at curArrowIndex - 1, clamped to 0, is treated as the one just hit.
                if (curGroup.CheckNextHit(((Dance.AuditionArrowsDirection)beatType)))
                {
                    nextArrowIndex = curGroup.curArrowIndex - 1;
                    if (nextArrowIndex < 0)
                    {
                        nextArrowIndex = 0;
                    }

                    // While the group is unfinished and the arrow at curArrowIndex has exactly one
                    // hit, that arrow becomes the target instead of the previous one.
                    if (!curGroup.IsAllHit() && curGroup.arrowsList[curGroup.curArrowIndex].hitCount == 1)
                        nextArrowIndex = curGroup.curArrowIndex;

                    boomBlueObjList[nextArrowIndex].SetActive(false);
                    boomBlueObjList[nextArrowIndex].SetActive(true);

                    // A double-key arrow with exactly one hit keeps its current state. Every other
                    // accepted arrow is marked as hit.
                    if (curGroup.arrowsList[nextArrowIndex].arrowType != Dance.AuditionArrowType.doubleKey
                        || curGroup.arrowsList[nextArrowIndex].hitCount != 1)
                        arrowsList[nextArrowIndex].SetState(UI_BurstAuArrows.ArrowState.eHit, isCoupleLove);

					AudioManager.PlayAndroidAudio("au_hit", eAudioChannel.Sound_Effect);
                    return;
                }

                // A rejected key targets the same clamped index as an accepted one. A cell already
                // marked as hit is left unchanged.
                nextArrowIndex = curGroup.curArrowIndex - 1;
                if (nextArrowIndex < 0)
                {
                    nextArrowIndex = 0;
                }
                //此处，目的是为了双箭头多按别的箭头也显示miss
                if (!arrowsList[nextArrowIndex].IsSetHit)
                {
                    arrowsList[nextArrowIndex].SetState(UI_BurstAuArrows.ArrowState.eMiss, isCoupleLove);
                }
            }
        }

        /// <summary>
        /// The first range containing judgeTime wins and writes its rank to the group. With no
        /// match, judgeLevel is left untouched and the method returns false.
        /// </summary>
        private bool JudgeBeatRound(float judgeTime)
        {
            bool success = false;
            for (int i = 0; i < curGroup.rangeList.Count; i++)
            {
                if (curGroup.rangeList[i].IsInRange(judgeTime))
                {
                    success = true;
                    curGroup.judgeLevel = curGroup.rangeList[i].RangeRank;

                    break;
                }
            }

            return success;
        }

        /// <summary>
        /// Stores the cursor timing for UpdateCursor. It also hides the arrows and any judge effect
        /// still visible from the previous round.
        /// </summary>
        private void OnDisplayUI(float beatTime, float beginTime)
        {
            hideRoot.SetActive(true);
            arrowGrid.gameObject.SetActive(false);

            fourBeatTime = beatTime;

            musicBeginTime = beginTime;
            foreach (var item in rankObjDic)
            {
                if (item.Value.activeSelf)
                    item.Value.SetActive(false);
            }
        }

        private void OnHideUI()
        {
            hideRoot.SetActive(false);
            curGroup = null;
        }

        private void OnShowJudgeLevel(Dance.MusicTool.eNoteJudgeLevel level, ushort perfectComboNum)
        {
            // Toggling restarts the effect. level must be one of the five keys loaded in
            // LoadUIEff.
            rankObjDic[level].SetActive(false);
            rankObjDic[level].SetActive(true);
            if (level == Dance.MusicTool.eNoteJudgeLevel.Miss)
            {
                AudioManager.PlayAudio("au_miss", eAudioChannel.Sound_UI);
            }
            else if (level == Dance.MusicTool.eNoteJudgeLevel.Bad)
            {
                AudioManager.PlayAudio("au_bad", eAudioChannel.Sound_UI);
            }
            else if (level == Dance.MusicTool.eNoteJudgeLevel.Cool)
            {
                AudioManager.PlayAudio("au_cool", eAudioChannel.Sound_UI);
            }
            else if (level == Dance.MusicTool.eNoteJudgeLevel.Great)
            {
                AudioManager.PlayAudio("au_great", eAudioChannel.Sound_UI);
            }
            else if (level == Dance.MusicTool.eNoteJudgeLevel.Perfect)
            {
                lbl_PerfectCount.text = perfectComboNum.ToString();
                lbl_PerfectCount.cachedGameObject.SetActive(true);
                ta_Perfect.ResetToBeginning();
                ta_Perfect.PlayForward();

                // perfectRank counts the leading thresholds that the combo has reached, stopping
                // at the first one not met. With thresholds 10, 20 and 30, a combo of 25 gives
                // rank 2.
                int perfectRank = 0;
                for (int index = 0, count = Config_t_system_config.Singleton.AuPerfectComboRank.Length; index < count; index++)
                {
                    if (perfectComboNum < Config_t_system_config.Singleton.AuPerfectComboRank[index].combo)
                        break;

                    perfectRank = index + 1;
                }

                // Ranks above 5 still play the fifth sound, but the extra voice plays only at
                // exactly 5. Ranks 0 and 1 both fall to the last branch.
                if (perfectRank >= 5)
                {
                    AudioManager.PlayAudio("au_perfect5", eAudioChannel.Sound_UI);
                    if (perfectRank == 5)
                    {
                        AudioManager.PlayAudio("unbelievable", eAudioChannel.Sound_UI);
                    }
                }
                else if (perfectRank == 4)
                {
                    AudioManager.PlayAudio("au_perfect4", eAudioChannel.Sound_UI);
                    AudioManager.PlayAudio("amazing", eAudioChannel.Sound_UI);
                }
                else if (perfectRank == 3)
                {
                    AudioManager.PlayAudio("au_perfect3", eAudioChannel.Sound_UI);
                    AudioManager.PlayAudio("socazy", eAudioChannel.Sound_UI);
                }
                else if (perfectRank == 2)
                    AudioManager.PlayAudio("au_perfect2", eAudioChannel.Sound_UI);
                else
                    AudioManager.PlayAudio("au_perfect1", eAudioChannel.Sound_UI);
            }
        }

        private void OnDisplayArrows(Dance.BurstAuGroup group, float oneBeatTime)
        {
            // oneBeatTime must be stored before CreateArrowsCell and ResetPlayBeatBgAnim, because
            // both read it.
            this.oneBeatTime = oneBeatTime;

            curGroup = group;
            CreateArrowsCell(curGroup);

            ResetPlayBeatBgAnim();

            // The level is shown as the numeric value of the group's level state.
            lbl_LevelValue.text = ((byte)group.levelState).ToString();
            lbl_Level.alpha = 1;
        }

        private void OnHideArrows()
        {
            curGroup = null;
            arrowGrid.gameObject.SetActive(false);
            lbl_Level.alpha = 0;
        }

        private void ResetPlayBeatBgAnim()
        {
            taBeatBG.value = taBeatBG.from;
            // With PingPong, each direction takes half a beat, so one full pulse spans a beat. For
            // example, a oneBeatTime of 0.5 gives 0.25 s each way.
            taBeatBG.duration = oneBeatTime / 2;
            taBeatBG.ResetToBeginning();
            taBeatBG.PlayForward();
        }

        private void OnChangeComboLvl(int comboLvl)
        {
            // Clamped into the colour table. For example, a comboLvl of 9 with 5 colours uses
            // index 4, and a negative value uses index 0.
            if (comboLvl < 0)
                comboLvl = 0;
            else if (comboLvl >= UI_Dance.ComboLblColors.Length)
                comboLvl = UI_Dance.ComboLblColors.Length - 1;

            lbl_Level.color = UI_Dance.ComboLblColors[comboLvl];
            lbl_LevelValue.color = UI_Dance.ComboLblColors[comboLvl];
        }

        private void Update()
        {
            UpdateCursor();
        }

        private void UpdateCursor()
        {
            // When the BGM clock reports no progress and is nonzero, time is extrapolated from
            // centerAudioTime with the frame delta. lastAudioTime keeps the last real reading, so
            // extrapolation continues each frame until the clock passes it again.
            if (hideRoot.activeSelf)
            {
                audioTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
                if (audioTime <= lastAudioTime && audioTime != 0)
                {
                    audioTime = centerAudioTime + Time.deltaTime;
                    centerAudioTime = audioTime;
                }
                else
                {
                    lastAudioTime = audioTime;
                    centerAudioTime = audioTime;
                }

                // The elapsed time is folded into one four-beat period. With a begin time of 2, a
                // period of 2.0 and an audio time of 7.0, (5 % 2) / 2 = 0.5, which puts the cursor
                // halfway. Before the begin time the fraction is negative, and Lerp clamps the
                // cursor to beginCursor.
                moveRate = ((audioTime - musicBeginTime) % fourBeatTime) / fourBeatTime;
                nowPos = Vector3.Lerp(beginCursor.position, endCursor.position, moveRate);
                transCursor.position = nowPos;
            }
        }

        /// <summary>
        /// Read by OnDrumDown to judge the beat key, so the beat key is judged by the cursor
        /// fraction from the last Update.
        /// </summary>
        private float moveRate;
        private Vector3 nowPos;

        private float audioTime;
        private float lastAudioTime;
        private float centerAudioTime;

        private void OnShowReverseWarningEffect(float time)
        {
            // The null check covers warnings that arrive before LoadUIEff has created the effect
            // or after OnHideWnd has cleared it.
            if (warning1Obj != null)
                warning1Obj.SetActive(true);
        }

        private void OnShowDoubleWarningEffect(float time)
        {
            if (warning2Obj != null)
                warning2Obj.SetActive(true);
        }
    }
}
