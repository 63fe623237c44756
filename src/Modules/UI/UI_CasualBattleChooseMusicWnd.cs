/*
 * Runs the casual-battle match screen, from a random mode reveal through song banning to entering
 * the dance. OnReadShow fills the player heads and sets curState to modeBegin. Update then steps
 * the reveal through modeBegin, modechoosing and modeEnd on a shared timer and finally calls
 * InitBanMusic. Banning runs as a coroutine, ChooseMusic or ChooseGuideMusic while the novice
 * guide runs, while server messages arrive through Messenger; OnTeamUpdate marks banned songs and
 * starts RedayEnter once a single song remains in the ToStart state. RedayEnter builds the room
 * and DanceParameter, the leader asks to enter, and OnEnterRoom and RoomStartDanceHandle connect,
 * log in and start the dance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Common;
using Common.Messenger;
using ClientData;
using Dance;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    /// <summary>
    /// Window registered under ui_match_moderadomchoose, set in SetWndFlag and reused by
    /// ResetUIData to hide itself.
    /// </summary>
    public class UI_CasualBattleChooseMusicWnd : UIWndBase
    {
        [SerializeField]
        UITextureEx m_Texture_BG;
        [SerializeField]
        GameObject m_Mode_RandomChooseMode;
        [SerializeField]
        GameObject m_Mode_ChooseMusic;
        [SerializeField]
        UI_PlayerHead[] m_HeadInfo;
        [SerializeField]
        UISprite[] m_TeamColor;

        //开始随机选择bg效果
        [SerializeField]
        GameObject[] m_Mode_RandomMoveArray;
        /// <summary>
        /// Four scale tweens; Update plays one when the reveal stops, index 0 for endPos 250, 1 for
        /// 0, 2 for -250 and 3 for any other value.
        /// </summary>
        [SerializeField]
        TweenScale[] m_Mode_RandomScale;
        [SerializeField]
        UISprite m_ModeTitle_Tex;

        [SerializeField]
        UILabel m_Label_ChooseTime;
        [SerializeField]
        GameObject m_MusicPrefab;

        [SerializeField]
        UIGrid m_Root_Music;
        [SerializeField]
        GameObject m_Obj_BanTipeTex;
        [SerializeField]
        GameObject m_Btn_BanClick;
        [SerializeField]
        UILabel m_Label_RedayTime;
        [SerializeField]
        GameObject m_Obj_ChooseTipeLabel;
        [SerializeField]
        GameObject m_Obj_Label_Reday;


        /// <summary>
        /// Taken from the team info in InitPlayerHead; AddRoomInfo may reorder it and turns each
        /// entry into a RoomPlayerData.
        /// </summary>
        List<CasualBattlePlayerInfo> playerList = new List<CasualBattlePlayerInfo>();

        /// <summary>
        /// Phase shared by Update, InitChooseMode and RedayEnter; Update only acts in modeBegin,
        /// modechoosing and modeEnd.
        /// </summary>
        PVPChooseModeState curState;
        /// <summary>
        /// Scenes whose f_SceneType is 2, gathered in OnShowWnd and searched by
        /// RoomStartDanceHandle for the room's chosen scene.
        /// </summary>
        List<Item_t_scene> m_danceScenes;
        /// <summary>
        /// Read from NoviceGuide.IsRunning on show; it selects the scripted ban flow and the
        /// shorter waits in RedayEnter.
        /// </summary>
        bool isGuide = false;
        /// <summary>
        /// Seconds spent in the current reveal phase, set back to 0 at each phase change.
        /// </summary>
        float timer;

        /// <summary>
        /// Local x of the two background strips, which start 1000 apart; Update scrolls both left
        /// and adds 2000 to either once it passes -1000, so the pair tiles without a gap.
        /// </summary>
        float x1 = 0;
        float x2 = 1000;
        /// <summary>
        /// Multiplier on the scroll rate of 2000 units per second.
        /// </summary>
        float speed = 1f;

        /// <summary>
        /// Mode from the team info, used both to compute endPos and, cast to eDanceGameMode, to
        /// name the title sprite.
        /// </summary>
        int ModeIndex = 0;
        /// <summary>
        /// Stop position of the reveal, (2 - ModeIndex) * 250: mode 1 gives 250, mode 2 gives 0,
        /// mode 3 gives -250 and mode 4 gives -500.
        /// </summary>
        float endPos;

        /// <summary>
        /// Set once a non-robot ban is acknowledged, which switches the countdown label to the
        /// waiting text.
        /// </summary>
        bool haveBanMusic = false;
       
        /// <summary>
        /// Song list from the team info; entries flagged selected are treated as banned by
        /// OnTeamUpdate.
        /// </summary>
        List<PVPMusic> musicMenuList = new List<PVPMusic>();

        /// <summary>
        /// Every song item instantiated by InitMusicList, banned or not.
        /// </summary>
        List<UI_Match_MusicItem> musicItemList = new List<UI_Match_MusicItem>();
        /// <summary>
        /// Items whose songs are still unbanned, rebuilt by OnTeamUpdate; ChooseMusic ends early
        /// when it holds one or none, and RedayEnter cycles the highlight through it.
        /// </summary>
        List<UI_Match_MusicItem> curMusicItemList = new List<UI_Match_MusicItem>();

        /// <summary>
        /// Final song, set by OnTeamUpdate when one is left; AddRoomInfo and RedayEnter read its id
        /// and difficulty.
        /// </summary>
        PVPMusic curMusic;
        /// <summary>
        /// Set once the final song is known; from then on OnTeamUpdate ignores further team
        /// updates.
        /// </summary>
        bool isReadyEnter = false;
        /// <summary>
        /// Item last clicked, the one the ban button sends.
        /// </summary>
        UI_Match_MusicItem curChooseMusic;
        /// <summary>
        /// Dance parameters built by AddRoomInfo and completed with the stage in
        /// RoomStartDanceHandle.
        /// </summary>
        DanceParameter dp;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_match_moderadomchoose;
        }

        /// <summary>
        /// Shows this window together with the casual battle window through ShowUISync, then hides
        /// the role window if it is up.
        /// </summary>
        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_casual_battle, UIFlag.ui_match_moderadomchoose);
            if (UIManager.IsUIShowing(UIFlag.ui_casual_battle_role))
            {
                UIManager.HideUIWnd(UIFlag.ui_casual_battle_role);
            }
            
        }

        /// <summary>
        /// Wires the ban button to OnBanBtnClick and adds left and right safe-area handling to the
        /// two side anchors.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_BanClick).onClick = OnBanBtnClick;
            SafeArea.AddComponent(transform.Find("Panel_10/Anchor_L"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(transform.Find("Panel_10/Anchor_R"), ESafeArea.Right, null, false, ESafeAreaOffset.All);
        }

        

        /// <summary>
        /// Captures the guide state, collects the dance scenes and sets the background before
        /// opening the chat view.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            isGuide = NoviceGuide.IsRunning;
            m_danceScenes = new List<Item_t_scene>();
            // Only scenes of type 2 are kept; RoomStartDanceHandle looks up the room's chosen
            // scene id among these.
            foreach (var item in Config_t_scene.Singleton.configDic)
            {
                if (item.Value.f_SceneType == 2)
                {
                    m_danceScenes.Add(item.Value);
                }
            }

            m_Texture_BG.SetMainTexture("CasualBattle/", "bg_select_music");

            UI_Chat_Ctrl.CreateView();
        }

        /// <summary>
        /// Fills the heads first, then starts the mode reveal that Update animates.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            
            InitPlayerHead();
            InitChooseMode();
        }
        
        /// <summary>
        /// Every listener added here has a matching RemoveListener in RemoveMessage; the two lists
        /// must keep the same message names and handlers.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener(ClientData.ClientCasualBattle.str_UpdatePVPTeamInfo, OnTeamUpdate);
            Messenger<JallaRa.GameMsg_S2C_PVP_SelectMusicRes>.AddListener(ClientData.ClientCasualBattle.str_CallSelectMusicRes, OnSelectMusicRes);
            Messenger<JallaRa.GameMsg_S2C_PVP_EnterRoomRes>.AddListener(ClientData.ClientCasualBattle.str_CallEnterRoomRes, this.OnEnterRoom);
            Messenger<JallaRa.ERequestToStartRes>.AddListener(ClientRoom.str_CallbackRequestToStartRes, RoomStartDanceHandle);   
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener(ClientData.ClientCasualBattle.str_UpdatePVPTeamInfo, OnTeamUpdate);
            Messenger<JallaRa.GameMsg_S2C_PVP_SelectMusicRes>.RemoveListener(ClientData.ClientCasualBattle.str_CallSelectMusicRes, OnSelectMusicRes);
            Messenger<JallaRa.GameMsg_S2C_PVP_EnterRoomRes>.RemoveListener(ClientData.ClientCasualBattle.str_CallEnterRoomRes, this.OnEnterRoom);
            Messenger<JallaRa.ERequestToStartRes>.RemoveListener(ClientRoom.str_CallbackRequestToStartRes, RoomStartDanceHandle);
        }

        #region IniPlayerInfo

        /// <summary>
        /// Head slot i is filled from GetRoleInfo(i) for each player in the team list; a null entry
        /// leaves that slot and its team color untouched.
        /// </summary>
        void InitPlayerHead()
        {
            JallaRa.PVPTeamInfo teamInfo = JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo;
            playerList = teamInfo.listPlayer;

            int tmpCount = playerList.Count;

            for (int i = 0; i < tmpCount; i++)
            {
                CasualBattlePlayerInfo tmp = JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.GetRoleInfo(i);
                if(tmp != null)
                {
                    m_HeadInfo[i].Reset(tmp.RoleID, tmp.SereverID, tmp.VipLevel, tmp.RoleSex, tmp.basePlayerInfo.m_strName, tmp.basePlayerInfo.m_nLev, tmp.basePlayerInfo.m_nHeadFrame);
                    SetTeamColor(i, teamInfo.pvpTpye, tmp.m_TeamColor);
                }
            }
        }

        #endregion

        /// <summary>
        /// Single PVP always uses the neutral name sprite; other types pick the red sprite for the
        /// red team and the blue sprite for any other color.
        /// </summary>
        void SetTeamColor(int index, JallaRa.EPVPType pvpTpye, JallaRa.ERoomTeamColor color)
        {
            if (pvpTpye == JallaRa.EPVPType.EPVPType_Single)
            {
                m_TeamColor[index].spriteName = "bg_role_name";
                return;
            }
            m_TeamColor[index].spriteName = (color == JallaRa.ERoomTeamColor.ERoomTeamColor_Red) ? "bg_role_name_red" : "bg_role_name_bule";
        }
        
        /// <summary>
        /// Drives the three reveal phases; each phase ends by resetting timer and moving curState
        /// on, so the next frame continues in the following branch.
        /// </summary>
        private void Update()
        {
            if(curState == PVPChooseModeState.modeBegin)
            {
                timer += Time.deltaTime;
                if(timer<2.0f)
                {
                    speed = 1.0f;
                }
                if(timer > 2.0f && timer < 4.0f)
                {
                    // Between 2 and 4 seconds the speed drops by 0.05 each frame; once it falls
                    // below 0.5 the next frame sets it back to 0.5, so the strips settle near half
                    // speed.
                    speed = speed < 0.5f ? 0.5f : (speed -= 0.05f);
                }


                // At full speed each strip moves 2000 units per second, so a strip travels its
                // 2000-unit loop once per second.
                x1 -= 2000f * speed * Time.deltaTime;
                x2 -= 2000f * speed * Time.deltaTime;
                if(x1 < -1000)
                {
                    x1 += 2000;
                }
                if (x2 < -1000)
                {
                    x2 += 2000;
                }

                m_Mode_RandomMoveArray[0].transform.localPosition = new Vector3(x1, 0, 0);
                m_Mode_RandomMoveArray[1].transform.localPosition = new Vector3(x2, 0, 0);

                // After 4 seconds the strips snap back to 0 and 1000, the start points that the
                // modechoosing lerps assume.
                if (timer > 4)
                {
                    curState = PVPChooseModeState.modechoosing;
                    endPos = (2 - ModeIndex) * 250;
                    m_Mode_RandomMoveArray[0].transform.localPosition = Vector3.zero;
                    m_Mode_RandomMoveArray[1].transform.localPosition = new Vector3(1000, 0, 0);
                    timer = 0;
                }
                
            }
            else if(curState == PVPChooseModeState.modechoosing)
            {
                timer += Time.deltaTime;
                Vector3 targetPos1;
                Vector3 targetPos2;
                // Vector3.Lerp clamps its factor, so the strips reach their stop after about 1.67
                // s (1 / 0.6) and hold until 2 s. Below mode 4 the right strip lands on endPos,
                // e.g. mode 2 moves it from 1000 to 0 while the left goes from 0 to -1000;
                // otherwise the left strip lands on endPos and the right stays 1000 behind it.
                if (ModeIndex <4)
                {
                    targetPos2 = Vector3.Lerp(new Vector3(1000,0,0), new Vector3(endPos, 0, 0), timer * 0.6f);
                    targetPos1 = Vector3.Lerp(new Vector3(0,0,0), new Vector3(endPos-1000, 0, 0), timer * 0.6f);
                }
                else
                {
                    targetPos1 = Vector3.Lerp(new Vector3(0,0,0), new Vector3(endPos, 0, 0), timer * 0.6f);
                    targetPos2 = Vector3.Lerp(new Vector3(1000,0,0), new Vector3(endPos+1000, 0, 0), timer * 0.6f);
                }

                m_Mode_RandomMoveArray[0].transform.localPosition = targetPos1;
                m_Mode_RandomMoveArray[1].transform.localPosition = targetPos2;

                // The tween index follows endPos, so mode 1 plays tween 0, mode 2 tween 1, mode 3
                // tween 2 and any other mode tween 3.
                if (timer > 2)
                {
                    curState = PVPChooseModeState.modeEnd;
                    int scaleIndex = 0;
                    if(endPos == 250)
                    {
                        scaleIndex = 0;
                    }
                    else if(endPos == 0)
                    {
                        scaleIndex = 1;
                    }
                    else if(endPos == -250)
                    {
                        scaleIndex = 2;
                    }
                    else
                    {
                        scaleIndex = 3;
                    }
                    m_Mode_RandomScale[scaleIndex].PlayForward();
                    timer = 0;
                }
            }
            else if (curState == PVPChooseModeState.modeEnd)
            {
                // Holds the result for 2 seconds; because curState then leaves modeEnd,
                // InitBanMusic runs once per reveal.
                timer += Time.deltaTime;
                if(timer > 2)
                {
                    curState = PVPChooseModeState.musicselecting;
                    //设置歌曲菜单， 开始倒计时
                    InitBanMusic();
                }
            }

        }
        
        /// <summary>
        /// Resets timer and curState so Update restarts the reveal, and reads the mode that fixes
        /// where it stops.
        /// </summary>
        void InitChooseMode()
        {
            curState = PVPChooseModeState.modeBegin;
            m_Mode_ChooseMusic.SetActive(false);
            m_Mode_RandomChooseMode.SetActive(true);
            Common.AudioManager.PlayAudio("choose_mode", Common.eAudioChannel.Sound_UI, null);
            timer = 0;
            ModeIndex = JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo.mode;
        }

        /// <summary>
        /// Takes the current song list, then picks the guide flow or the normal ban flow.
        /// </summary>
        void InitBanMusic()
        {
            musicMenuList = JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo.pvpMusic;
            if (isGuide)
            {
                StartBanGuideMusic();
                return;
            }
            StartBanMusic();
        }

        /// <summary>
        /// Guide variant: the ban button and both countdown labels start hidden, since
        /// ChooseGuideMusic bans every song except the guide one by itself.
        /// </summary>
        void StartBanGuideMusic()
        {
            m_Mode_RandomChooseMode.SetActive(false);
            m_Mode_ChooseMusic.SetActive(true);
            m_Btn_BanClick.SetActive(false);
            m_Label_ChooseTime.gameObject.SetActive(false);
            m_Label_RedayTime.gameObject.SetActive(false);

            m_Obj_BanTipeTex.gameObject.SetActive(true);
            m_Obj_ChooseTipeLabel.gameObject.SetActive(false);
            m_Obj_Label_Reday.SetActive(false);

            SetMode();

            StartCoroutine(ChooseGuideMusic());
        }

        /// <summary>
        /// Switches from the reveal panel to the song panel with the ban tip, the choose countdown
        /// and the ban button shown.
        /// </summary>
        void StartBanMusic()
        {
            m_Mode_RandomChooseMode.SetActive(false);
            m_Mode_ChooseMusic.SetActive(true);
            SetMode();
            m_Label_ChooseTime.gameObject.SetActive(true);
            m_Label_RedayTime.gameObject.SetActive(false);

            m_Obj_BanTipeTex.gameObject.SetActive(true);
            m_Obj_ChooseTipeLabel.gameObject.SetActive(false);
            m_Obj_Label_Reday.SetActive(false);

            m_Btn_BanClick.SetActive(true);
            StartCoroutine(ChooseMusic());
        }
        
        /// <summary>
        /// Sprite name is "title_" plus the lowercased eDanceGameMode name of ModeIndex; a mode
        /// named Foo gives "title_foo".
        /// </summary>
        void SetMode()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("title_");
            strBuilder.Append(((Dance.eDanceGameMode)ModeIndex).ToString().ToLowerInvariant());
            m_ModeTitle_Tex.spriteName = strBuilder.ToString();
        }

        /// <summary>
        /// Builds the song items, then counts down from the configured choose time, showing the
        /// remaining seconds each second.
        /// </summary>
        IEnumerator ChooseMusic()
        {
            InitMusicList();
            float time = Config_t_match_constant.Singleton.GetConfig(1).f_Countdown_Choose;
            WaitForSeconds waitS = new WaitForSeconds(1.0f);
            float robotTime = 0;
            // The loop runs countdown + 1 times, so a countdown of 10 shows 10 down to 0 over
            // about 11 seconds.
            while (time >= 0)
            {
                // robotTime grows by one per pass, so robot bans are rolled once, on the third
                // pass after about two seconds.
                if(robotTime == 2)
                {
                    RobotBanMusic();
                }
                m_Label_ChooseTime.text = haveBanMusic ? string.Format("{0}{1}", Localization.Get("等待其他玩家选择:"), time.ToString()) : string.Format("{0}{1}", Localization.Get("倒计时:"), time.ToString());
                yield return waitS;
                // With one or no unbanned item left, time is set to 0 and the decrement below
                // takes it to -1, ending the loop after this pass.
                if(curMusicItemList.Count <= 1)
                {
                    time = 0;
                }
                robotTime++;
                time--;
            }

            // At the end only the leader sends a select with id 0.
            if(JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo.selfIsLeader)
                JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.SendMsgPVPSelectMusic(0, false);

            m_Btn_BanClick.SetActive(false);
        }

        /// <summary>
        /// Scripted ban for the guide: it highlights the configured guide song, bans every other
        /// song, then runs a dance countdown.
        /// </summary>
        IEnumerator ChooseGuideMusic()
        {
            uint musicId = Config_t_match_constant.Singleton.GetConfig(1).GuideMusicId;
            InitMusicList();
            yield return new WaitForSeconds(0.2f);
            // Highlights only the item whose id matches the guide song.
            for (int i = 0; i < musicItemList.Count; i++)
            {
                musicItemList[i].SetChooseState(musicItemList[i].musicID == musicId);
            }
            yield return new WaitForSeconds(0.3f);
            // Hides every other item and sends a ban request for each of them, leaving only the
            // guide song.
            for (int i = 0; i < musicItemList.Count; i++)
            {
                musicItemList[i].SetSelfShow(musicItemList[i].musicID == musicId);
                if (musicItemList[i].musicID!= musicId)
                {
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.SendMsgPVPSelectMusic(musicItemList[i].musicID, false);
                }
            }
            yield return new WaitForSeconds(0.3f);
            m_Root_Music.Reposition();
            m_Label_RedayTime.gameObject.SetActive(true);

             
            // Sends the closing select with id 0, then counts down from the first config row's
            // dance time, once a second.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.SendMsgPVPSelectMusic(0, false);
            float time = Config_t_match_constant.Singleton.Array[0].f_Countdown_Dance;
            WaitForSeconds waitS = new WaitForSeconds(1.0f);
            while (time > 0)
            {
                m_Label_ChooseTime.text = string.Format("{0}{1}", Localization.Get("倒计时:"), time.ToString());
                yield return waitS;
                time--;
            }
        }

        /// <summary>
        /// Instantiates one item per song under the grid and passes this window to each, so item
        /// clicks come back through ClickMusicItem; each item goes into both item lists.
        /// </summary>
        void InitMusicList()
        {
            for (int i = 0; i < musicMenuList.Count; i++)
            {
                GameObject item = GameObject.Instantiate(m_MusicPrefab, m_Root_Music.transform);
                item.SetActive(true);
                UI_Match_MusicItem itemScript = item.GetComponent<UI_Match_MusicItem>();
                itemScript.Init(musicMenuList[i], this);
                musicItemList.Add(itemScript);
                curMusicItemList.Add(itemScript);
            }
            m_Root_Music.Reposition();
        }

        /// <summary>
        /// Keeps a single highlighted choice: a different earlier choice is un-highlighted before
        /// the new item is stored.
        /// </summary>
        public void ClickMusicItem(UI_Match_MusicItem item)
        {
            if(curChooseMusic != null && curChooseMusic != item)
            {
                curChooseMusic.SetChooseState(false);
            }
            curChooseMusic = item;
        }

        /// <summary>
        /// Without a clicked item it shows a prompt and sends nothing; otherwise it sends the ban
        /// and hides the button so only one ban is sent from here.
        /// </summary>
        void OnBanBtnClick(GameObject go)
        {
            if (curChooseMusic == null)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("请去掉一首你不喜欢的歌"), null, null);
                return;
            }
            JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.SendMsgPVPSelectMusic(curChooseMusic.musicID, false);
            m_Btn_BanClick.SetActive(false);
            
        }

        /// <summary>
        /// Only on the leader's client, each robot player has a one-in-two chance (Range(0, 2)
        /// returns 0 or 1) to ban a song, flagged as a robot ban.
        /// </summary>
        void RobotBanMusic()
        {
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo.selfIsLeader)
            {
                List<JallaRa.CasualBattlePlayerInfo> tmpP = JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo.listPlayer;
                int tmpPCount = tmpP.Count;
                for (int i = 0; i < tmpPCount; i++)
                {
                    if (tmpP[i].m_IsRobot)
                    {
                        if (UnityEngine.Random.Range(0, 2) == 1)
                        {
                            // Picks an index from 0 to 4; an index beyond the item list falls back
                            // to item 0.
                            int rindex = UnityEngine.Random.Range(0, 5);
                            rindex = rindex < musicItemList.Count ? rindex : 0;
                            UI_Match_MusicItem ui = musicItemList[rindex];
                            JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.SendMsgPVPSelectMusic(ui.musicID, true);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Final sequence once the song is decided: a highlight roll, room setup, the enter
        /// request, then the dance countdown.
        /// </summary>
        IEnumerator RedayEnter()
        {
            curState = PVPChooseModeState.waittostart;

            m_Obj_ChooseTipeLabel.SetActive(true);
            m_Obj_BanTipeTex.SetActive(false);
            m_Label_ChooseTime.gameObject.SetActive(false);

            // Waits frame by frame until isReadyEnter is set; OnTeamUpdate sets it before starting
            // this coroutine.
            while (!isReadyEnter)
            {
                yield return null;
            }

            float t = 0;
            int curID = 0;
            bool isShowOver = false;
            WaitForSeconds waitSeconds = new WaitForSeconds(0.15f);
            int curMusicCount = curMusicItemList.Count;
            if (!isGuide)
            {
                // Moves the highlight through curMusicItemList every 0.15 s, wrapping to the
                // start; after more than 2 s it stops on the item matching curMusic. With 3 items
                // t passes 2 after 14 steps, and the highlight keeps running until it lands on the
                // chosen song.
                while (!isShowOver)
                {

                    for ( int i = 0; i < curMusicCount; i++)
                    {
                        curMusicItemList[i].SetChooseState(i == curID);
                    }
                    if (curMusicCount <= 1)
                    {
                        isShowOver = true;
                        yield return null;
                    }
                    else if(t > 2.0f && curMusicItemList[curID].musicID == curMusic.musicId)
                    {
                        isShowOver = true;
                        yield return null;
                    }
                    else
                    {
                        yield return waitSeconds;
                        t += 0.15f;
                        curID++;
                        if (curID >= curMusicCount)
                        {
                            curID = 0;
                        }
                    }
                }
                yield return new WaitForSeconds(0.3f);
            }

            // Builds dp and the room's players before the leader requests the room, so dp is
            // already set if the start response arrives after this point.
            AddRoomInfo();
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo.selfIsLeader)
            {
                JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.SendMsgPVPEnterRoom();
            }

            if (curMusic == null)
            {
                Debug.LogError("curMusicError");
            }


            if (!isGuide)
                yield return new WaitForSeconds(2f);
            else
                yield return new WaitForSeconds(0.5f);


            // Leaves only the chosen song visible before the grid is repositioned.
            for (int i = 0; i < musicItemList.Count; i++)
            {
                musicItemList[i].SetSelfShow(musicItemList[i].musicID == curMusic.musicId);
            }

            m_Root_Music.Reposition();
            m_Root_Music.transform.localPosition = new Vector3(m_Root_Music.transform.localPosition.x, 15f, 0f);
            m_Label_RedayTime.gameObject.SetActive(true);
            m_Obj_Label_Reday.SetActive(true);
            // Guide runs count down from 3, others from the configured dance time; the label shows
            // t before it drops, so 3 shows 3, 2, 1 over 3 seconds.
            t = isGuide ? 3 : Config_t_match_constant.Singleton.GetConfig(1).f_Countdown_Dance;
            waitSeconds = new WaitForSeconds(1.0f);
            while (t > 0)
            {
                m_Label_RedayTime.text = t.ToString();
                t--;
                yield return waitSeconds;
            }

            // Hides the chat view and sets curState to entering, a phase Update does not act on.
            UIManager.HideUIWnd(UIFlag.ui_chat_ctrl);

            curState = PVPChooseModeState.entering;

            yield return null;
        }

        /// <summary>
        /// On code 0 it connects to the returned address and port and, once connected, logs in with
        /// the team id and the player's role id; any other code is shown as a tip.
        /// </summary>
        void OnEnterRoom(JallaRa.GameMsg_S2C_PVP_EnterRoomRes msg)
        {
            //进入房间返回
            if (msg.m_nMsgCode == 0)
            {
                JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.Connect(msg.m_IpAdd, msg.m_Port, () =>
                {
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.SendLogin(JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_nTeamID, JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID);
                });
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
        }

        /// <summary>
        /// Only a success result starts the dance; other results are ignored here.
        /// </summary>
        void RoomStartDanceHandle(JallaRa.ERequestToStartRes res)
        {
            if (res == JallaRa.ERequestToStartRes.ERequestToStartRes_Success)
            {
                Item_t_scene tmpScene = null;

                ClientData.ClientRoomInfo roomData = JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo;
                int tmpCount = m_danceScenes.Count;
                // Looks for the room's chosen scene among the collected scenes; with duplicate ids
                // the last match wins.
                for (int i = 0; i < tmpCount; i++)
                {
                    if (m_danceScenes[i].f_SceneID == roomData.chooseSceneId)
                        tmpScene = m_danceScenes[i];
                }

                // Builds dp here if RedayEnter has not done it yet.
                if(dp == null)
                {
                    AddRoomInfo();
                }
                Debug.Log("dp" + (dp == null).ToString() + " " + (tmpScene == null ? string.Empty : tmpScene.ToString()));
                // Without a matching scene the stage name stays empty and camera effects 0.
                dp.StageName = tmpScene != null ? tmpScene.f_Resources : "";
                dp.CameraEffects = tmpScene != null ? (uint)tmpScene.f_CameraEffects : 0;
                AppInterface.DanceModule.StartDance((eDanceGameMode)JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo.mode, dp);

                Common.AudioManager.Stop(Common.eAudioChannel.BGM);
            }
        }

        /// <summary>
        /// Resets the current room and refills it for this match, and creates the DanceParameter
        /// from curMusic.
        /// </summary>
        void AddRoomInfo()
        {
            JallaRa.PVPTeamInfo teamInfo = JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo;

            ClientData.ClientRoomInfo curRoomInfo = JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo;
            // QuitRoom comes first, so the team type, room type and players set below replace the
            // room's earlier state.
            curRoomInfo.QuitRoom();
            curRoomInfo.teamType = teamInfo.pvpTpye == JallaRa.EPVPType.EPVPType_Double ? JallaRa.ERoomTeamType.ERoomTeamType_Couple : JallaRa.ERoomTeamType.ERoomTeamType_None;
            curRoomInfo.roomType = CreateRoomType.PVP;

            dp = new DanceParameter();
            dp.MusicID = curMusic.musicId;
            dp.difficulty = curMusic.diff;
            dp.gameType = eDanceGameType.Common;
            JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.currDanceGameType = dp.gameType;

            if (curRoomInfo.teamType == JallaRa.ERoomTeamType.ERoomTeamType_Couple)
            {
                // Couple sort key is team color * 10, minus 1 for the local player: with colors 1
                // and 2, self on color 1 scores 9, the teammate 10, and the other pair 19 or 20,
                // so teams group by color with self first in its team.
                playerList.Sort(delegate (JallaRa.CasualBattlePlayerInfo s1, JallaRa.CasualBattlePlayerInfo s2)
                {
                    int s1value = (byte)(s1.m_TeamColor) * 10 + (s1.Self ? -1 : 0);
                    int s2value = (byte)(s2.m_TeamColor) * 10 + (s2.Self ? -1 : 0);
                    return s1value.CompareTo(s2value);
                });
            }

            uint roleId = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID;
            int tmpCount = playerList.Count;

            // Each player becomes a dancer whose rolePos is its index in the sorted list; the
            // entry with the local role id also becomes the room's meInfo.
            for (int i = 0; i < tmpCount; i++)
            {
                JallaRa.CasualBattlePlayerInfo player = playerList[i];
               
                RoomPlayerData pData = new RoomPlayerData();
                pData.roleId = player.basePlayerInfo.m_nRoleID;
                pData.roleName = player.basePlayerInfo.m_strName;
                pData.modelIndex = player.m_ModelID;
                pData.sextype = (ClientData.Sex_Type)player.basePlayerInfo.m_nSex;
                pData.equipIdList = new List<uint>(player.m_ListEquip.Keys);
                pData.equipDiscolors = player.m_ListEquip;
                pData.TeamColor = player.m_TeamColor;
                pData.rolePos = i;
                pData.roleRoomType = RoleRoomType.Dancer;
                pData.nameColorChange = player.basePlayerInfo.m_nNameColor;

                dp.DancePlayerDataList.Add(pData);
                if (player.basePlayerInfo.m_nRoleID == roleId)
                {
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.meInfo = pData;
                }
                curRoomInfo.EnterPlayer(pData);
            }
        }

        /// <summary>
        /// Handles team updates during banning: it marks banned songs on the items, or starts the
        /// final sequence once one song is left.
        /// </summary>
        void OnTeamUpdate()
        {
            musicMenuList = JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo.pvpMusic;
            if (musicMenuList != null && musicMenuList.Count > 0)
            {
                if (isReadyEnter)
                    return;
                //只剩一首歌时直接播放
                if (musicMenuList.Count == 1 && JallaRa.Network.Utility.CSingleton<ClientData.ClientCasualBattle>.Singleton.m_PvpTeamInfo.state == JallaRa.EPVPState.EPVPState_ToStart)
                {
                    isReadyEnter = true;
                    curMusic = musicMenuList[0];
                    StartCoroutine(RedayEnter());
                    return;
                }

                // Rebuilds curMusicItemList from songs not flagged selected and gives every other
                // item the banned look.
                curMusicItemList.Clear();
                List<UInt32> temp = new List<uint>();
                for (int i = 0; i < musicMenuList.Count; i++)
                {
                    if (!musicMenuList[i].selected)
                    {
                        temp.Add(musicMenuList[i].musicId);
                    }
                }
                for (int i = 0; i < musicItemList.Count; i++)
                {
                    if (!temp.Contains(musicItemList[i].musicID))
                    {
                        musicItemList[i].SetBanState(true);
                    }
                    else
                    {
                        curMusicItemList.Add(musicItemList[i]);
                    }
                }
                temp.Clear();
            }
        }

        /// <summary>
        /// On success for a non-robot ban it records that a ban happened, marks the clicked item if
        /// it is the banned song, and calls HideBoxColl on every item; error codes are shown as a
        /// localized message.
        /// </summary>
        void OnSelectMusicRes(JallaRa.GameMsg_S2C_PVP_SelectMusicRes msg)
        {
            if (msg.m_nMsgCode == 0)
            {
                if (msg.m_Robot)
                    return;
                haveBanMusic = true;
                if (curChooseMusic != null)
                {
                    if(curChooseMusic.musicID == msg.m_MusicId)
                    {
                        curChooseMusic.SetBanState(true);
                    }
                }

                HideBoxColl();

                return;
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }
        }

        /// <summary>
        /// Calls HideBoxColl on every instantiated item, banned or not.
        /// </summary>
        void HideBoxColl()
        {
            for (int i = 0, iMax = musicItemList.Count; i<iMax; ++i)
            {
                musicItemList[i].HideBoxColl();
            }
        }

        /// <summary>
        /// Stops every coroutine first, so no countdown or sequence runs against the lists cleared
        /// below.
        /// </summary>
        public override void OnHideWnd()
        {
            StopAllCoroutines();
            m_danceScenes = null;
            musicMenuList.Clear();
            musicItemList.Clear();
            curMusicItemList.Clear();
            curMusic = null;

            base.OnHideWnd();
        }

        /// <summary>
        /// Hides this window through its own flag.
        /// </summary>
        public override void ResetUIData()
        {
            UIManager.HideUIWnd(m_UIID);
        }
    }
}
