/*
 * Runs the UI for an arrow-and-beat rhythm round: it shows a group of arrows, checks direction and
 * beat presses against them, sweeps a cursor across a beat bar in step with the BGM clock, and
 * plays judge-level, combo and finishing effects with their sounds. OnShowWnd builds a pool of ten
 * arrow cells and starts LoadUIEff, which waits until OnLoadUIEff has counted every asset callback
 * before it instantiates the effect objects. After that, broadcast events drive the screen.
 * OnDisplayUI sets the cycle length and start time that UpdateCursor needs, and OnDisplayArrows
 * sets curGroup and the beat length. UpdateCursor produces the moveRate that OnDrumDown passes to
 * JudgeBeatRound. OnHideWnd destroys every effect object and releases every asset.
 */
using UnityEngine;
using Common;
using Common.Messenger;
using System;
using System.Collections.Generic;
using System.Collections;
using Dance; using MusicTool = Dance.MusicTool;
using eNoteJudgeLevel = Dance.MusicTool.eNoteJudgeLevel;

namespace Modules.UI
{
    /// <summary>
    /// Input code delivers presses through the IAuditionDrumDown interface to OnDrumDown, and on PC
    /// OnShowWnd hands this instance to the audition click processor. curGroup is non-null only
    /// from OnDisplayArrows until OnHideArrows, OnHideUI or OnHideWnd clears it. While it is null,
    /// a press only replays the button effect.
    /// </summary>
    public sealed class UI_DanceAudition : UIWndBase, IAuditionDrumDown
    {
        #region 赋值属性
        #region ugui赋值
        /// <summary>箭头预设</summary>
        [SerializeField]
        GameObject prefabArrows = null;
        /// <summary>控制UI显隐的根节点</summary>
        [SerializeField]
        GameObject hideRoot = null;
        /// <summary>箭头容器</summary>
        [SerializeField]
        UICenterGrid arrowGrid = null;
        /// <summary>节拍动画控制组件</summary>
        [SerializeField]
        TweenAlpha taBeatBG = null;
        /// <summary>开始位置</summary>
        [SerializeField]
        Transform beginCursor = null;
        /// <summary>结束位置</summary>
        [SerializeField]
        Transform endCursor = null;
        /// <summary>特效根节点</summary>
        [SerializeField]
        Transform effRoot = null;
        /// <summary>节拍条特效父节点</summary>
        [SerializeField]
        Transform transCursor = null;
        /// <summary>时间进度条</summary>
        [SerializeField]
        UISprite sp_ShowTime = null;
        /// <summary>等级文本</summary>
        [SerializeField]
        UILabel lbl_Level = null;
        /// <summary>等级文本</summary>
        [SerializeField]
        UILabel lbl_LevelValue = null;
        /// <summary>终结技数量</summary>
        [SerializeField]
        UILabel lbl_PerfectCount = null;
        /// <summary>完美动画控制</summary>
        [SerializeField]
        TweenAlpha ta_Perfect = null;
        /// <summary>星星特效父节点</summary>
        [SerializeField]
        Transform starEffRoot = null;
        /// <summary>箭头按钮动画</summary>
        [SerializeField]
        UI_AuditionDrumBeat[] arryDrumBeat = null;
        #endregion
        #endregion

