/*
 * Runs the taiko drumming window. CreateUI packs a music id and difficulty for OnShowWnd, which
 * lays out the soul reward cells along the soul bar from config and starts six asynchronous loads.
 * LoadComplete counts them and, on the sixth, builds the hit effects and starts the game through
 * DanceTaikoController, which Update drives every frame. Left and right presses and upward swipes
 * ask the controller to judge a hit; each hit launches a pooled flying note, and when one lands
 * FlyFinished applies the next queued soul value to the bar. Messenger events keep the combo, soul
 * and coin displays current, and the close button sends the round's soul to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using Common;
using Dance;
using Common.Messenger;
using Dance.MusicTool;

namespace Modules.UI
{
    public class UI_DanceTaiko : UIWndBase
    {
        /// <summary>
        /// Messenger event names shared with other code: this one carries the round's soul total as
        /// an int, and the next asks this window to send that total to the server.
        /// </summary>
        public static string RefreshTaikoSoulValue = "RefreshTaikoSoulValue";
        public static string SendMsgUpdateSoul = "SendMsgUpdateSoul";
        /// <summary>
        /// Carries the chosen song from CreateUI to OnShowWnd through the window data's ExData.
        /// </summary>
        public class TaikoDanceParam
        {
            public uint musicID;
            public int diff;
        }
    
        /// <summary>
        /// Opens this window and passes the selection as ExData, where OnShowWnd reads it back.
        /// </summary>
        public static void CreateUI(uint musicID, int diff)
        {
            TaikoDanceParam param = new TaikoDanceParam();
            param.musicID = musicID;
            param.diff = diff;
    
            UIManager.ShowUISync(UIFlag.ui_dance, UIFlag.ui_dance_taiko, UIFlag.none, false, param);
        }
    
        /// <summary>
        /// Fallback song and difficulty, used when the window is shown without ExData.
        /// </summary>
        uint musicID = 10001;
        int musicDiff = 1;
    
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_taiko;
        }
    
        #region UI
        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        public GameObject btnLeft;
        [SerializeField]
        public GameObject btnRight;
        [SerializeField]
        private UI_Dance_ComboLv[] combolvlObjs;
        [SerializeField]
        private GameObject m_ComboNode;
        [SerializeField]
        private TweenAlpha taLine;
        [SerializeField]
        private TweenSliderValue hunBar;//魂击槽
        [SerializeField]
        private GameObject noteRoot;
        [SerializeField]
        private Transform beginPos;
        [SerializeField]
        private Transform judgePos;
        /// <summary>
        /// One cell per reward tier. OnShowWnd reads the config soul and reward lists with the same
        /// index, so config must have at least as many rows as there are cells.
        /// </summary>
        [SerializeField]
        private UI_Cell_SoulReward[] soulCellRewards;
        // 飞音符
        [SerializeField]
        private GameObject flyNoteRoot;
        /// <summary>
        /// Template for flying notes: TriggerOneFlyNote sets its from and to, then clones it.
        /// </summary>
        [SerializeField]
        private TweenPositionCurve prefabFlyNote;
        [SerializeField]
        private Transform flyCenter;
        [SerializeField]
        private Transform flyEnd;
        [SerializeField]
        private Transform judgeEffRoot;
        //音符
        [SerializeField]
        private GameObject prefabSingle;
        [SerializeField]
        private GameObject prefabLong;
        [SerializeField]
        private GameObject prefabSlider;
        //歌曲名特效
        [SerializeField]
        private GameObject songNameEffectRoot;
        [SerializeField]
        private UILabel m_SongNameLbl;
        [SerializeField]
        private UILabel m_SongCDLbl;
        //按键是否有特效
        [SerializeField]
        private UISprite m_BtnOptimize;
        [SerializeField]
        private GameObject m_ChatBtn;
        [SerializeField]
        private UIToggle m_ToggleAudioEffect;
    
        [SerializeField]
        private GameObject m_btnList;
        [SerializeField]
        private GameObject m_btnHideBtnList;
        [SerializeField]
        private GameObject m_btnShowBtnList;
        [SerializeField]
        private UILabel lblLimitUp;//可获得樱花币上限
        [SerializeField]
        private UILabel lblAddValue;//每分钟获得樱花币

        #endregion

        #region 变量

        /// <summary>
        /// Today's earned coins and the daily cap, shown by OnRefreshSakuraCoin as "current/max".
        /// </summary>
        private uint currentCoinValue;
        private uint maxCoinValue;

        EffectAssetItem songNameEffectItem;
        GameObject songNameEffectObj;
    
        /// <summary>
        /// Created fresh on every OnShowWnd and destroyed in OnHideWnd, so it is null between
        /// showings.
        /// </summary>
        DanceTaikoController taikoCtrl;
    
        EffectAssetItem lHitEffAsset;
        EffectAssetItem rHitEffAsset;
        EffectAssetItem hitEffectAsset;
        EffectAssetItem hunEffectAsset;
    
        UIParticleCtrl lHitEffCtrl;
        UIParticleCtrl rHitEffCtrl;
        UIParticleCtrl hitEffCtrl;
        UIParticleCtrl hunEffCtrl;
        /// <summary>
        /// 魂击值
        /// </summary>
        Queue<int> stepSoulQueue = new Queue<int>();
        //魂击值上限
        int maxSoulValue = 1000;
    
        /// <summary>
        /// Pixel width of the bar's foreground, used to place reward cells along the bar.
        /// </summary>
        float maxBarWidth;
        /// <summary>
        /// Index of the highest reward cell already reached; -1 means none yet. It only moves
        /// forward within a showing.
        /// </summary>
        int currentProgressIndex = -1;

        AudioSource bgmAudio;
    
        /// <summary>
        /// Touch position at the last drum press; the swipe handlers measure from here.
        /// </summary>
        Vector2 pressPos = Vector2.zero;
    
        /// <summary>
        /// Number of finished asset loads. LoadComplete starts the game when it reaches 6.
        /// </summary>
        int loadCount = 0;

        /// <summary>
        /// Pool of idle flying notes: FlyFinished returns them and TriggerOneFlyNote reuses them
        /// before cloning a new one.
        /// </summary>
        Queue<TweenPositionCurve> flyNoteQueue = new Queue<TweenPositionCurve>();
    
        #endregion
    
        #region 窗口中的方法
    
        /// <summary>
        /// Handlers are bound once per window instance here, whereas assets and the controller are
        /// rebuilt on each show.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
    
            comboVisable = false;
    
            UIEventListener.Get(btnLeft).onPress = OnPressLeft;
            UIEventListener.Get(btnRight).onPress = OnPressRight;
            UIEventListener.Get(btnLeft).onDrag = OnDragLeft;
            UIEventListener.Get(btnRight).onDrag = OnDragRight;
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(m_ChatBtn).onClick = onClickChatBtn;

            //优化按键特效
            UIEventListener.Get(m_BtnOptimize.cachedGameObject).onClick = OnClickBtnOptimize;

            UIEventListener.Get(m_btnHideBtnList).onClick = OnClickHideBtnList;
            UIEventListener.Get(m_btnShowBtnList).onPress = OnShowBtnListPress;
            UIEventListener.Get(m_btnShowBtnList).onDrag = OnShowBtnListDrag;
            // Sets the audio effect toggle from the stored client setting, so it matches what
            // OnClickMusicToggle last saved.
            m_ToggleAudioEffect.Set(CSingleton<ClientSetting>.Singleton.IsOpenAudioEffect);
            InputManager.Singleton.Init(DanceMode.TaiGu);
            // On PC, the taiko click processor is given this window.
            if (InputManager.CurrentPlatform == CurrentPlatform.PC && InputManager.PCTaiGuClickProcess != null)
            {
                InputManager.PCTaiGuClickProcess._uiDanceTaiko = this;
            }
    
            // 全面屏适配
            SafeArea.AddComponent(transform.Find("Panel_20/Btn_GoBack"), ESafeArea.Left, null, true, ESafeAreaOffset.ThirdFourth);
            SafeArea.AddComponent(transform.Find("Panel_20/Anchor_BR"), ESafeArea.Right, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(transform.Find("Panel_20/Anchor_BL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
        }
    
        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            // Lets the from and to values taken from world positions in TriggerOneFlyNote be read
            // as world coordinates.
            prefabFlyNote.worldSpace = true;//让动画从3d坐标到达nguiUI上
        }
    
        public override void OnReadShow()
        {
            SetActiveByRoot(false);//初始化设置为隐藏
        }
        /// <summary>
        /// Every listener added here has a matching removal in RemoveMessage; keep the two lists in
        /// step when adding events.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<uint, float>.AddListener("BubbleModeComboAdd", onComboChange);
            Messenger.AddListener("BubbleModeComboStop", onComboStop);
            Messenger<int>.AddListener("BubbleModelChangeComboLvl", OnChangeComboLvl);
            Messenger<int>.AddListener(RefreshTaikoSoulValue, OnRefreshTaikoSoulValue);
            Messenger.AddListener(SendMsgUpdateSoul, OnSendMsgUpdateSoul);
            Messenger.AddListener("Str_RefreshTotalSoul", OnRefreshTotalSoul);

            Messenger.AddListener("Str_RefreshSakuraCoin", OnRefreshSakuraCoin);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint, float>.RemoveListener("BubbleModeComboAdd", onComboChange);
            Messenger.RemoveListener("BubbleModeComboStop", onComboStop);
            Messenger<int>.RemoveListener("BubbleModelChangeComboLvl", OnChangeComboLvl);
            Messenger<int>.RemoveListener(RefreshTaikoSoulValue, OnRefreshTaikoSoulValue);
            Messenger.RemoveListener(SendMsgUpdateSoul, OnSendMsgUpdateSoul);
            Messenger.RemoveListener("Str_RefreshTotalSoul", OnRefreshTotalSoul);

            Messenger.RemoveListener("Str_RefreshSakuraCoin", OnRefreshSakuraCoin);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Coin cap and per-minute rate come from the first row of the world constant config.
            maxCoinValue = Config_t_world_constant.Singleton.Array[0].f_DanceRewardLimit;
            OnRefreshSakuraCoin();
            lblAddValue.text = string.Format(Localization.Get("{0}樱花币/分钟"), Config_t_world_constant.Singleton.Array[0].f_AutoDanceRewardPerMinute);

            RefreshBtnOptimize();
    
            // Resets the load counter before any load starts, so a second showing again waits for
            // all six callbacks.
            loadCount = 0;
            // When present, ExData is expected to be the TaikoDanceParam built by CreateUI.
            if (wndData.ExData != null)
            {
                TaikoDanceParam data = wndData.ExData as TaikoDanceParam;
                musicID = data.musicID;
                musicDiff = data.diff;
            }
            //设置魂击值
            List<int> values = new List<int>();
            // Copies soul thresholds and reward counts from each dance config row, in config
            // order.
            List<uint> rewards = new List<uint>();
            foreach (var item in Config_t_world_dance.Singleton.Array)
            {
                values.Add((int)item.f_SoulValue);
                rewards.Add(item.f_Reward);
            }
            todaySoulValue = (int)CSingleton<ClientWorld>.Singleton.todaySoulValue;
            // The bar's full scale is the last config row's soul value.
            maxSoulValue = values[values.Count - 1];
            maxBarWidth = hunBar.cachedSlider.foregroundWidget.width;
            hunBar.value = 0;
            hunBar.enabled = false;
            // Places each cell at its threshold's share of the bar. Example: value 300, max 1000,
            // bar width 500 gives barValue 0.3 and x = 150. Cells already reached by today's soul
            // are marked claimed.
            for (int i = 0; i < soulCellRewards.Length; i++)
            {
                // 设置位置
                Vector3 pos = soulCellRewards[i].cachedTransform.localPosition;
                float barValue = Mathf.Clamp01((values[i] * 1.0f) / maxSoulValue);
                pos.x = barValue * maxBarWidth;
                soulCellRewards[i].cachedTransform.localPosition = pos;
                soulCellRewards[i].SoulValue = values[i];
                // 判定是否可领取
                if (todaySoulValue >= values[i])
                {
                    soulCellRewards[i].SetState(true);
                    // Because the loop runs in order, this ends as the last index whose threshold
                    // today's soul meets.
                    currentProgressIndex = i;
                }
                else
                {
                    soulCellRewards[i].SetState(false);
                }
                soulCellRewards[i].lblRewardCount.text = rewards[i].ToString();
            }

            // Draws today's total with no round soul added yet.
            RefreshSoulUI(0);
    
            /*****************Loader,Player*************************/
            ReadyShow = false;
            // Level 0 binds the combo label and tween references that onComboChange needs, so this
            // must run before any combo event.
            OnChangeComboLvl(0);
            // Forcing the flag true makes onComboStop act (it only moves a visible node), so the
            // combo display starts off-screen.
            comboVisable = true;
            onComboStop();
    
            AudioManager.InitAndroidAudio(eDanceGameMode.RoomDanceTaiko);
    
            // Each of the six Load calls reports to LoadComplete. Adding or removing a load means
            // changing the count checked there.
            lHitEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Taiko, "UIFX_taigu_002");//左打击
            lHitEffAsset.Load(LoadComplete);
    
            rHitEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Taiko, "UIFX_taigu_001");//右打击
            rHitEffAsset.Load(LoadComplete);
    
            hitEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Taiko, "UIFX_taigu_005"); //打中音符
            hitEffectAsset.Load(LoadComplete);
    
            hunEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Taiko, "UIFX_taigu_008"); //魂击
            hunEffectAsset.Load(LoadComplete);
    
            taikoCtrl = new DanceTaikoController(musicID, musicDiff, judgeEffRoot);
            taikoCtrl.Load(LoadComplete);
    
            songNameEffectItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Yinjie");
            songNameEffectItem.Load(LoadComplete);
        }
        /// <summary>
        /// Does nothing until the sixth callback. It then builds the effect instances, shows the
        /// song name, starts the countdown and begins the game.
        /// </summary>
        void LoadComplete()
        {
            loadCount++;
            if (loadCount == 6)
            {
                //CreateEffect
                songNameEffectObj = UnityEngine.Object.Instantiate(songNameEffectItem.Prefab) as GameObject;
                songNameEffectObj.transform.parent = songNameEffectRoot.transform;
                songNameEffectObj.transform.localPosition = Vector3.zero;
                songNameEffectObj.transform.localScale = new Vector3(120, 120, 1);
                songNameEffectObj.SetActive(true);
    
                // The hit effect instances sit under their drum buttons, the judge point and the
                // fly end, and stay inactive until played.
                GameObject obj = UnityEngine.Object.Instantiate(lHitEffAsset.Prefab) as GameObject;
                lHitEffCtrl = obj.AddComponent<UIParticleCtrl>();
                obj.transform.parent = btnLeft.transform;
                obj.transform.localPosition = new Vector3(9, 90, 0);
                obj.transform.localScale = Vector3.one;
                obj.transform.localRotation = Quaternion.identity;
                obj.SetActive(false);
    
                GameObject rObj = UnityEngine.Object.Instantiate(rHitEffAsset.Prefab) as GameObject;
                rHitEffCtrl = rObj.AddComponent<UIParticleCtrl>();
                rObj.transform.parent = btnRight.transform;
                rObj.transform.localPosition = new Vector3(-11, 90, 0);
                rObj.transform.localScale = Vector3.one;
                rObj.transform.localRotation = Quaternion.identity;
                rObj.SetActive(false);
    
                GameObject hitObj = UnityEngine.Object.Instantiate(hitEffectAsset.Prefab) as GameObject;
                hitEffCtrl = hitObj.AddComponent<UIParticleCtrl>();
                hitObj.transform.parent = judgePos;
                hitObj.transform.localPosition = Vector3.zero;
                hitObj.transform.localScale = Vector3.one;
                hitObj.transform.localRotation = Quaternion.identity;
                hitObj.SetActive(false);
    
                GameObject hunObj = UnityEngine.Object.Instantiate(hunEffectAsset.Prefab) as GameObject;
                hunEffCtrl = hunObj.AddComponent<UIParticleCtrl>();
                hunObj.transform.parent = flyEnd;
                hunObj.transform.localPosition = Vector3.zero;
                hunObj.transform.localScale = Vector3.one;
                hunObj.transform.localRotation = Quaternion.identity;
                hunObj.SetActive(false);
    
                ReadyShow = true;
                bgmAudio = AudioManager.GetAudioSource(eAudioChannel.BGM);
    
                // With no music config row, the song name label is left unchanged.
                Item_t_music musicConfig = Config_t_music.Singleton.GetConfigById(musicID);
                if (musicConfig != null)
                {
                    m_SongNameLbl.text = musicConfig.f_Name_old;
                    m_SongNameLbl.gameObject.GetComponent<TweenPosition>().PlayForward();
                }
    
                // Calls the countdown by method name every second, starting now, so renaming that
                // method breaks this.
                InvokeRepeating("InvokeRefreshBGMTime", 0, 1);
                taikoCtrl.BeginGame(prefabSingle, prefabSlider, prefabLong, noteRoot, beginPos, judgePos);
                taLine.style = UITweener.Style.PingPong;
                // Each leg of the ping-pong lasts half a beat, so one full back-and-forth takes a
                // beat. Example: 120 BPM gives 60/120*0.5 = 0.25 s per leg.
                taLine.duration = 60f / taikoCtrl.MusicBPM * 0.5f;
                taLine.PlayForward();
            }
        }
    
        /// <summary>
        /// Shows the time left as mm:ss, clamped at zero. Example: 125.7 s left becomes 125, shown
        /// as 02:05. While the BGM is not playing it shows 00:00.
        /// </summary>
        private void InvokeRefreshBGMTime()
        {
            if (bgmAudio.isPlaying)
            {
                float t = bgmAudio.clip.length - AudioManager.GetAudioTime(eAudioChannel.BGM);
                if (t < 0)
                {
                    t = 0;
                }
                m_SongCDLbl.text = string.Format("{0:D2}:{1:D2}", (int)t / 60, (int)t % 60);
            }
            else
            {
                m_SongCDLbl.text = string.Format("00:00");
            }
        }
    
        /// <summary>
        /// Stops taiko input, then releases the controller and each asset. Effect instances are
        /// destroyed before the asset they were cloned from.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            InputManager.Singleton.Stop(DanceMode.TaiGu);
    
            if (taikoCtrl != null)
            {
                taikoCtrl.Destroy();
                taikoCtrl = null;
            }
    
            if (songNameEffectItem != null)
            {
                songNameEffectItem.Destroy();
                songNameEffectItem = null;
            }
    
            if (songNameEffectObj != null)
            {
                UnityEngine.Object.Destroy(songNameEffectObj);
            }
    
            if (lHitEffAsset != null)
            {
                if (lHitEffCtrl != null) UnityEngine.Object.Destroy(lHitEffCtrl.cachedGameObject);
                lHitEffAsset.Destroy();
                lHitEffAsset = null;
            }
    
            if (rHitEffAsset != null)
            {
                if (rHitEffCtrl != null) UnityEngine.Object.Destroy(rHitEffCtrl.cachedGameObject);
                rHitEffAsset.Destroy();
                rHitEffAsset = null;
            }
    
            if (hitEffectAsset != null)
            {
                if (hitEffCtrl != null) UnityEngine.Object.Destroy(hitEffCtrl.cachedGameObject);
                hitEffectAsset.Destroy();
                hitEffectAsset = null;
            }
    
            if (hunEffectAsset != null)
            {
                if (hunEffCtrl != null) UnityEngine.Object.Destroy(hunEffCtrl.cachedGameObject);
                hunEffectAsset.Destroy();
                hunEffectAsset = null;
            }
        }
    
        /// <summary>
        /// Drives the game each frame once OnShowWnd has created the controller.
        /// </summary>
        void Update()
        {
            if (taikoCtrl != null)
            {
                taikoCtrl.Update();
            }
        }
    
        #endregion
    
        #region 逻辑事件处理
    
        /// <summary>
        /// Last combo value received; used to skip repeat events and to refill the labels when the
        /// combo level changes.
        /// </summary>
        private uint currentCombo = 0;
    
        //按下左侧面鼓
        public void OnPressLeft(GameObject go, bool press)
        {
            canJudgeDrag = press;
            if (!press)
            {
                return;
            }
            //播放动画
            if (lHitEffCtrl)
            {
                lHitEffCtrl.Play(2);
            }

            if (taikoCtrl != null)
            {
                if (UICamera.currentTouch != null)
                {
                    pressPos = UICamera.currentTouch.pos;
                }
                if (taikoCtrl.CheckHit(eTaikoDirection.Left, false))
                {
                    //击中方向动画及音效
                    TriggerOneFlyNote();
                    PlayHitAudio(eTaikoDirection.Left);
                }
            }
        }
        //按下右侧面鼓
        public void OnPressRight(GameObject go, bool press)
        {
            canJudgeDrag = press;
            if (!press)
            {
                return;
            }
            //播放动画
            if (rHitEffCtrl)
            {
                rHitEffCtrl.Play(2);
            }
    
            if (taikoCtrl != null)
            {
                if (UICamera.currentTouch != null)
                {
                    pressPos = UICamera.currentTouch.pos;
                }
               
                if (taikoCtrl.CheckHit(eTaikoDirection.Right, false))
                {
                    //击中方向动画及音效
                    TriggerOneFlyNote();
                    PlayHitAudio(eTaikoDirection.Right);
                }
            }
        }
    
        /// <summary>
        /// Allows at most one swipe judgement per press. It is set on press, cleared on release,
        /// and cleared as soon as a drag passes the distance threshold.
        /// </summary>
        bool canJudgeDrag = false;
        /// <summary>
        /// 左打击鼓的拖拽事件处理
        /// </summary>
        /// <param name="go"></param>
        /// <param name="delta"></param>
        private void OnDragLeft(GameObject go, Vector2 delta)
        {
            // Judges a swipe only after at least 20 px of travel. The flag is cleared before the
            // angle test, so a sideways swipe uses up this press. Example: press at (100,100), now
            // (105,130): about 30 px, about 9.5° from up, so it is judged. At (130,105) the angle
            // is about 80.5°, which is over 60, so it is rejected.
            if (Vector2.Distance(pressPos, UICamera.currentTouch.pos) < 20 || !canJudgeDrag)
            {
                return;
            }
            canJudgeDrag = false;
            Vector2 temp = UICamera.currentTouch.pos - pressPos;
            if (Vector2.Angle(Vector2.up, temp) > 60)
            {
                //超出打击范围的情况
                return;
            }
            // Passing true tells the controller that this hit is a swipe, not a tap.
            if (taikoCtrl.CheckHit(eTaikoDirection.Left, true))
            {
                //击中方向动画及音效
                TriggerOneFlyNote();
                PlayHitAudio(eTaikoDirection.Left);
            }
        }
    
        /// <summary>
        /// 右打击鼓的拖拽事件处理
        /// </summary>
        /// <param name="go"></param>
        /// <param name="delta"></param>
        private void OnDragRight(GameObject go, Vector2 delta)
        {
            if (Vector2.Distance(pressPos, UICamera.currentTouch.pos) < 20 || !canJudgeDrag)
            {
                return;
            }
            canJudgeDrag = false;
            Vector2 temp = UICamera.currentTouch.pos - pressPos;
            if (Vector2.Angle(Vector2.up, temp) > 60)
            {
                //超出打击范围的情况
                return;
            }
            if (taikoCtrl.CheckHit(eTaikoDirection.Right, true))
            {
                //击中方向动画及音效
                TriggerOneFlyNote();
                PlayHitAudio(eTaikoDirection.Right);
            }
        }
    
        /// <summary>
        /// 在打击方向评级及音符判定命中的情况下播放震力场效果及音效
        /// </summary>
        /// <param name="dir"></param>
        private void PlayHitAudio(eTaikoDirection dir)
        {
            if (dir == eTaikoDirection.Left)
            {
                AudioManager.PlayAndroidAudio("taiko_blue", eAudioChannel.Sound_Effect);
            }
            else
            {
                AudioManager.PlayAndroidAudio("taiko_red", eAudioChannel.Sound_Effect);
            }
    
            hitEffCtrl.Play(1);
        }
    
        /// <summary>
        /// Reuses a pooled note when one is idle. Otherwise it writes the current judge and end
        /// positions into the template before cloning, so a new note uses those endpoints and a
        /// pooled one keeps the endpoints it was cloned with.
        /// </summary>
        private void TriggerOneFlyNote()
        {
            TweenPositionCurve tpc;
            if (flyNoteQueue.Count > 0)
            {
                tpc = flyNoteQueue.Dequeue();
            }
            else
            {
                prefabFlyNote.from = judgePos.position;
                prefabFlyNote.to = flyEnd.position;
                tpc = NGUITools.AddChild(flyNoteRoot, prefabFlyNote.cachedGameObject).GetComponent<TweenPositionCurve>();
            }
            tpc.cachedGameObject.SetActive(true);
            tpc.ResetToBeginning();
            tpc.PlayForward();
        }
    
        /// <summary>
        /// 音符飞行到魂击槽上方时触发
        /// </summary>
        public void FlyFinished(TweenPositionCurve tp)
        {
            tp.cachedGameObject.SetActive(false);
            flyNoteQueue.Enqueue(tp);
            hunEffCtrl.Play(1);

            if (stepSoulQueue.Count > 0)
            {
                RefreshSoulUI(stepSoulQueue.Dequeue());
            }
        }
    
        /// <summary>
        /// 当前回合魂击值
        /// </summary>
        int roundTotalSoul = 0;
        /// <summary>
        /// Today's soul total read from ClientWorld. The bar shows it plus the round's value passed
        /// to RefreshSoulUI.
        /// </summary>
        int todaySoulValue = 0;
        /// <summary>
        /// Re-reads today's total and redraws the bar with no round soul added.
        /// </summary>
        private void OnRefreshTotalSoul()
        {
            todaySoulValue = (int)CSingleton<ClientWorld>.Singleton.todaySoulValue;
            RefreshSoulUI(0);
        }


        /// <summary>
        /// 魂击更新
        /// </summary>
        /// <param name="currentSoul">当前魂击值</param>
        private void OnRefreshTaikoSoulValue(int currentSoul)
        {
            // Repeated values are dropped. The value is the round's running total rather than an
            // increment, since RefreshSoulUI adds it to today's soul and OnSendMsgUpdateSoul sends
            // it as is.
            if (roundTotalSoul != currentSoul)
            {
                roundTotalSoul = currentSoul;
                stepSoulQueue.Enqueue(currentSoul);
            }
        }

        /// <summary>
        /// Tweens the bar from where it is to (today + value) / max. Example: 400 + 150 over 1000
        /// gives 0.55. The cell loop starts after currentProgressIndex, so cells already reached
        /// never revert, and it is skipped once the last cell is reached.
        /// </summary>
        private void RefreshSoulUI(int value)
        {
            hunBar.SetStartToCurrentValue();
            hunBar.to = (todaySoulValue + value) * 1.0f / maxSoulValue;
            hunBar.ResetToBeginning();
            hunBar.PlayForward();
            if (currentProgressIndex != soulCellRewards.Length - 1)
            {
                for (int i = currentProgressIndex + 1; i < soulCellRewards.Length; i++)
                {
                    if ((todaySoulValue+value) >= soulCellRewards[i].SoulValue)
                    {
                        currentProgressIndex = i;
                        soulCellRewards[i].SetState(true);
                    }
                }
            }
        }
        /// <summary>
        /// 连击数
        /// </summary>
        /// <param name="combo"></param>
        private void onComboChange(uint combo, float comboRate)
        {
            if (currentCombo == combo && currentComboRate == comboRate)
            {
                return;
            }
            currentCombo = combo;
            currentComboRate = comboRate;
            if (!comboVisable)
            {
                m_ComboNode.transform.localPosition = Vector3.zero;
                comboVisable = true;
                m_ComboValueLbl.text = combo.ToString();
                m_RateLbl.text = comboRate.ToString();
            }
            else
            {
                m_ComboValueLbl.text = combo.ToString();
                m_RateLbl.text = comboRate.ToString();
            }
            ts_Combo.ResetToBeginning();
            ts_Combo.PlayForward();
            if (combo == 20)
            {
                AudioManager.PlayAudio("20combo", eAudioChannel.Sound_UI);
            }
            else if (combo == 50)
            {
                AudioManager.PlayAudio("50combo", eAudioChannel.Sound_UI);
            }
            else if (combo == 100)
            {
                AudioManager.PlayAudio("100combo", eAudioChannel.Sound_UI);
            }
        }
    
        /// <summary>
        /// Clamps the level into the array. Example: with 3 objects, 5 becomes 2 and -1 becomes 0.
        /// It toggles only objects whose active state must change, then rebinds the labels and
        /// tween to that level and refills them, so the shown values survive the switch.
        /// </summary>
        private void OnChangeComboLvl(int comboLvl)
        {
            if (comboLvl < 0)
            {
                comboLvl = 0;
            }
            else if (comboLvl >= combolvlObjs.Length)
            {
                comboLvl = combolvlObjs.Length - 1;
            }
    
            for (int i = 0; i < combolvlObjs.Length; i++)
            {
                if (i == comboLvl && !combolvlObjs[i].cachedGameObject.activeSelf)
                {
                    combolvlObjs[i].cachedGameObject.SetActive(true);
                }
                else if (i != comboLvl && combolvlObjs[i].cachedGameObject.activeSelf)
                {
                    combolvlObjs[i].cachedGameObject.SetActive(false);
                }
            }
            m_ComboValueLbl = combolvlObjs[comboLvl].lblCombo;
            m_RateLbl = combolvlObjs[comboLvl].lblRate;
            ts_Combo = combolvlObjs[comboLvl].tsCombo;
            m_ComboValueLbl.text = currentCombo.ToString();
            m_RateLbl.text = currentComboRate.ToString();
    
        }
        #region Combo
        /// <summary>
        /// These point into the active combo level object; they are null until OnChangeComboLvl
        /// first runs.
        /// </summary>
        private UILabel m_RateLbl;
        private UILabel m_ComboValueLbl;
        private TweenScale ts_Combo;
    
        private float currentComboRate = 1;
        bool comboVisable = false;
    
        /// <summary>
        /// Hides the combo by moving it off to x = 1000 instead of deactivating it, and acts only
        /// while it is visible.
        /// </summary>
        private void onComboStop()
        {
            if (comboVisable)
            {
                m_ComboNode.transform.localPosition = new Vector3(1000, 0, 0);
                comboVisable = false;
            }
        }
        #endregion
        #endregion

    #region 点击退出 只发送数据 不退出
    
        /// <summary>
        /// Sends the round's soul total as a uint. Both the SendMsgUpdateSoul message and the close
        /// confirmation trigger it.
        /// </summary>
        private void OnSendMsgUpdateSoul()
        {
            CSingleton<ClientWorld>.Singleton.SendMsgUpdateSoul((uint)roundTotalSoul);
        }
        #endregion
    
        #region 退出逻辑
        /// <summary>
        /// After confirmation it sends the soul total and then the end message; the window itself
        /// is not closed here.
        /// </summary>
        private void OnClickBtnClose(GameObject go)
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("跳累了？休息会儿"), () =>
            {
                OnSendMsgUpdateSoul();
                CSingleton<ClientWorld>.Singleton.SendMsgEndTaikoDance();
            });
        }
        #endregion
    
        // 聊天
        private void onClickChatBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.none, false);
        }
    
        // 优化点击特效
        float clickBtnOptimizeTime = 0;
        /// <summary>
        /// Ignores clicks within 0.5 s of the last accepted one. Example: accepted at 10.0 s, a
        /// click at 10.3 s is dropped and one at 10.6 s flips the setting.
        /// </summary>
        private void OnClickBtnOptimize(GameObject go)
        {
            if(Time.time > clickBtnOptimizeTime + 0.5f)
            {
                clickBtnOptimizeTime = Time.time;
                CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize = !CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize;
                RefreshBtnOptimize();
            }
        }
    
        // 更新‘优化’按钮
        private void RefreshBtnOptimize()
        {
            m_BtnOptimize.spriteName = CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize ? "new/btn_optimize_off" : "new/btn_optimize_on";
        }
    
        // 隐藏右侧按钮
        private void OnClickHideBtnList(GameObject go)
        {
            m_btnList.SetActive(false);
            m_btnShowBtnList.SetActive(true);
        }
    
        // 显示按钮列表
        private Vector2 btnPressPos;
        /// <summary>
        /// Records the touch position on both press and release; the drag handler measures from it.
        /// </summary>
        private void OnShowBtnListPress(GameObject go, bool press)
        {
            btnPressPos = UICamera.currentTouch.pos;
        }
        /// <summary>
        /// Shows the button list after a drag of at least 50 px whose angle from up is between 45°
        /// and 135°, with the x part pointing right. Example: a drag of (60,10) is about 61 px and
        /// 80.5°, so the list shows; a drag of (-60,10) shows nothing.
        /// </summary>
        private void OnShowBtnListDrag(GameObject go, Vector2 vector)
        {
            if (Vector2.Distance(btnPressPos, UICamera.currentTouch.pos) < 50)
            {
                return;
            }
            Vector2 direction = UICamera.currentTouch.pos - btnPressPos;
            // 计算夹角
            float angle = Vector2.Angle(Vector2.up, direction);
            // 拨动角度超过45度
            if (angle >= 45 && angle <= 135)
            {
                // 拨到右方
                if (Vector2.Dot(Vector2.right, direction.normalized) >= 0)
                {
                    m_btnList.SetActive(true);
                    m_btnShowBtnList.SetActive(false);
                }
            }
        }
    
        #region 音量
        /// <summary>
        /// Saves the toggle state to client settings; when the toggle is off, the effect channel
        /// volume is set to 0.
        /// </summary>
        public void OnClickMusicToggle()
        {
            AudioManager.SetAudioVolume(eAudioChannel.Sound_Effect, m_ToggleAudioEffect.value ? AudioManager.GetAudioVolume(eAudioChannel.Sound_Effect) : 0);
            CSingleton<ClientSetting>.Singleton.IsOpenAudioEffect = m_ToggleAudioEffect.value;
        }
        #endregion

        /// <summary>
        /// Shows today's coins against the cap. Example: 30 earned with a cap of 200 shows
        /// "30/200".
        /// </summary>
        private void OnRefreshSakuraCoin()
        {
            currentCoinValue = CSingleton<ClientWorld>.Singleton.todaySakuraValue;
            lblLimitUp.text = string.Format("{0}/{1}", currentCoinValue, maxCoinValue);
        }
    }
}
