/*
 * Runs the local side of a dance-ball round. Create passes music ID, difficulty and room through
 * the window's extra data, and OnShowWnd reads them back, loads two UI effects and resets names,
 * scores, combo and rank sprite. When "Str_StartPlayDanceMusic" arrives, the Init coroutine builds
 * a note controller and a note manager, waits for both load callbacks, then starts the game and a
 * once-per-second song countdown. Update drives the controller each frame and sends the
 * end-of-dance messages once. It also starts one touch coroutine per new finger, which raycasts
 * for long-single notes. Scores come from server round marks and, against an NPC, from local judge
 * messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Common;
using Common.Messenger;
using Dance.MusicTool;
using Dance;

namespace Modules.UI
{
    public class UI_DanceBall_DanceWnd : UIWndBase
    {
        #region 定义
        /// <summary>
        /// Carries Create's arguments through ShowUISync's extra data; OnShowWnd casts ExData back
        /// to this struct.
        /// </summary>
        public struct DanceBallParam
        {
            public uint musicID;
            public int  diff;
            public Room.DanceBallRoom danceBallRoom;
        }

        /// <summary>
        /// Default values, replaced from DanceBallParam in OnShowWnd whenever ExData is present.
        /// </summary>
        uint musicID = 10001;
        int musicDiff = 1;

        EffectAssetItem     songNameEffectItem;
        GameObject          songNameEffectObj;

        /// <summary>
        /// Five rank thresholds in percent, filled by SetScoreLevelData; index 0..4 maps to ranks
        /// d, c, b, a, s in GetScoreLevelStr, which expects them in ascending order.
        /// </summary>
        int[]   ScoreLevels = new int[5];

        /// <summary>
        /// Finger IDs that already have a running OnTouchScreen coroutine; Update skips Began
        /// touches whose ID is listed, so each finger gets at most one coroutine.
        /// </summary>
        List<int> touchIds = new List<int>();

        Room.DanceBallRoom danceBallRoom;
        DanceBallNoteController danceBallCtrl = null;
        DanceBallNoteManager    danceBallManager = null;

        AudioSource bgmAudio = null;
        #endregion

        #region 数据
        Room.DanceBallRoom room;
        Dictionary<uint, DancePartyDancePlayer> dancePlayers;

        // 摄像机-U3D转换为UI坐标使用
        Camera camera;

        EffectAssetItem critEffectAsset;
        GameObject m_Obj_CritEffect;

        /// <summary>
        /// Latest marks for the local player and the other player; allScore is copied from the
        /// controller's TotalNoteScore once BeginGame has run.
        /// </summary>
        int selfScore;
        int otherScore;
        int allScore;
        /// <summary>
        /// Set in OnShowWnd; when true, otherScore is fed by local judge messages and is stored and
        /// sent to the server when the round ends.
        /// </summary>
        bool isNpcDance;

        /// <summary>
        /// Set by the controller's and manager's load callbacks; Init polls both each frame before
        /// starting the game.
        /// </summary>
        bool isLoadController = false;
        bool isLoadManager = false;

        // 是否已经发送了舞蹈结束的消息
        bool isSendDanceEnd = false;

        // npc 评价统计
        Dictionary<eNoteJudgeLevel, int> npcJudgeRank = new Dictionary<eNoteJudgeLevel, int>();
        int npcCombo = 0;
        int npcMaxCombo = 0;

        public int OtherScore { get { return otherScore; } }

        #endregion

        #region 布局
        [SerializeField]
        private GameObject noteRoot;
        [SerializeField]
        private GameObject effectRoot;
        [SerializeField]
        private GameObject m_Obj_ClickPanel;

        [SerializeField]
        private UI_Judge_Rank ui_judgeRankPrefab;

        [Header("SongInfo")]
        [SerializeField]
        private GameObject songNameEffectRoot;
        [SerializeField]
        private UILabel m_SongNameLbl;
        [SerializeField]
        private UILabel m_SongCDLbl;

        [Header("Player")]
        [SerializeField]
        private UILabel m_Label_SelfPlayerName;
        [SerializeField]
        private UILabel m_Label_SelfPlayerScore;
        [SerializeField]
        private UILabel m_Label_OtherPlayerName;
        [SerializeField]
        private UILabel m_Label_OtherPlayerScore;

        [Header("ScoreLevel")]
        [SerializeField]
        private UILabel m_Label_Score_Self;
        [SerializeField]
        private UISprite m_Spr_RankLevel;

        UILabel m_RateLbl;

        [Header("Combo")]
        [SerializeField]
        private UILabel m_Label_ComboNum;
        private UILabel m_ComboValueLbl;
        [SerializeField]
        private GameObject m_Obj_ComboRoot;

        [Header("NotePrefab")]
        [SerializeField]
        private GameObject m_Prefab_SingleNote;
        [SerializeField]
        private GameObject m_Prefab_LongNote;
        [SerializeField]
        private GameObject m_Prefab_SliderNote;
        [SerializeField]
        private GameObject m_Prefab_LongSingleNote;

        [SerializeField]
        private GameObject m_Obj_CDAnimRoot;

        [SerializeField]
        private GameObject m_Obj_CritTimeRoot;

        /// <summary>
        /// Starts at -1 so the first OnRefreshScore, even with a total of 0, passes the
        /// greater-than check; after that the shown total only rises.
        /// </summary>
        int curScore = -1;
        float currentComboRate = 1f;
        bool comboVisable = true;

        /// <summary>
        /// Peak scale of the combo label pulse; onComboChange snaps the label back to Vector3.one
        /// when the tween finishes.
        /// </summary>
        Vector3 comboTweenV3 = new Vector3(1.4f, 1.4f, 1.0f);
        #endregion
        #region 引导

        #endregion
        //-----------------------------------------------------------------------------------------
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_danceball_dancewnd;
        }
        //-----------------------------------------------------------------------------------------
        public static void Create(uint musicID, int diff, Room.DanceBallRoom danceBallRoom)
        {
            DanceBallParam param = new DanceBallParam();
            param.musicID = musicID;
            param.diff = diff;
            param.danceBallRoom = danceBallRoom;

            // The param struct travels as extra window data and is unboxed in OnShowWnd.
            UIManager.ShowUISync(UIFlag.ui_dance_ball, UIFlag.ui_danceball_dancewnd, UIFlag.none, false, param);
        }

        //-----------------------------------------------------------------------------------------
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Used to turn touch screen positions into rays; looked up by hierarchy path, so
            // renaming "UI Root" or its "Camera" child breaks touch handling.
            camera = GameObject.Find("UI Root").transform.Find("Camera").GetComponent<Camera>();
        }

        //-----------------------------------------------------------------------------------------
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (wndData.ExData != null)
            {
                DanceBallParam param = (DanceBallParam)wndData.ExData;
                musicID = param.musicID;
                musicDiff = param.diff;
                danceBallRoom = param.danceBallRoom;

                // A key of 0 in the self team's player map switches the window to NPC mode.
                isNpcDance  = danceBallRoom.SelfDanceTeam.m_mapPlayer.ContainsKey(0) ? true : false;
            }

            // Both effects load asynchronously; songNameEffectObj and m_Obj_CritEffect are only
            // assigned inside the load callbacks.
            songNameEffectItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Yinjie");
            songNameEffectItem.Load(
                () =>
                {
                    songNameEffectObj = Instantiate(songNameEffectItem.Prefab) as GameObject;
                    songNameEffectObj.transform.parent = songNameEffectRoot.transform;
                    songNameEffectObj.transform.localPosition = Vector3.zero;
                    songNameEffectObj.transform.localScale = new Vector3(120, 120, 1);
                    songNameEffectObj.SetActive(true);
                });


            critEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_wuhui_001");
            critEffectAsset.Load(
                () =>
                {
                    m_Obj_CritEffect = Instantiate(critEffectAsset.Prefab, effectRoot.transform) as GameObject;
                    // Created hidden; SetCritEffectShow toggles it from the
                    // "Str_SetDanceCritEffectShow" message.
                    m_Obj_CritEffect.SetActive(false);
                });

            // Thresholds must be filled before InitShow asks GetScoreLevelStr for the starting
            // rank.
            SetScoreLevelData();
            InitShow();
        }
        //-----------------------------------------------------------------------------------------
        void InitShow()
        {
            OnChangeComboLvl(0);

            // Forcing the flag to true makes onComboStop deactivate the combo root whatever its
            // previous state.
            comboVisable = true;
            onComboStop();

            m_Label_Score_Self.text = "0";
            m_Spr_RankLevel.spriteName = GetScoreLevelStr(0);

            // The local player's entry fills the self name. Any other entry is looked up as a room
            // player, or as a world NPC config by m_nRoleID when not in the room. With several
            // other entries, the last one processed sets the label.
            if (danceBallRoom.SelfDanceTeam != null)
            {
                //判空

                foreach (var pair in danceBallRoom.SelfDanceTeam.m_mapPlayer)
                {
                    if (pair.Key == danceBallRoom.LocalPlayer.roleId)
                    {
                        m_Label_SelfPlayerName.text = danceBallRoom.LocalPlayer.roomPlayer.roleName;
                    }
					else
					{
						var otherPlayer = danceBallRoom.GetRoomPlayer(pair.Key);
						if (otherPlayer == null)
						{
							// 机器人
							var dataConfig = Config_t_world_npc.Singleton.GetWorldNpc(pair.Value.m_nRoleID);
							if (dataConfig != null)
							{
								m_Label_OtherPlayerName.text = dataConfig.f_NpcName;

							}
						}
						else
						{
							var name = otherPlayer.roomPlayer.roleName;
							m_Label_OtherPlayerName.text = name;
						}
					}
                }
            }

            m_Label_SelfPlayerScore.text    = "0";
            m_Label_OtherPlayerScore.text   = "0";

            m_Obj_CDAnimRoot.SetActive(false);
            m_Obj_CritTimeRoot.SetActive(false);
        }
        //-----------------------------------------------------------------------------------------
        IEnumerator Init()
        {
            // The countdown animation stays visible while the controller and manager load;
            // InitShow had hidden it.
            m_Obj_CDAnimRoot.SetActive(true);

            isLoadController    = false;
            isLoadManager       = false;

            // The controller is anchored to the local player's transform and to the stage root's
            // grandparent.
            danceBallCtrl = new DanceBallNoteController(
                musicID,
                musicDiff,
                danceBallRoom.LocalPlayer.player.transform,
                danceBallRoom.StageRoot.parent.parent);

            danceBallCtrl.Load(()=>{ isLoadController = true;});

            danceBallManager = new DanceBallNoteManager(
                ()=>{isLoadManager = true;},
                noteRoot,
                effectRoot,
                ui_judgeRankPrefab,
                m_Prefab_SingleNote,
                m_Prefab_LongNote,
                m_Prefab_SliderNote,
                m_Prefab_LongSingleNote
                );

            // Yields one frame at a time until both load callbacks have fired, in either order.
            while (!isLoadController || !isLoadManager)
                yield return null;

            bgmAudio = AudioManager.GetAudioSource(eAudioChannel.BGM);

            Item_t_music data = Config_t_music.Singleton.GetConfigById(musicID);
            if (null != data)
            {
                m_SongNameLbl.text = data.f_Name_old;
                m_SongNameLbl.gameObject.GetComponent<TweenPosition>().PlayForward();
            }

            // Calls the countdown by method name, first immediately, then every second; Update
            // cancels it when the round ends.
            InvokeRepeating("InvokeRefreshBGMTime", 0, 1.0f);

            // allScore is read only after BeginGame, and OnRefreshScore uses it as the denominator
            // for the rank percentage.
            danceBallCtrl.BeginGame(noteRoot, danceBallManager);
            allScore = danceBallCtrl.TotalNoteScore;
        }
        //-----------------------------------------------------------------------------------------
        void InvokeRefreshBGMTime()
        {
            if (bgmAudio.isPlaying)
            {
                // Remaining time is clip length minus playback position, clamped at 0; e.g. a
                // 185.7 s clip at 60.2 s leaves 125.5 s.
                float timeC = bgmAudio.clip.length - AudioManager.GetAudioTime(eAudioChannel.BGM);
                if (timeC < 0)
                    timeC = 0;
                // Integer minutes and seconds: 125.5 becomes 125, giving 125 / 60 = 2 and 125 % 60
                // = 5, shown as "02:05".
                m_SongCDLbl.text = string.Format("{0:D2}:{1:D2}", (int)timeC / 60, (int)timeC % 60);
            }           
            else
            {
                m_SongCDLbl.text = string.Format("00:00");
            }
        }

        //-----------------------------------------------------------------------------------------        
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Every listener added here must be removed with the same name and delegate in
            // RemoveMessage.
            Messenger<uint, float>.AddListener("BubbleModeComboAdd", onComboChange);
            Messenger.AddListener("BubbleModeComboStop", onComboStop);
            Messenger<int>.AddListener("BubbleModelChangeComboLvl", OnChangeComboLvl);
            Messenger.AddListener("Str_StartPlayDanceMusic", OnStartDance);
            Messenger<GameMsg_S2C_SyncRoundMark>.AddListener("SyncRoomPlayerRoundMark", OnSyncRoomPlayerRoundMark);
            Messenger<eNoteJudgeLevel, int>.AddListener("Str_DanceBallDanceNoteCal", OnNpcScoreChange);
            Messenger<bool>.AddListener("Str_SetDanceCritEffectShow", SetCritEffectShow);
        }
        //-----------------------------------------------------------------------------------------
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint, float>.RemoveListener("BubbleModeComboAdd", onComboChange);
            Messenger.RemoveListener("BubbleModeComboStop", onComboStop);
            Messenger<int>.RemoveListener("BubbleModelChangeComboLvl", OnChangeComboLvl);
            Messenger.RemoveListener("Str_StartPlayDanceMusic", OnStartDance);
            Messenger<GameMsg_S2C_SyncRoundMark>.RemoveListener("SyncRoomPlayerRoundMark", OnSyncRoomPlayerRoundMark);
            Messenger<eNoteJudgeLevel, int>.RemoveListener("Str_DanceBallDanceNoteCal", OnNpcScoreChange);
            Messenger<bool>.RemoveListener("Str_SetDanceCritEffectShow", SetCritEffectShow);
        }
        //-----------------------------------------------------------------------------------------
        void OnStartDance()
        {
            GameDefine.Mono.StartCoroutine(Init());
        }
        //-----------------------------------------------------------------------------------------
        void Update()
        {
            // danceBallCtrl is assigned at the start of Init, so the controller is updated even
            // while assets are still loading.
            if (danceBallCtrl == null)
                return;

            danceBallCtrl.Update();

            // isSendDanceEnd makes this end block run only once per round, even though IsEnd stays
            // true afterwards.
            if (!isSendDanceEnd && danceBallCtrl.IsEnd)
            {
                if (isNpcDance == true)
                {
                    // npc的分数需要保存
                    CSingleton<ClientDanceBall>.Singleton.NpcDanceScore     = otherScore;
                    CSingleton<ClientDanceBall>.Singleton.NpcDanceCombo     = npcMaxCombo;
                    // A copy is stored, so clearing npcJudgeRank in OnHideWnd leaves the saved
                    // counts intact.
                    CSingleton<ClientDanceBall>.Singleton.NpcJudgeRank      = new Dictionary<eNoteJudgeLevel, int>(npcJudgeRank);
                    // 将NPC的分数发送到服务器
                    CSingleton<ClientDanceBall>.Singleton.SendMsgDancePartyNpcScore(
                        new GameMsg_C2S_DanceParty_NpcScore {
                            m_nScore            = (uint)otherScore,
                        }
                    );
                }

                // 告诉服务器玩家结束放歌
                CSingleton<ClientRoom>.Singleton.SendMsgWaitToEnd();
                // Listeners receive this player's dance position within the room.
                Messenger<byte>.Broadcast("Str_EndDanceBall", danceBallRoom.SelfDancePos);

                danceBallCtrl.Destroy();
                isSendDanceEnd = true;
                this.CancelInvoke("InvokeRefreshBGMTime");
            }

					
            // Only Began touches start tracking; a finger already in touchIds is skipped.
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);

                if (touch.phase == TouchPhase.Began)
                {
                    if (touchIds.Contains(touch.fingerId))
                    {
                        continue;
                    }

                    StartCoroutine(OnTouchScreen(touch));
                }
            }
        }
        //-----------------------------------------------------------------------------------------
        void OnDragLongSingleNote(GameObject go, Vector2 delta)
        {
            if (danceBallCtrl == null || isSendDanceEnd)
                return;

            Ray ray = camera.ScreenPointToRay(delta);
            RaycastHit hit;            
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.name.Equals("note_center_longsingle"))
                {
                    hit.transform.parent.GetComponent<UI_DanceBallLongSingleNote>().OnDragSingleNote();
                }
            }
        }
        //-----------------------------------------------------------------------------------------
        IEnumerator OnTouchScreen(Touch touch)
        {
            if (danceBallCtrl == null || isSendDanceEnd)
                yield break;

            // Registering the finger before the first yield stops Update from starting a second
            // coroutine for it in the same press.
            touchIds.Add(touch.fingerId);

            // Touch is a struct snapshot, so after each yield it is replaced with the current
            // touch carrying the same fingerId. If no such touch exists, the old snapshot is kept.
            while (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                Ray ray = camera.ScreenPointToRay(touch.position);
                RaycastHit hit;                
                if (Physics.Raycast(ray, out hit))
                {                    
                    // While the finger stays down, every frame that hits an object named
                    // "note_center_longsingle" notifies the UI_DanceBallLongSingleNote on its
                    // parent.
                    if (hit.transform.name.Equals("note_center_longsingle"))
                    {
                        hit.transform.parent.GetComponent<UI_DanceBallLongSingleNote>().OnDragSingleNote();
                    }
                }
				
                int currentTouchId = touch.fingerId;
                
                yield return null;
            
                //把一个touchid相同的touch赋值过去,说不定touch已经不存在了
                for (int i = 0; i < Input.touchCount; ++i)
                {
                    var t = Input.GetTouch(i);
                    if (t.fingerId == currentTouchId)
                    {
                        touch = t;
                        break;
                    }
                }
                
               
            }

            // Removing the ID lets a later press by the same finger start a new coroutine.
            touchIds.Remove(touch.fingerId);
        }

        //-----------------------------------------------------------------------------------------
        void SetCritEffectShow(bool isShow)
        {
            // The crit effect object exists only after its asset load callback has run in
            // OnShowWnd.
            m_Obj_CritEffect.SetActive(isShow);


            m_Obj_CritTimeRoot.SetActive(isShow);
        }

        //-----------------------------------------------------------------------------------------
        void OnSyncRoomPlayerRoundMark(GameMsg_S2C_SyncRoundMark msg)
        {
            // A mark for the local role updates the self score; a mark for any other role updates
            // the other score. Marks replace the stored values rather than adding to them.
            if(msg.m_nRoleID == danceBallRoom.LocalPlayer.roleId)
            {
                selfScore = msg.m_nMark;
                m_Label_SelfPlayerScore.text = selfScore.ToString();
            }
            else
            {
                otherScore = msg.m_nMark;
                m_Label_OtherPlayerScore.text = otherScore.ToString();
            }

            // The rank shows the combined score of both players against allScore.
            OnRefreshScore(selfScore + otherScore, allScore);
        }

        //-----------------------------------------------------------------------------------------
        void OnNpcScoreChange(eNoteJudgeLevel rank, int score)
        {
            // NPC mode only: a Miss resets the combo, any other level adds one, and the best run
            // is kept. Counts are kept per judge level, and score replaces the shown other score
            // as an absolute value.
            if (isNpcDance)
            {
                if (rank == eNoteJudgeLevel.Miss)
                    npcCombo = 0;
                else
                    npcCombo = npcCombo + 1;

                if (npcCombo > npcMaxCombo)
                    npcMaxCombo = npcCombo;

                // The first occurrence of a judge level inserts a count of 1.
                if (!npcJudgeRank.ContainsKey(rank))
                    npcJudgeRank[rank] = 1;
                else
                    npcJudgeRank[rank] = npcJudgeRank[rank] + 1;

                otherScore = score;
                m_Label_OtherPlayerScore.text = otherScore.ToString();
            }
        }

        #region 评分相关
        //-----------------------------------------------------------------------------------------
        void OnRefreshScore(int score, int totalNoteScore)
        {
            // Lower totals are ignored, so the displayed score and rank never go down.
            if (score > curScore)
            {
                curScore = score;

                m_Label_Score_Self.text = curScore.ToString();

                // Percentage is the combined score over twice the note total; e.g. score 1500 with
                // total 1000 gives 1500 * 100 / 2000 = 75.
                m_Spr_RankLevel.spriteName = GetScoreLevelStr(score * 100.0f / (totalNoteScore * 2));
            }
        }

        //-----------------------------------------------------------------------------------------
        string GetScoreLevelStr(float p)
        {
            // Picks the highest index whose threshold is at most p, stopping at the first
            // threshold above p. With example thresholds 0, 60, 70, 80, 90 and p = 75, level is 2
            // and the rank is "b"; a p below every threshold stays at level 0, "d".
            int level = 0;
            for (int i = 0; i < ScoreLevels.Length; i++)
            {
                if (p >= ScoreLevels[i])
                    level = i;
                else
                    break;
            }

            string r = "";
            switch (level)
            {
                case 0:
                    r = "d";
                    break;
                case 1:
                    r = "c";
                    break;
                case 2:
                    r = "b";
                    break;
                case 3:
                    r = "a";
                    break;
                case 4:
                    r = "s";
                    break;
            }
            return r;
        }

        void SetScoreLevelData()
        {
            // Uses the first config row. For each field, the first non-empty '|' separated entry
            // is parsed; int.Parse throws if that entry is not a number.
            Item_t_settlement_coefficient config = Config_t_settlement_coefficient.Singleton.Array[0];
            ScoreLevels[0] = int.Parse(config.f_BADEvaluateSection.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
            ScoreLevels[1] = int.Parse(config.f_BACEvaluateSection.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
            ScoreLevels[2] = int.Parse(config.f_BABEvaluateSection.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
            ScoreLevels[3] = int.Parse(config.f_BAAEvaluateSection.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
            ScoreLevels[4] = int.Parse(config.f_BASEvaluateSection.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
        }
        #endregion

        #region 连击相关
        //-----------------------------------------------------------------------------------------
        uint currentCombo = 0;

        void onComboChange(uint combo, float comboRate)
        {
            // Messages that repeat the current combo and rate are ignored, so the pulse does not
            // replay.
            if (currentCombo == combo && currentComboRate == comboRate)
            {
                return;
            }

            currentCombo = combo;
            currentComboRate = comboRate;
            // Re-shows the combo root hidden by onComboStop.
            if (!comboVisable)
            {
                m_Obj_ComboRoot.SetActive(true);
                comboVisable = true;
            }

            m_Label_ComboNum.text = string.Format("{0} x{1}",Localization.Get("连击"), combo);

            // Pulses the label to 1.4x over 0.15 s; the finish callback resets the scale so
            // repeated pulses start from normal size.
            TweenScale.Begin(m_Label_ComboNum.gameObject, 0.15f, comboTweenV3).AddOnFinished(
                () =>
                {
                    m_Label_ComboNum.transform.localScale = Vector3.one;
                }
            );
        }

        //-----------------------------------------------------------------------------------------
        void OnChangeComboLvl(int comboLvl)
        {

        }

        //-----------------------------------------------------------------------------------------
        void onComboStop()
        {
            // The flag avoids deactivating the root again when it is already hidden.
            if (comboVisable)
            {
                m_Obj_ComboRoot.SetActive(false);
                comboVisable = false;
            }
        }
        //-----------------------------------------------------------------------------------------
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Both objects are destroyed but the fields keep their references.
            if (danceBallCtrl != null)
                danceBallCtrl.Destroy();
            if (danceBallManager != null)
                danceBallManager.Destroy();

            // Cleared so a reopened window does not skip fingers left in the list from a previous
            // round.
            touchIds.Clear();

            if (songNameEffectItem != null)
            {
                songNameEffectItem.Destroy();
                songNameEffectItem = null;
            }

            // 清理
            npcJudgeRank.Clear();

            if (critEffectAsset != null)
            {
                critEffectAsset.Destroy();
                critEffectAsset = null;
            }
        }

        #endregion
    }
}