        #region 私有变量
        /// <summary>
        /// OnShowWnd creates this pool once and every group reuses it. CreateArrowsCell indexes it
        /// by the group's arrow index, so a group can use at most as many arrows as the pool holds.
        /// Index i here also matches boomBlueObjList[i] and boomYellowObjList[i].
        /// </summary>
        private List<UI_AuditionArrows> arrowsList = new List<UI_AuditionArrows>();
        /// <summary>等级特效资源</summary>
        private Dictionary<eNoteJudgeLevel, EffectAssetItem> rankAssetDic = new Dictionary<eNoteJudgeLevel, EffectAssetItem>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
        /// <summary>等级特效对象</summary>
        private Dictionary<eNoteJudgeLevel, GameObject> rankObjDic = new Dictionary<eNoteJudgeLevel, GameObject>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
        /// <summary>箭头按钮BeatUI特效资源</summary>
        private Dictionary<AuditionBeatType, EffectAssetItem> arrowBtnAssetDic = new Dictionary<AuditionBeatType, EffectAssetItem>(DanceCommonDefine.AuditionBeatTypeEnumComparer);
        /// <summary>箭头按钮BeatUI特效对象</summary>
        private Dictionary<AuditionBeatType, GameObject> arrowBtnObjDic = new Dictionary<AuditionBeatType, GameObject>(DanceCommonDefine.AuditionBeatTypeEnumComparer);
        /// <summary>蓝色爆炸特效资源</summary>
        private EffectAssetItem boomBlueAsset = null;
        /// <summary>黄色爆炸特效资源</summary>
        private EffectAssetItem boomYellowAsset = null;
        /// <summary>星星特效资源</summary>
        private EffectAssetItem starAsset = null;
        /// <summary>终结技特效资源</summary>
        private EffectAssetItem finishMoveAsset = null;
        /// <summary>蓝色爆炸特效对象列表</summary>
        private List<GameObject> boomBlueObjList = new List<GameObject>();
        /// <summary>黄色爆炸特效对象列表</summary>
        private List<GameObject> boomYellowObjList = new List<GameObject>();
        /// <summary>星星特效对象</summary>
        private GameObject starObj = null;
        /// <summary>终结技特效对象</summary>
        private GameObject finishMoveObj = null;
        /// <summary>播放节拍组</summary>
        AuditionGroup curGroup = null;
        /// <summary>一拍的时间</summary>
        private float oneBeatTime;
        /// <summary>
        /// This is the BGM time from which a Beat press counts. CreateArrowsCell sets it to the
        /// group's displayTime plus one beat, clamped at zero. For example, displayTime 10.0 and
        /// oneBeatTime 0.5 give 10.5.
        /// </summary>
        private float openClickBeatTime;
        /// <summary>
        /// This is the BGM time taken as the start of the beat-bar cycle. OnDisplayUI sets it, and
        /// UpdateCursor subtracts it before taking the remainder.
        /// </summary>
        private float musicBeginTime;
        /// <summary>节拍条类型间隔4拍事件</summary>
        private float fourBeatTime;
        /// <summary>是否是双人情侣组</summary>
        private bool isCoupleLove;
        /// <summary>特效资源加载总数</summary>
        private int loadUICount = 0;
        /// <summary>特效资源加载完成</summary>
        private bool isLoadFinished = false;
        /// <summary>
        /// This is the fraction of the current beat-bar cycle, in the range 0 to just under 1 while
        /// the audio time is at or after musicBeginTime. UpdateCursor recomputes it every frame,
        /// and OnDrumDown reads it when a Beat press is judged.
        /// </summary>
        private float moveRate;
        /// <summary>
        /// This is the cursor world position computed by the latest UpdateCursor.
        /// </summary>
        private Vector3 nowPos;
        /// <summary>
        /// UpdateCursor uses these three fields to smooth the clock. audioTime is this frame's
        /// time. lastAudioTime is the last BGM reading that moved forward. centerAudioTime is the
        /// running estimate, extended with deltaTime while the BGM reading stalls.
        /// </summary>
        private float audioTime = 0;
        private float lastAudioTime = 0;
        private float centerAudioTime = 0;
        #endregion

        #region 函数

        #region 继承函数
        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_dance_audition;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Every listener added here has a matching RemoveListener in RemoveMessage with the
            // same type arguments and handler. A new event needs an entry in both methods.
            Messenger<float, float>.AddListener("AuditionDisplayUI", OnDisplayUI);
            Messenger.AddListener("AuditionHideUI", OnHideUI);
            Messenger<AuditionGroup, float>.AddListener("AuditionDisplayArrows", OnDisplayArrows);
            Messenger.AddListener("AuditionHideArrows", OnHideArrows);
            Messenger<MusicTool.eNoteJudgeLevel, ushort>.AddListener("AuditionShowJudgeLevel", OnShowJudgeLevel);
            Messenger<float>.AddListener("AuditionShowFinishMove", OnShowFinishMoveEffect);
            Messenger<int>.AddListener("AuditionModelChangeComboLvl", OnChangeComboLvl);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<float, float>.RemoveListener("AuditionDisplayUI", OnDisplayUI);
            Messenger.RemoveListener("AuditionHideUI", OnHideUI);
            Messenger<AuditionGroup, float>.RemoveListener("AuditionDisplayArrows", OnDisplayArrows);
            Messenger.RemoveListener("AuditionHideArrows", OnHideArrows);
            Messenger<MusicTool.eNoteJudgeLevel, ushort>.RemoveListener("AuditionShowJudgeLevel", OnShowJudgeLevel);
            Messenger<float>.RemoveListener("AuditionShowFinishMove", OnShowFinishMoveEffect);
            Messenger<int>.RemoveListener("AuditionModelChangeComboLvl", OnChangeComboLvl);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The pool is filled only on the first show. Later shows find a non-zero count and
            // reuse the same ten cells.
            if (this.arrowsList.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    UI_AuditionArrows ugui_arrows = NGUITools.AddChild(this.arrowGrid.cachedGameObject, this.prefabArrows).GetComponent<UI_AuditionArrows>();
                    this.arrowsList.Add(ugui_arrows);
                }
            }

