/*
 * Drives the screen side of the dynamic dance mode: a beat-timed countdown, groups of arrows to
 * hit, hit and judge effects, and hearts in couple rooms. DynDisplayUI hands over the next group
 * and the beat length and starts Repeating4Beat once per beat. Repeating4Beat walks eOneRoundState
 * through countdown, hit and judge phases, makes nextGroup current and sets the hit windows.
 * Update then closes curGroup's keys one by one as they are judged or time out, and OnDrumDown
 * judges presses against the open key. Effects load asynchronously on show and are released on
 * hide.
 */
using Dance; using MusicTool = Dance.MusicTool;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using JallaRa;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public sealed class UI_DanceDynamic : UIWndBase
    {
        /// <summary>
        /// Repeating4Beat advances with nowState++, so declaration order is phase order. Judge
        /// wraps back to NumbColdDown, so NoNumbColdDown only runs before the first round.
        /// </summary>
        public enum eOneRoundState
        {
            NoNumbColdDown,
            NumbColdDown,
            Hit,
            Judge
        }

        [SerializeField] private TweenAlpha tAlphaBeat;
        [SerializeField] private TweenAlpha[] tAlphaAllKey;
        [SerializeField] private GameObject metronomeRoot;
        [SerializeField] private GameObject arrowsRoot;
        [SerializeField] private GameObject crazyDoubleNumb;
        [SerializeField] private Transform effectRoot;
        [SerializeField] private GameObject uiRoot;
        [SerializeField] private UISprite spBeatNumb;
        [SerializeField] private UISprite spBeat1;
        [SerializeField] private UISprite spBeat2;
        [SerializeField] private UI_Cell_DynamicKeyGroup[] keyGroups;
        [SerializeField] private Transform[] transBtnArrows;
        /// <summary>
        /// LoadUIEff fills this with Add, so it must be emptied before the window loads again, or
        /// Add throws on a duplicate key; OnHideWnd clears it.
        /// </summary>
        private Dictionary<MusicTool.eNoteJudgeLevel, EffectAssetItem> rankAssetDic = new
            Dictionary<MusicTool.eNoteJudgeLevel, EffectAssetItem>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
        /// <summary>
        /// Keyed from direction 1 upward, as LoadUIEff stores child i under direction i + 1.
        /// </summary>
        private Dictionary<eDynamicArrowDir, GameObject> arrowsObjDic = new
            Dictionary<eDynamicArrowDir, GameObject>(DanceCommonDefine.DynamicArrowDirEnumComparer);
        private Dictionary<MusicTool.eNoteJudgeLevel, GameObject> rankObjDic = new
            Dictionary<MusicTool.eNoteJudgeLevel, GameObject>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
        [SerializeField] private TweenAlpha taBGFrame;
        [SerializeField] private TweenAlpha taLeftBG;
        [SerializeField] private TweenAlpha taRightBG;
        [SerializeField] private UILabel lbl_PerfectCount;
        [SerializeField] private TweenAlpha ta_Perfect;
        [SerializeField] private Transform loveRoot;
        private Transform[] loveArray;
        /// <summary>
        /// nextGroup holds what the last DynDisplayUI delivered and becomes curGroup at countdown
        /// beat 2 in ShowCenterArrows; Update and OnDrumDown read only curGroup.
        /// </summary>
        private DynamicGroup curGroup;
		private DynamicGroup nextGroup;
        private bool isInCrazy = false;
        private bool isDisplayUI = false;
        /// <summary>
        /// Set at countdown beat 1 and cleared when the last key closes or the Judge phase starts;
        /// OnDrumDown ignores presses while it is false.
        /// </summary>
        private bool isCanJudgeHit = false;
        private float oneBeatTime = 0.0f;
        /// <summary>
        /// Decremented on each Repeating4Beat tick and reset to maxOneRoundBeat on reaching 0,
        /// which is when the phase changes.
        /// </summary>
        private int coldDownBeat = 4; // 四拍倒数 4 3 2 1
        private int maxOneRoundBeat = 4;
        private eOneRoundState nowState = eOneRoundState.NoNumbColdDown;
        private EffectAssetItem lightAsset;
        private EffectAssetItem btnArrowAsset;
        private EffectAssetItem crazyTimeAsset;
        private GameObject[] lightObj;
        private GameObject rankEffectRoot;
        private GameObject btnArrowRoot;
        private GameObject crazyTimeObj;
        private EffectAssetItem hitBoomAsset;
        /// <summary>
        /// Three hit effect groups, one per arrow slot of a key (indexed by hitIndex), each with
        /// one child per direction.
        /// </summary>
        private List<GameObject> hitBoomList = new List<GameObject>();
        private Coroutine loadUIEffCoroutine;
        //只有情侣关亲密度特殊处理
        private bool isCoupleLove = false;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_dynamic;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<DynamicGroup, float, bool>.AddListener("DynDisplayUI", OnDynamicDisplay);
            Messenger<MusicTool.eNoteJudgeLevel, ushort, int>.AddListener("DynShowJudgeLevel", OnShowJudgeLevelEffect);
            Messenger.AddListener("DynHideUI", OnHideDynUI);
            Messenger.AddListener("DynShowUI", OnShowDynUI);

        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<DynamicGroup, float,bool>.RemoveListener("DynDisplayUI", OnDynamicDisplay);
            Messenger<MusicTool.eNoteJudgeLevel, ushort, int>.RemoveListener("DynShowJudgeLevel", OnShowJudgeLevelEffect);
            Messenger.RemoveListener("DynHideUI", OnHideDynUI);
            Messenger.RemoveListener("DynShowUI", OnShowDynUI);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            metronomeRoot.SetActive(false);
            arrowsRoot.SetActive(false);
            crazyDoubleNumb.SetActive(false);
            uiRoot.SetActive(false);
            taBGFrame.gameObject.SetActive(false);
            taLeftBG.gameObject.SetActive(false);
            taRightBG.gameObject.SetActive(false);
            lbl_PerfectCount.cachedGameObject.SetActive(false);
            // Runs on the shared UI coroutine runner, so OnHideWnd stops it through that same
            // runner.
            loadUIEffCoroutine = UICoroutine.uiCoroutine.StartCoroutine(LoadUIEff());

            // Hearts are used only in couple rooms: each child of loveRoot is one heart slot, all
            // hidden until a hit opens one.
            isCoupleLove = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.teamType == ERoomTeamType.ERoomTeamType_Couple;
            if(isCoupleLove)
            {
                loveRoot.gameObject.SetActive(true);
                loveArray = new Transform[loveRoot.childCount];
                for (int i = 0, max = loveRoot.childCount; i < max; ++i)
                {
                    loveArray[i] = loveRoot.GetChild(i);
                    loveArray[i].gameObject.SetActive(false);
                }
            }
            else
            {
                loveRoot.gameObject.SetActive(false);
            }

        }

        private bool isLoadFinished = false;
        private int loadUICount = 0;
        /// <summary>
        /// Starts eight asset loads and waits a frame at a time until OnLoadUIEff has counted all
        /// eight, then instantiates the effects. ReadyShow stays false until the very end.
        /// </summary>
        IEnumerator LoadUIEff()
        {
            ReadyShow = false;
            isLoadFinished = false;
            loadUICount = 0;
            rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Miss, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Miss"));
            rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Bad, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Bad"));
            rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Cool, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Cool"));
            rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Great, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Great"));
            rankAssetDic.Add(MusicTool.eNoteJudgeLevel.Perfect, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Perfect"));
            foreach (var item in rankAssetDic)
            {
                item.Value.Load(OnLoadUIEff);
            }

            hitBoomAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_DG_Arrow");
            hitBoomAsset.Load(OnLoadUIEff);
            btnArrowAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_DG_BtnArrow");
            btnArrowAsset.Load(OnLoadUIEff);
            crazyTimeAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_DG_CrazyTime");
            crazyTimeAsset.Load(OnLoadUIEff);

            while (!isLoadFinished)
            {
                yield return null;
            }

            foreach (var item in rankAssetDic)
            {
                // Each rank effect sits 100 units above effectRoot, hidden until
                // OnShowJudgeLevelEffect restarts it.
                GameObject obj = GameObject.Instantiate(item.Value.Prefab) as GameObject;
                obj.transform.parent = effectRoot;
                obj.transform.localPosition = new Vector3(0f,100f,0f);
                obj.transform.localScale = Vector3.one;
                obj.SetActive(false);
                rankObjDic.Add(item.Key, obj);
            }
            // The Perfect count label is moved inside the Perfect effect so it moves and fades
            // with it; this needs that child path to exist in the prefab.
            lbl_PerfectCount.cachedTransform.parent = rankObjDic[MusicTool.eNoteJudgeLevel.Perfect].transform.Find("Note_Perfect/size/au_perfect");
            lbl_PerfectCount.cachedTransform.localPosition = new Vector3(-2.5f, 0.143f, 0f);

            int max = 0;
            hitBoomList = new List<GameObject>();
            // Note: 打击特效不适合对象池,因为他的特效是一个整体
            for (int i = 0; i < 3; i++)
            {
                // Three copies match the three arrow slots per key. The roots stay active, and
                // only the per-direction children get toggled.
                GameObject obj = GameObject.Instantiate(hitBoomAsset.Prefab) as GameObject;
                obj.transform.parent = effectRoot;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.SetActive(true);
                max = obj.transform.childCount;
                for (int j = 0; j < max; ++j)
                {
                    obj.transform.GetChild(j).gameObject.SetActive(false);
                }

                hitBoomList.Add(obj);
            }

            btnArrowRoot = GameObject.Instantiate(btnArrowAsset.Prefab) as GameObject;
            btnArrowRoot.transform.parent = effectRoot;
            btnArrowRoot.transform.localPosition = Vector3.zero;
            btnArrowRoot.transform.localScale = Vector3.one;
            max = btnArrowRoot.transform.childCount;
            // Reparenting removes a child from btnArrowRoot, so GetChild(0) is always the next
            // unmoved child. Child i goes to button i and is stored under direction i + 1; even
            // buttons shift 40 left and odd ones 40 right. transBtnArrows needs at least as many
            // entries as the prefab has children.
            for (int i = 0; i < max; ++i)
            {
                GameObject obj = btnArrowRoot.transform.GetChild(0).gameObject;
                obj.SetActive(false);
                obj.transform.parent = transBtnArrows[i];
                obj.transform.localPosition = Vector3.zero;
                if (i % 2 == 0)
                {
                    obj.transform.localPosition += new Vector3(-40f, 0f, 0f);
                }
                else
                {
                    obj.transform.localPosition += new Vector3(40f, 0f, 0f);
                }
                arrowsObjDic.Add((eDynamicArrowDir)(i+1), obj);
            }

            crazyTimeObj = GameObject.Instantiate(crazyTimeAsset.Prefab) as GameObject;
            crazyTimeObj.transform.parent = effectRoot;
            crazyTimeObj.transform.localPosition = new Vector3(0f, 100f, 0f);
            crazyTimeObj.transform.localScale = Vector3.one;
            crazyTimeObj.SetActive(false);
            ReadyShow = true;
        }
        /// <summary>
        /// Called once per finished load. The count 8 is the five rank effects plus the hit, button
        /// and crazy time effects started in LoadUIEff, so changing that list means changing this
        /// number.
        /// </summary>
        private void OnLoadUIEff()
        {
            loadUICount++;
            if (loadUICount == 8)
            {
                isLoadFinished = true;
            }
        }

        /// <summary>
        /// Stops a load still running before releasing the assets, and empties the dictionaries
        /// that LoadUIEff fills with Add.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (null != loadUIEffCoroutine)
            {
                UICoroutine.uiCoroutine.StopCoroutine(loadUIEffCoroutine);
                loadUIEffCoroutine = null;
            }
            GameObject.Destroy(rankEffectRoot);
            rankObjDic.Clear();
            foreach (var item in rankAssetDic)
            {
                item.Value.Destroy();
            }
            rankAssetDic.Clear();
            for (int i = 0, max = hitBoomList.Count; i < max; ++i)
            {
                GameObject.Destroy(hitBoomList[i]);
            }
            hitBoomList.Clear();
            hitBoomAsset.Destroy(); hitBoomAsset = null;
            GameObject.Destroy(btnArrowRoot);
            arrowsObjDic.Clear();
            btnArrowAsset.Destroy(); btnArrowAsset = null;
            GameObject.Destroy(crazyTimeObj); crazyTimeObj = null;
            crazyTimeAsset.Destroy(); crazyTimeAsset = null;
        }

        /// <summary>
        /// Each frame, closes the open key once it has been judged or its window end has passed, so
        /// at most one key closes per frame. A key's cell is its index modulo the cell count, so
        /// with four cells key 5 reuses cell 1.
        /// </summary>
        void Update()
        {
            float nowTime = Time.time;
            if (null != curGroup && curGroup.isInitJudgeRange && !curGroup.isJudgeAllKey)
            {
                int index = curGroup.curKeysIndex;
                if (curGroup.beatKeys[index].isJudge || nowTime >= curGroup.beatKeys[index].endHitTime)
                {
                    // Note: 首先判断当前一拍是否已进行判定是否结束了
                    keyGroups[index % keyGroups.Length].SetScoreRatio(curGroup.beatKeys[index].JudgeRatio);
                    // Tints from the first unhit arrow onward; with arrows hit, hit, unhit, cells
                    // 2 and later go black.
                    for (int i = 0, max = curGroup.beatKeys[index].arrows.Length; i < max; ++i)
                    {
                        if (!curGroup.beatKeys[index].arrows[i].IsHit)
                        {
                            keyGroups[index % keyGroups.Length].MissKeys(i);
                            break;
                        }
                    }
                    // Moves on to the next key. After the last key, judging stops and the group is
                    // reported finished.
                    if (index + 1 < curGroup.beatKeys.Length)
                    {
                        curGroup.curKeysIndex = index + 1;
                    }
                    else
                    {
                        curGroup.isJudgeAllKey = true;
                        isAddCrazyRound = false;
                        isCanJudgeHit = false;
                        // Hearts shown during the group fly off only when the group's judge level
                        // is not Miss. They are hidden, and their world positions are broadcast
                        // for the fly animation.
                        if (curGroup.judgeLevel != MusicTool.eNoteJudgeLevel.Miss && isCoupleLove)
                        {
                            List<Vector3> allPos = new List<Vector3>();
                            for (int i = 0; i < loveArray.Length; i++)
                            {
                                if (loveArray[i].gameObject.activeSelf) {
                                    allPos.Add(loveArray[i].position);
                                    loveArray[i].gameObject.SetActive(false);
                                }
                            }
                            if (allPos.Count > 0)
                            {
                                Messenger<List<Vector3>>.Broadcast("OnShowLoveFlyAnim", allPos);
                            }
                        }

                        // Note: 结束这一轮通知管理器销毁
                        Messenger.Broadcast("DynOneGroupFinished");
                    }
                }
            }
        }

        void InvokeHideArrowRoot()
        {
            arrowsRoot.SetActive(false);
        }

        void OnShowJudgeLevelEffect(MusicTool.eNoteJudgeLevel level, ushort perfectNumb, int comboLvl)
        {
            // Hides the arrows one beat after the judge level arrives; toggling the level's effect
            // off then on restarts it even if it is still playing.
            Invoke("InvokeHideArrowRoot", oneBeatTime);
            rankObjDic[level].SetActive(false);
            rankObjDic[level].SetActive(true);
            if (MusicTool.eNoteJudgeLevel.Miss == level)
            {
                AudioManager.PlayAudio("au_miss", eAudioChannel.Sound_UI);
            }
            else if (MusicTool.eNoteJudgeLevel.Bad == level)
            {
                AudioManager.PlayAudio("au_bad", eAudioChannel.Sound_UI);
            }
            else if (MusicTool.eNoteJudgeLevel.Cool == level)
            {
                AudioManager.PlayAudio("au_cool", eAudioChannel.Sound_UI);
            }
            else if (MusicTool.eNoteJudgeLevel.Great == level)
            {
                AudioManager.PlayAudio("au_great", eAudioChannel.Sound_UI);
            }
            else if (MusicTool.eNoteJudgeLevel.Perfect == level)
            {
                // au_perfect1 plays on every Perfect, followed by a second clip chosen by
                // comboLvl. For example, 4 adds au_perfect4, and 1 or less plays au_perfect1
                // again.
                AudioManager.PlayAudio("au_perfect1", eAudioChannel.Sound_UI);
                lbl_PerfectCount.text = perfectNumb.ToString();
                lbl_PerfectCount.cachedGameObject.SetActive(true);
                ta_Perfect.ResetToBeginning();
                ta_Perfect.PlayForward();
                if (comboLvl >= 5)
                {
                    AudioManager.PlayAudio("au_perfect5", eAudioChannel.Sound_UI);
                }
                else if (comboLvl == 4)
                {
                    AudioManager.PlayAudio("au_perfect4", eAudioChannel.Sound_UI);
                }
                else if (comboLvl == 3)
                {
                    AudioManager.PlayAudio("au_perfect3", eAudioChannel.Sound_UI);
                }
                else if (comboLvl == 2)
                {
                    AudioManager.PlayAudio("au_perfect2", eAudioChannel.Sound_UI);
                }
                else
                {
                    AudioManager.PlayAudio("au_perfect1", eAudioChannel.Sound_UI);
                }
            }

            // The background frames appear once when combo reaches 3, fading over half a beat.
            // They stay until a level arrives with combo below 3, and isShowComboEffect keeps them
            // from restarting on every call.
            if (comboLvl >= 3)
            {
                if (!isShowComboEffect)
                {
                    isShowComboEffect = true;
                    taBGFrame.duration = oneBeatTime * 0.5f;
                    taBGFrame.gameObject.SetActive(true);
                    taLeftBG.duration = oneBeatTime * 0.5f;
                    taLeftBG.gameObject.SetActive(true);
                    taRightBG.duration = oneBeatTime * 0.5f;
                    taRightBG.gameObject.SetActive(true);
                }
            }
            else
            {
                if (isShowComboEffect)
                {
                    isShowComboEffect = false;
                    taBGFrame.gameObject.SetActive(false);
                    taLeftBG.gameObject.SetActive(false);
                    taRightBG.gameObject.SetActive(false);
                }
            }
        }

        private bool isShowComboEffect = false;
        /// <summary>
        /// With the groups cleared, the next Hit tick stops the beat timer, and the end of Judge
        /// hides uiRoot.
        /// </summary>
        void OnHideDynUI()
        {
            curGroup = null;
			nextGroup = null;
            uiRoot.SetActive(false);
        }
        void OnShowDynUI()
        {
            uiRoot.SetActive(true);
        }
        bool isDeath = false;
        void BeginInvoke()
        {
            // Zero delay fires the first tick at once, then once per beat; the interval stays the
            // beat length given at start.
            InvokeRepeating("Repeating4Beat", 0, oneBeatTime);
        }
        void EndInvoke()
        {
            CancelInvoke("Repeating4Beat");
        }
        bool isAddCrazyRound = false;
        /// <summary>
        /// 动态玩法每一轮的打击倒数显示
        /// group 为null意味着最后一轮也倒数过了
        /// </summary>
        /// <param name="group"></param>
        void OnDynamicDisplay(DynamicGroup group, float oneBeatTime, bool _isDeath)
        {
            isDeath = _isDeath;
            nextGroup = group;
			this.oneBeatTime = oneBeatTime;
			// Only a call arriving while no round is shown starts the timer. Later calls just
			// replace nextGroup, isDeath and the beat length, which the following ticks read.
			// isDisplayUI clears at the end of Judge.
			if (!isDisplayUI) {
				isDisplayUI = true;
				coldDownBeat = maxOneRoundBeat;
				spBeatNumb.cachedGameObject.SetActive (false);
				metronomeRoot.SetActive (false);
				arrowsRoot.SetActive (false);
				BeginInvoke ();
			}
        }
        /// <summary>
        /// Sets each key's hit window from now. Key i's base time is i + 2 beats ahead, when its
        /// bar (started a beat before) finishes. Range beats are added: with 0.5 s beats at time
        /// 10, key 1's base is 11.5, and a range from -0.5 to 0.5 beats gives 11.25 to 11.75. The
        /// key spans the first range's start to the last range's end; with no ranges both are the
        /// base time.
        /// </summary>
        void InitGroupJudgeRange()
        {
            curGroup.isInitJudgeRange = true;
            float tmp_Time;
            for (int i = 0, max = curGroup.beatKeys.Length; i < max; i++)
            {
                // Note: 这里使用当前时间作为 最终计算打击范围的时间依据, 因为这里是真正开始操作时间.
                tmp_Time = Time.time + oneBeatTime * (i + 2);
                float endTime = tmp_Time;
                float startTime = tmp_Time;
                for (int j = 0, jmax= curGroup.beatKeys[i].rangeList.Count; j < jmax; ++j)
                {
                    curGroup.beatKeys[i].rangeList[j].StartTime
                        = tmp_Time + curGroup.beatKeys[i].rangeList[j].StartBeat * oneBeatTime;
                    curGroup.beatKeys[i].rangeList[j].EndTime
                        = tmp_Time + curGroup.beatKeys[i].rangeList[j].EndBeat * oneBeatTime;
                    endTime = curGroup.beatKeys[i].rangeList[j].EndTime;
                    if(0 == j)
                    {
                        startTime = curGroup.beatKeys[i].rangeList[j].StartTime;
                    }
                }
                curGroup.beatKeys[i].startHitTime = startTime;
                curGroup.beatKeys[i].endHitTime = endTime;
            }
        }
        /// <summary>
        /// Runs once per beat, and each phase lasts four ticks as coldDownBeat goes 4 to 1. Both
        /// beat sprites fill to (4 + 1 - coldDownBeat) / 4, which gives 0.25, 0.5, 0.75 and 1.
        /// </summary>
        void Repeating4Beat()
        {
            if (eOneRoundState.NoNumbColdDown == nowState)
            {
                if (coldDownBeat == maxOneRoundBeat)
                {
                    // Without a next group it returns before the decrement, so the countdown idles
                    // at beat 4 until a group arrives.
                    if(null != nextGroup)
                    {
                        metronomeRoot.SetActive(true);
                        tAlphaBeat.duration = oneBeatTime;
                        tAlphaBeat.ResetToBeginning();
                        tAlphaBeat.PlayForward();
                    }
                    else
                    {
                        return;
                    }
                }
                spBeat1.fillAmount = (maxOneRoundBeat * 1.0f + 1 - coldDownBeat * 1.0f) / maxOneRoundBeat;
                spBeat2.fillAmount = (maxOneRoundBeat * 1.0f + 1 - coldDownBeat * 1.0f) / maxOneRoundBeat;
            }
            else if (eOneRoundState.NumbColdDown == nowState)
            {
                if (coldDownBeat == maxOneRoundBeat)
                {

                    if (null != nextGroup)
                    {
                        metronomeRoot.SetActive(true);
                        tAlphaBeat.duration = oneBeatTime;
                        tAlphaBeat.ResetToBeginning();
                        tAlphaBeat.PlayForward();
                        // Crazy groups swap the beat sprites, show the double marker, and show the
                        // crazy time effect for 3 seconds.
                        if (nextGroup.isCrazy)
                        {
                            spBeat1.spriteName = "beat_21";
                            spBeat2.spriteName = "beat_22";
                            crazyDoubleNumb.SetActive(true);
                            // Note: 防重复 先设置为false
                            crazyTimeObj.SetActive(false);
                            crazyTimeObj.SetActive(true);
                            AudioManager.PlayAudio("crazytime", eAudioChannel.Sound_UI);
                            Invoke("CloseCrazyTime", 3f);
                        }
                        else
                        {
                            spBeat1.spriteName = "beat_11";
                            spBeat2.spriteName = "beat_12";
                            crazyDoubleNumb.SetActive(false);
                        }
                    }
                    else
                    {
                        return;
                    }
                    spBeatNumb.cachedGameObject.SetActive(true);
                }
                else if (coldDownBeat == 2)
                {
                    ShowCenterArrows();
                }
                else if (coldDownBeat == 1)
                {
                    keyGroups[0].PlayPlanAnim(oneBeatTime);
                    isCanJudgeHit = true;
                }
                spBeat1.fillAmount = (maxOneRoundBeat * 1.0f + 1 - coldDownBeat * 1.0f) / maxOneRoundBeat;
                spBeat2.fillAmount = (maxOneRoundBeat * 1.0f + 1 - coldDownBeat * 1.0f) / maxOneRoundBeat;
                spBeatNumb.spriteName = coldDownBeat.ToString();
            }
            else if (eOneRoundState.Hit == nowState)
            {
                // A null curGroup here means OnHideDynUI ran, so the timer stops.
                if (null == curGroup)
                {
                    EndInvoke();
                    return;
                }
                if (coldDownBeat == maxOneRoundBeat && !isAddCrazyRound)
                {
                    spBeatNumb.cachedGameObject.SetActive(false);
                    metronomeRoot.SetActive(false);
                }
                // Plays the bar of the next key: beat 4 plays cell 1, beat 3 cell 2, and beat 2
                // cell 3. Beat 1 plays cell 0 only in the first crazy pass, for key 4.
                if (coldDownBeat != 1)
                {
                    keyGroups[maxOneRoundBeat - coldDownBeat + 1].PlayPlanAnim(oneBeatTime);
                }
                else if (coldDownBeat == 1 && curGroup.isCrazy && !isAddCrazyRound)
                { // Extra 尤其注意第一个以及最后一个双倍拍
                    keyGroups[0].PlayPlanAnim(oneBeatTime);
                }
                
                // Crazy groups spread eight keys over four cells, so they need at least eight
                // keys. Cells 0 and 1 are reloaded with keys 4 and 5 at beats 2 and 1; cells 2 and
                // 3 get keys 6 and 7 at beats 4 and 3 of the extra pass.
                if(curGroup.isCrazy)
                {
                    if(!isAddCrazyRound)
                    {
                        if (coldDownBeat == 2)
                        {
                            keyGroups[0].InitKeys(curGroup.beatKeys[4], curGroup.isCrazy, isDeath);
                        }
                        else if (coldDownBeat == 1)
                        {
                            keyGroups[1].InitKeys(curGroup.beatKeys[5], curGroup.isCrazy, isDeath);
                        }
                    }
                    else
                    {
                        if (coldDownBeat == 4)
                        {
                            keyGroups[2].InitKeys(curGroup.beatKeys[6], curGroup.isCrazy, isDeath);
                        }
                        else if (coldDownBeat == 3)
                        {
                            keyGroups[3].InitKeys(curGroup.beatKeys[7], curGroup.isCrazy, isDeath);
                        }
                    }
                }
            }
            else if (eOneRoundState.Judge == nowState)
            {
                // The first Judge beat ends the extra crazy pass, hides the arrows and stops
                // presses from counting.
                if (coldDownBeat == maxOneRoundBeat)
                {
                    isAddCrazyRound = false;
                    arrowsRoot.SetActive(false);
                    isCanJudgeHit = false;
                }
            }
            coldDownBeat--;
            // After four ticks the phase changes. Judge stops the timer and returns to
            // NumbColdDown for the next DynDisplayUI, or, with curGroup cleared, hides uiRoot and
            // stays in Judge. A crazy Hit phase repeats once with isAddCrazyRound set, giving
            // eight beats. Every other phase moves to the next enum value.
            if (coldDownBeat == 0)
            {
                coldDownBeat = maxOneRoundBeat;
                if (eOneRoundState.Judge == nowState)
                {
                    isDisplayUI = false;
                    EndInvoke();
                    if (curGroup == null)
                    {
                        uiRoot.SetActive(false);
                        return;
                    }
                    nowState = eOneRoundState.NumbColdDown;
                }
                else
                {
                    // Note: Crazy 最后一轮双倍拍
                    if(eOneRoundState.Hit == nowState && isInCrazy && !isAddCrazyRound)
                    {
                        isAddCrazyRound = true;
                    }
                    else
                    {
                        nowState++;
                    }
                }
            }
        }

        void CloseCrazyTime()
        {
            // Scheduled 3 seconds after crazy time shows; OnHideWnd nulls crazyTimeObj, which this
            // check covers.
            if (null != crazyTimeObj)
            {
                crazyTimeObj.SetActive(false);
            }
        }

        /// <summary>
        /// Loads every cell from key 0 upward, so the group needs at least as many keys as there
        /// are cells. The key fade tweens each run over one beat.
        /// </summary>
        void ShowCenterArrows()
        {
            curGroup = nextGroup;
            if(isInCrazy != curGroup.isCrazy)
            {
                isInCrazy = curGroup.isCrazy;
                // Note: 切换了是否是疯狂曲目
            }
            for (int i = 0, max = keyGroups.Length; i < max; ++i)
            {
                keyGroups[i].InitKeys(curGroup.beatKeys[i], isInCrazy, isDeath);
            }

            arrowsRoot.SetActive(true);
            InitGroupJudgeRange();
            for (int i = 0, max = tAlphaAllKey.Length; i < max; ++i)
            {
                tAlphaAllKey[i].ResetToBeginning();
                tAlphaAllKey[i].duration = oneBeatTime;
                tAlphaAllKey[i].PlayForward();
            }
        }
        public void OnDrumDown(eDynamicArrowDir dir)
        {
            // Every press flashes its button, judged or not. A press counts only while judging is
            // on and the open key's window holds the time.
            arrowsObjDic[dir].SetActive(false);
            arrowsObjDic[dir].SetActive(true);
            if(isCanJudgeHit && null != curGroup)
            {
                int index = curGroup.curKeysIndex;
                if(curGroup.beatKeys[index].IsInHitTime(Time.time))
                {
                    int hitIndex = -1;
                    if(curGroup.beatKeys[index].JudgeKey(dir, Time.time, out hitIndex))
                    {
                        // The effect is the direction's child (dir - 1) of slot hitIndex, placed
                        // on the hit arrow; hearts are indexed three per key.
                        GameObject tmpHit = hitBoomList[hitIndex].transform.GetChild((byte)dir-1).gameObject;
                        tmpHit.transform.position = keyGroups[index % keyGroups.Length].arrows[hitIndex].cachedTransform.position;
                        tmpHit.SetActive(false);
                        tmpHit.SetActive(true);

                        OpenLove(index * 3 + hitIndex, loveRoot.InverseTransformPoint(tmpHit.transform.position));
                        AudioManager.PlayAndroidAudio("dyn_hit", eAudioChannel.Sound_Effect);
                    }
                    else
                    {
                        keyGroups[index % keyGroups.Length].MissKeys(hitIndex);
                    }
                }
            }
        }
        //同一格能浮现上下两个
        private void OpenLove(int index, Vector3 pos)
        {
            if (isCoupleLove && loveArray != null && index < loveArray.Length)
            {
                loveArray[index].gameObject.SetActive(true);
                pos.y += 64;
                //第一拍和第三拍飘高一些
                if (index / (keyGroups.Length * 3) == 1)
                {
                    pos.y += 47;
                }
                loveArray[index].localPosition = pos;
            }
        }

        private void HideAllLove()
        {
            // Hides every heart, but only in couple rooms once the hearts are set up.
            if (isCoupleLove && loveArray != null)
            {
                for (int i = 0; i < loveArray.Length; i++)
                {
                    loveArray[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