            // hideInactive makes Reposition lay out only the cells a group activates. isSortByName
            // orders them by the names CreateArrowsCell assigns. With ten cells the names are 0 to
            // 9, all single digits, so name order equals index order.
            this.arrowGrid.hideInactive = true;
            this.arrowGrid.isSortByName = true;
            // The grid stays hidden until OnDisplayArrows. OnDrumDown checks whether it is active
            // before it judges a press.
            this.arrowGrid.cachedGameObject.SetActive(false);
            // The beat tween stays disabled until ResetPlayBeatBgAnim plays it. PingPong makes it
            // run forward and back repeatedly.
            this.taBeatBG.enabled = false;
            this.taBeatBG.style = UITweener.Style.PingPong;
            this.hideRoot.SetActive(false);
            this.lbl_Level.alpha = 0;
            this.sp_ShowTime.alpha = 0;
            this.lbl_PerfectCount.cachedGameObject.SetActive(false);
            this.ta_Perfect.duration = 1.2f;
            // The coroutine runs on the shared UICoroutine runner rather than on this component.
            // ReadyShow stays false until it finishes.
            UICoroutine.uiCoroutine.StartCoroutine(LoadUIEff());

            // This flag is passed into every arrow SetState call and turns on the love-position
            // broadcast after a successful Beat press.
            this.isCoupleLove = ClientData.ClientRoom.Singleton.CurrRoomInfo.teamType == JallaRa.ERoomTeamType.ERoomTeamType_Couple ? true : false;
            // Audition input is started here, and OnHideWnd stops it. OnDrumDown receives presses
            // only once this instance is reachable from input.
            InputManager.Singleton.Init(DanceMode.Audition);
            if (InputManager.CurrentPlatform == CurrentPlatform.PC)
            {
                InputManager.PCAuditionClickProcess.UI_DanceAudition = this;
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            
            // Input is stopped and curGroup cleared before teardown, so presses no longer reach
            // the judging branch of OnDrumDown.
            InputManager.Singleton.Stop(DanceMode.Audition);

            this.curGroup = null;

            // Each instantiated object is destroyed, then its asset item is released. Both
            // dictionaries are emptied so the next LoadUIEff can Add the same keys again;
            // Dictionary.Add throws on a duplicate key.
            Dictionary<eNoteJudgeLevel, GameObject>.Enumerator rankObjIter = rankObjDic.GetEnumerator();
            while(rankObjIter.MoveNext())
            {
                UnityEngine.Object.Destroy(rankObjIter.Current.Value);
            }
            this.rankObjDic.Clear();
            Dictionary<eNoteJudgeLevel, EffectAssetItem>.Enumerator rankAssetIter = rankAssetDic.GetEnumerator();
            while(rankAssetIter.MoveNext())
            {
                rankAssetIter.Current.Value.Destroy();
            }
            this.rankAssetDic.Clear();

            Dictionary<AuditionBeatType, GameObject>.Enumerator arrowBtnObjIter = arrowBtnObjDic.GetEnumerator();
            while(arrowBtnObjIter.MoveNext())
            {
                UnityEngine.Object.Destroy(arrowBtnObjIter.Current.Value);
            }
            this.arrowBtnObjDic.Clear();
            Dictionary<AuditionBeatType, EffectAssetItem>.Enumerator arrowBtnAssetIter = arrowBtnAssetDic.GetEnumerator();
            while(arrowBtnAssetIter.MoveNext())
            {
                arrowBtnAssetIter.Current.Value.Destroy();
            }
            this.arrowBtnAssetDic.Clear();

            // LoadUIEff fills the blue and yellow lists in pairs, so they have the same length and
            // one loop destroys both.
            for (int i = 0, length = this.boomBlueObjList.Count; i < length; i++)
            {
                UnityEngine.Object.Destroy(boomBlueObjList[i]);
                UnityEngine.Object.Destroy(boomYellowObjList[i]);
            }
            this.boomBlueObjList.Clear();
            this.boomYellowObjList.Clear();
            this.boomBlueAsset.Destroy();
            this.boomBlueAsset = null;
            this.boomYellowAsset.Destroy();
            this.boomYellowAsset = null;

            UnityEngine.Object.Destroy(starObj);
            this.starObj = null;
            this.starAsset.Destroy();
            this.starAsset = null;

            // finishMoveObj exists only if PlayFinishMoveEffect has run, so the destroy is
            // guarded.
            if(this.finishMoveObj != null)
            {
                UnityEngine.Object.Destroy(finishMoveObj);
                this.finishMoveObj = null;
            }
            this.finishMoveAsset.Destroy();
            this.finishMoveAsset = null;
        }
        #endregion

        #region 创建特效
        /// <summary>
		/// 加载节奏点击UI特效资源
		/// </summary>
        IEnumerator LoadUIEff()
        {
            this.ReadyShow = false;
            this.isLoadFinished = false;
            // There are five judge-level effects, keyed by level. OnShowJudgeLevel indexes this
            // dictionary's objects by the level it receives, so every level it can receive needs
            // an entry here.
            this.rankAssetDic.Add(eNoteJudgeLevel.Miss, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Miss"));
            this.rankAssetDic.Add(eNoteJudgeLevel.Bad, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Bad"));
            this.rankAssetDic.Add(eNoteJudgeLevel.Cool, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Cool"));
            this.rankAssetDic.Add(eNoteJudgeLevel.Great, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Great"));
            this.rankAssetDic.Add(eNoteJudgeLevel.Perfect, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Perfect"));
            {
                Dictionary<eNoteJudgeLevel, EffectAssetItem>.Enumerator iter = this.rankAssetDic.GetEnumerator();
                while (iter.MoveNext())
                {
                    // Loads are not awaited one by one. Each is given OnLoadUIEff as its callback,
                    // and completion is counted there.
                    iter.Current.Value.Load(OnLoadUIEff);
                }
            }

            // There is one button effect per beat type. Later, each drum button looks up its
            // BeatType in the object dictionary built from these keys.
            this.arrowBtnAssetDic.Add(AuditionBeatType.Up, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Up"));
            this.arrowBtnAssetDic.Add(AuditionBeatType.Down, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Down"));
            this.arrowBtnAssetDic.Add(AuditionBeatType.Left, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Left"));
            this.arrowBtnAssetDic.Add(AuditionBeatType.Right, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Right"));
            this.arrowBtnAssetDic.Add(AuditionBeatType.Beat, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_BtnArrow_Beat"));
            {
                Dictionary<AuditionBeatType, EffectAssetItem>.Enumerator iter = this.arrowBtnAssetDic.GetEnumerator();
                while (iter.MoveNext())
                {
                    iter.Current.Value.Load(OnLoadUIEff);
                }
            }

            // These four single assets are the "+ 4" in the total that OnLoadUIEff checks.
            this.boomBlueAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Note_Boom_Blue");
            this.boomYellowAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Note_Boom_Yellow");
            this.starAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Star");
            this.finishMoveAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_AU_Finishmove");
            this.boomBlueAsset.Load(OnLoadUIEff);
            this.boomYellowAsset.Load(OnLoadUIEff);
            this.starAsset.Load(OnLoadUIEff);
            this.finishMoveAsset.Load(OnLoadUIEff);

            // The loop polls once per frame until OnLoadUIEff sets the flag. If any callback never
            // arrives, it keeps waiting and ReadyShow stays false.
            while (this.isLoadFinished == false)
            {
                yield return null;
            }

            {
                Dictionary<eNoteJudgeLevel, EffectAssetItem>.Enumerator iter = this.rankAssetDic.GetEnumerator();
                while (iter.MoveNext())
                {
                    // Each judge effect is instantiated once, centred under effRoot and hidden.
                    // OnShowJudgeLevel replays it by switching it off and on.
                    GameObject nowObj = UnityEngine.Object.Instantiate(iter.Current.Value.Prefab) as GameObject;
                    nowObj.transform.parent = this.effRoot;
                    nowObj.transform.localPosition = Vector3.zero;
                    nowObj.transform.localScale = Vector3.one;
                    nowObj.SetActive(false);
                    this.rankObjDic.Add(iter.Current.Key, nowObj);
                }
            }
            // The Perfect count label is reparented into the Perfect effect's hierarchy at this
            // path so it appears and fades with that effect. The path must exist in that prefab.
            this.lbl_PerfectCount.cachedTransform.parent = this.rankObjDic[eNoteJudgeLevel.Perfect].transform.Find("Note_Perfect/size/au_perfect");
            this.lbl_PerfectCount.cachedTransform.localPosition = new Vector3(-2.5f, 0.143f, 0f);

            {
                Dictionary<AuditionBeatType, EffectAssetItem>.Enumerator iter = this.arrowBtnAssetDic.GetEnumerator();
                while (iter.MoveNext())
                {
                    GameObject nowObj = UnityEngine.Object.Instantiate(iter.Current.Value.Prefab) as GameObject;
                    nowObj.transform.parent = this.effRoot;
                    nowObj.transform.localScale = Vector3.one;
                    nowObj.SetActive(false);
                    this.arrowBtnObjDic.Add(iter.Current.Key, nowObj);
                }
            }
            // Each drum button takes the effect for its BeatType, centred on the button. Every
            // BeatType in arryDrumBeat must be one of the five keys loaded above, or the indexer
            // throws KeyNotFoundException.
            for (int i = 0, length = this.arryDrumBeat.Length; i < length; i++)
            {
                this.arrowBtnObjDic[this.arryDrumBeat[i].BeatType].transform.parent = this.arryDrumBeat[i].transform;
                this.arrowBtnObjDic[this.arryDrumBeat[i].BeatType].transform.localPosition = Vector3.zero;
            }

            // One blue burst and one yellow burst are created per pooled arrow cell, at the cell's
            // current position. CreateArrowsCell moves them again after the grid layout changes.
            for (int i = 0, length = this.arrowsList.Count; i < length; i++)
            {
                GameObject boomBlueObj = UnityEngine.Object.Instantiate(this.boomBlueAsset.Prefab) as GameObject;
                boomBlueObj.transform.parent = this.effRoot;
                boomBlueObj.transform.position = this.arrowsList[i].transform.position;
                boomBlueObj.SetActive(false);
                this.boomBlueObjList.Add(boomBlueObj);

                GameObject boomYellowObj = UnityEngine.Object.Instantiate(this.boomYellowAsset.Prefab) as GameObject;
                boomYellowObj.transform.parent = this.effRoot;
                boomYellowObj.transform.position = this.arrowsList[i].transform.position;
                boomYellowObj.SetActive(false);
                this.boomYellowObjList.Add(boomYellowObj);
            }
            this.starObj = UnityEngine.Object.Instantiate(this.starAsset.Prefab) as GameObject;
            this.starObj.transform.parent = this.starEffRoot;
            this.starObj.transform.position = this.starEffRoot.position;

            // Only now are all effect objects in place, so the window reports itself ready to
            // show.
            this.ReadyShow = true;
        }

        /// <summary>
        /// 特效资源加载回调
        /// </summary>
        void OnLoadUIEff()
        {
            // With five judge assets, five button assets and four single assets, the target is 5 +
            // 5 + 4 = 14. The flag is set when the fourteenth callback arrives.
            this.loadUICount++;
            if (this.loadUICount == this.rankAssetDic.Count + this.arrowBtnAssetDic.Count + 4)
            {
                this.isLoadFinished = true;
            }
        }
        #endregion

        #region 显示隐藏箭头
        /// <summary>
        /// 创建箭头
        /// </summary>
        /// <param name="group">节奏组数据</param>
        void CreateArrowsCell(AuditionGroup group)
        {
            // Every pooled cell is reset first, not only the ones the new group uses, so cells
            // left over from a larger previous group do not keep their old state.
            ResetAllArrows();

            for (int i = 0, length = group.arrowsList.Count; i < length; i++)
            {
                // Cell i takes group arrow i's direction and type and starts unhit. Its name
                // becomes i so that the name sort in the grid keeps this order.
                this.arrowsList[i].arrowDir = (byte)group.arrowsList[i].arrowsDir;
                this.arrowsList[i].arrowType = group.arrowsList[i].arrowType;
                this.arrowsList[i].SetState(false, this.isCoupleLove);
                this.arrowsList[i].cachedGameObject.name = i.ToString();
                this.arrowsList[i].cachedGameObject.SetActive(true);
            }
            // The layout runs after activation, so hideInactive leaves out unused cells. The burst
            // positions are copied afterwards because the cell positions are final only after
            // Reposition.
            this.arrowGrid.cachedGameObject.SetActive(true);
            this.arrowGrid.Reposition();
            for (int i = 0, length = group.arrowsList.Count; i < length; i++)
            {
                this.boomBlueObjList[i].transform.position = this.arrowsList[i].cachedTransform.position;
                this.boomYellowObjList[i].transform.position = this.arrowsList[i].cachedTransform.position;
            }
            // The click window opens one beat after the group appears.
            openClickBeatTime = group.displayTime + oneBeatTime;
            openClickBeatTime = Mathf.Max(0, openClickBeatTime);

            //计算时间
            float interval = 0.25f;
            // This converts each range from beat units onto the 0 to 1 moveRate scale that
            // JudgeBeatRound compares against. Each beat step is a quarter of the cycle, and beat
            // 0 sits at 0.75. For example, StartBeat -1 and EndBeat 0 give 0.5 to 0.75. The
            // results are written into the shared group data.
            float move_end = 0.75f;
            for (int i = 0, length = group.rangeList.Count; i < length; i++)
            {
                group.rangeList[i].StartTime = move_end + group.rangeList[i].StartBeat * interval;
                group.rangeList[i].EndTime = move_end + group.rangeList[i].EndBeat * interval;
            }
        }

        /// <summary>
        /// 重置箭头显示
        /// </summary>
        void ResetAllArrows()
        {
            // Every cell in the pool is reset, whatever its current state.
            for (int i = 0, length = this.arrowsList.Count; i < length; i++)
            {
                this.arrowsList[i].Reset();
            }
        }
        #endregion

        #region 敲击鼓
        /// <summary>
        /// 检测鼓点
        /// </summary>
        /// <param name="beatType">点击节拍类型</param>
        public void OnDrumDown(AuditionBeatType beatType)
        {
            //按钮动画
            if(this.arrowBtnObjDic.ContainsKey(beatType))
            {
                // Switching the effect off and then on restarts it, so rapid repeated presses each
                // replay it from the start.
                this.arrowBtnObjDic[beatType].SetActive(false);
                this.arrowBtnObjDic[beatType].SetActive(true);
            }

            // Judging happens only while arrows are visible and a group is set. Otherwise only the
            // button effect plays.
            if (this.arrowGrid.cachedGameObject.activeSelf && this.curGroup != null)
            {
                //类型组
                if (beatType == AuditionBeatType.Beat)
                {
                    //判断开始点击
                    if(AudioManager.GetAudioTime(eAudioChannel.BGM) >= this.openClickBeatTime)
                    {
                        // The short-circuit means JudgeBeatRound, which writes judgeLevel, runs
                        // only after every arrow is hit. A Beat press with arrows still pending
                        // leaves judgeLevel unchanged.
                        if(this.curGroup.IsAllHit() && this.JudgeBeatRound(this.moveRate))
                        {
                            // A yellow burst plays over each cell the group uses.
                            for (int i = 0; i < this.curGroup.arrowsList.Count; i++)
                            {
                                this.boomYellowObjList[i].SetActive(false);
                                this.boomYellowObjList[i].SetActive(true);
                            }
                            //处理爱心统计
                            if(this.isCoupleLove)
                            {
                                // This collects the world positions of love sprites, but only on
                                // active cells that have one.
                                List<Vector3> worldPosList = new List<Vector3>();
                                for (int i = 0; i < this.arrowsList.Count; i++)
                                {
                                    if (this.arrowsList[i].cachedGameObject.activeSelf == true && this.arrowsList[i].spLove != null)
                                    {
                                        worldPosList.Add(this.arrowsList[i].spLove.cachedTransform.position);
                                    }
                                }
                                Messenger<List<Vector3>>.Broadcast("OnShowLoveFlyAnim", worldPosList);
                            }
                        }
                        // This is set for any Beat press inside the window, whether or not it was
                        // judged a hit.
                        this.curGroup.isHitBeat = true;
                    }
                }
                //箭头组
                else
                {
                    //判断正确
                    if(this.curGroup.CheckNextHit((AuditionArrowsDirection)beatType))
                    {
                        this.arrowsList[this.curGroup.curArrowIndex - 1].SetState(true, this.isCoupleLove);
                        this.boomBlueObjList[this.curGroup.curArrowIndex - 1].SetActive(false);
                        this.boomBlueObjList[this.curGroup.curArrowIndex - 1].SetActive(true);
                        AudioManager.PlayAndroidAudio("au_hit", eAudioChannel.Sound_Effect);
                    }
                    //判断错误
                    else if (!this.curGroup.IsAllHit())
                    {
                        this.curGroup.ResetArrowsHit();
                        for (int i = 0, length = this.arrowsList.Count; i < length; i++)
                        {
                            this.arrowsList[i].SetState(false, this.isCoupleLove);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ranges are scanned in list order and the first one containing judgeTime wins, so an
        /// earlier range takes precedence over an overlapping later one. If none matches, the
        /// method returns false and judgeLevel is left untouched.
        /// </summary>
        bool JudgeBeatRound(float judgeTime)
        {
            bool isJudged = false;
            for (int i = 0; i < this.curGroup.rangeList.Count; i++)
            {
                if (curGroup.rangeList[i].IsInRange(judgeTime))
                {
                    isJudged = true;
                    this.curGroup.judgeLevel = curGroup.rangeList[i].RangeRank;
                    break;
                }
            }
            return isJudged;
        }
        #endregion

        #region 显示判定等级
        /// <summary>
        /// 显示UI
        /// </summary>
        /// <param name="beatTime">节拍条周期时间</param>
        /// <param name="beginTime">音乐开始时间</param>
        void OnDisplayUI(float beatTime, float beginTime)
        {
            // Showing the root starts cursor updates in UpdateCursor, while the arrow grid stays
            // hidden until OnDisplayArrows.
            this.hideRoot.SetActive(true);
            this.arrowGrid.cachedGameObject.SetActive(false);
            //进度条
            this.fourBeatTime = beatTime;
            this.musicBeginTime = beginTime;
            //隐藏等级特效
            Dictionary<eNoteJudgeLevel, GameObject>.Enumerator iter = this.rankObjDic.GetEnumerator();
            while (iter.MoveNext())
            {
                // Judge effects still playing from the previous round are hidden.
                if (iter.Current.Value.activeSelf)
                {
                    iter.Current.Value.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 隐藏UI
        /// </summary>
        void OnHideUI()
        {
            // Hiding the root stops UpdateCursor from moving the cursor. Clearing curGroup stops
            // presses from being judged.
            this.hideRoot.SetActive(false);
            this.curGroup = null;
        }

        /// <summary>
        /// 显示判定等级
        /// </summary>
        /// <param name="level">判定等级</param>
        /// <param name="perfectComboNum">Perfect连击数</param>
        void OnShowJudgeLevel(MusicTool.eNoteJudgeLevel level, ushort perfectComboNum)
        {
            // The level must be a key in rankObjDic, which is empty until LoadUIEff finishes, or
            // the indexer throws KeyNotFoundException. Switching the object off and on restarts
            // the effect.
            this.rankObjDic[level].SetActive(false);
            this.rankObjDic[level].SetActive(true);
            //播放UI判定音效
            //第一阶段等级
            if (level == eNoteJudgeLevel.Miss)
            {
                AudioManager.PlayAudio("au_miss", eAudioChannel.Sound_UI);
            }
            else if (level == eNoteJudgeLevel.Bad)
            {
                AudioManager.PlayAudio("au_bad", eAudioChannel.Sound_UI);
            }
            else if (level == eNoteJudgeLevel.Cool)
            {
                AudioManager.PlayAudio("au_cool", eAudioChannel.Sound_UI);
            }
            else if (level == eNoteJudgeLevel.Great)
            {
                AudioManager.PlayAudio("au_great", eAudioChannel.Sound_UI);
            }
            else if (level == eNoteJudgeLevel.Perfect)
            {
                //显示Perfect连击数
                this.lbl_PerfectCount.text = perfectComboNum.ToString();
                this.lbl_PerfectCount.cachedGameObject.SetActive(true);
                this.ta_Perfect.ResetToBeginning();
                this.ta_Perfect.PlayForward();
                //计算level
                int comboLevel = 0;
                // comboLevel counts how many thresholds in a row, in array order, the combo
                // reaches, and the loop stops at the first one not reached. For example, with
                // thresholds 5, 10 and 20, a combo of 12 gives comboLevel 2.
                for (int i = 0, length = Config_t_system_config.Singleton.AuPerfectComboRank.Length; i < length; i++)
                {
                    if (perfectComboNum < Config_t_system_config.Singleton.AuPerfectComboRank[i].combo)
                    {
                        break;
                    }
                    comboLevel = i + 1;
                }
                //播放角色语音
                if (comboLevel >= 5)
                {
                    AudioManager.PlayAudio("au_perfect5", eAudioChannel.Sound_UI);
                    if(comboLevel == 5)
                    {
                        AudioManager.PlayAudio("unbelievable", eAudioChannel.Sound_UI);
                    }
                }
                else if (comboLevel == 4)
                {
                    AudioManager.PlayAudio("au_perfect4", eAudioChannel.Sound_UI);
                    AudioManager.PlayAudio("amazing", eAudioChannel.Sound_UI);
                }
                else if (comboLevel == 3)
                {
                    AudioManager.PlayAudio("au_perfect3", eAudioChannel.Sound_UI);
                    AudioManager.PlayAudio("socazy", eAudioChannel.Sound_UI);
                }
                else if (comboLevel == 2)
                {
                    AudioManager.PlayAudio("au_perfect2", eAudioChannel.Sound_UI);
                }
                else
                {
                    AudioManager.PlayAudio("au_perfect1", eAudioChannel.Sound_UI);
                }
            }
        }
        #endregion

        #region 显示终结技特效
        /// <summary>
        /// 显示终结技特效
        /// </summary>
        /// <param name="leatTime">剩余时间</param>
        void OnShowFinishMoveEffect(float leatTime)
        {
            // Any earlier finishing effect object is destroyed before the next one is scheduled.
            if (this.finishMoveObj != null)
            {
                UnityEngine.Object.Destroy(this.finishMoveObj);
            }
            // The effect is scheduled to start two beats before the reported remaining time. For
            // example, leatTime 3.0 with oneBeatTime 0.5 gives a 2.0 second delay, and negative
            // results are clamped to zero. Invoke finds the method by its name string, so renaming
            // PlayFinishMoveEffect would silently stop the effect.
            leatTime -= oneBeatTime * 2;
            leatTime = Math.Max(0f, leatTime);
            Invoke("PlayFinishMoveEffect", leatTime);
        }

        void PlayFinishMoveEffect()
        {
            // A new instance is created each time and its local transform is reset under effRoot,
            // so it always plays centred.
            this.finishMoveObj = UnityEngine.Object.Instantiate(this.finishMoveAsset.Prefab) as GameObject;
            this.finishMoveObj.transform.parent = this.effRoot;
            this.finishMoveObj.transform.localPosition = Vector3.zero;
            this.finishMoveObj.transform.localRotation = Quaternion.identity;
            this.finishMoveObj.transform.localScale = Vector3.one;
            this.finishMoveObj.SetActive(true);
            AudioManager.PlayAudio("finishmove", eAudioChannel.Sound_UI);
        }
        #endregion

        #region 激发点击区
        /// <summary>
        /// 显示箭头
        /// </summary>
        /// <param name="group">节奏组数据</param>
        /// <param name="oneBeatTime">一拍的时间</param>
        void OnDisplayArrows(AuditionGroup group, float oneBeatTime)
        {
            // oneBeatTime must be stored before CreateArrowsCell and ResetPlayBeatBgAnim, because
            // both read it.
            this.oneBeatTime = oneBeatTime;
            this.curGroup = group;
            //队形渐现
            this.CreateArrowsCell(this.curGroup);
            //激发节拍动画
            this.ResetPlayBeatBgAnim();
            //显示文本
            if(group.groupType == AuditionArrowType.reverse)
            {
                this.sp_ShowTime.alpha = 1;
                this.lbl_Level.alpha = 0;
            }
            else
            {
                this.sp_ShowTime.alpha = 0;
                this.lbl_LevelValue.text = ((byte)group.levelState).ToString();
                this.lbl_Level.alpha = 1;
            }
        }

        /// <summary>
        /// 隐藏箭头
        /// </summary>
        void OnHideArrows()
        {
            //这一阶段不是节拍组就要关闭开放
            this.curGroup = null;

            // Hiding the grid also makes OnDrumDown skip judging, because it checks whether the
            // grid is active.
            this.arrowGrid.cachedGameObject.SetActive(false);
            this.lbl_Level.alpha = 0f;
            this.sp_ShowTime.alpha = 0f;
        }

        /// <summary>
        /// 播放节拍鼓动画
        /// </summary>
        void ResetPlayBeatBgAnim()
        {
            // With PingPong, a duration of half a beat makes one forward-and-back pass last one
            // beat. For example, oneBeatTime 0.5 gives 0.25 seconds in each direction.
            this.taBeatBG.value = taBeatBG.from;
            this.taBeatBG.duration = this.oneBeatTime / 2;
            this.taBeatBG.ResetToBeginning();
            this.taBeatBG.PlayForward();
        }
        #endregion

        #region 调整连击数等级
        /// <summary>
        /// 改变连击数等级
        /// </summary>
        /// <param name="comboLvl">连击数等级</param>
        void OnChangeComboLvl(int comboLvl)
        {
            // The level is clamped to a valid index of ComboLblColors. With four colours, 7
            // becomes 3 and -2 becomes 0.
            if(comboLvl < 0)
            {
                comboLvl = 0;
            }
            else if(comboLvl>=UI_Dance.ComboLblColors.Length)
            {
                comboLvl = UI_Dance.ComboLblColors.Length-1;
            }
            this.lbl_Level.color = UI_Dance.ComboLblColors[comboLvl];
            this.lbl_LevelValue.color = UI_Dance.ComboLblColors[comboLvl];
        }
        #endregion

        void Update()
        {
            //时间进度条
            this.UpdateCursor();
        }

        void UpdateCursor()
        {
            // The cursor moves only while the root is shown, so fourBeatTime and musicBeginTime
            // have already been set by OnDisplayUI.
            if(this.hideRoot.activeSelf)
            {
                this.audioTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
                // When the BGM reading has not advanced past the last one and is not zero, time is
                // extrapolated with deltaTime. For example, last 5.00, then 5.00 again with a
                // delta of 0.016, gives 5.016, and a further 5.00 reading gives 5.032. The first
                // reading above 5.00 is used directly, and a zero reading resets the estimate.
                if (this.audioTime <= this.lastAudioTime && this.audioTime != 0)
                {
                    //根据 deltaTime 计算时间
                    this.audioTime = this.centerAudioTime + Time.deltaTime;
                    this.centerAudioTime = this.audioTime;
                }
                else
                {
                    this.lastAudioTime = this.audioTime;
                    this.centerAudioTime = this.audioTime;
                }
                // For example, audio 13.0, begin 10.0 and cycle 2.0 give 3.0 % 2.0 = 1.0, so
                // moveRate is 0.5 and the cursor sits halfway between beginCursor and endCursor.
                this.moveRate = ((this.audioTime - this.musicBeginTime) % this.fourBeatTime) / this.fourBeatTime;
                this.nowPos = Vector3.Lerp(this.beginCursor.position, this.endCursor.position, this.moveRate);
                this.transCursor.position = this.nowPos;
            }
        }
        #endregion
    }
}
