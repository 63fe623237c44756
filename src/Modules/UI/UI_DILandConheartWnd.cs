/*
 * Runs the linking round of the island game: it shows the players, plays a three-step start
 * animation, counts down the round time by server time and reports the result to
 * ClientDreamIsLand. OnShowWnd fills the player panels from the role ID list in ExData and starts
 * the StartCount coroutine. Turn updates that arrive before the intro ends are held in
 * saveTempRoleid and replayed when it ends. SendFinish runs either when the countdown ends or when
 * ClientDreamIsLand invokes its LinkFinish delegate; GameEnd, fired by LinkFinishRes, then
 * switches to the victory or defeat screen based on CoHeart.SumCount. OnHideWnd releases the
 * preview character and resets the ZegoManager team ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa;
using Modules.UI;
using Common;
using NewPlayer;
using Common.Messenger;

namespace Modules.UI
{    
    /// <summary>
    /// 玩法互动界面，同心结主界面
    /// </summary>
    public class UI_DILandConheartWnd : UIWndBase
    {
        #region Variables
        #region Constant Values
        #endregion
        #region Variables
        [SerializeField]
        private UILabel m_GameTitle;
        [SerializeField]
        private GameObject m_BtnEnableSpeaker;
        [SerializeField]
        private GameObject m_BtnEnableMicrophone;
        [SerializeField]
        private GameObject m_BtnScreenshot;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject m_BtnBack;
        [SerializeField]
        private GameObject m_BtnHelp;
        [SerializeField]
        UI_DILandConheartGame CoHeart;
        [SerializeField]
        private UISprite m_SprEnableSpeaker;
        [SerializeField]
        private UISprite m_SprEnableMicrophone;
        [SerializeField]
        private GameObject m_BtnGreet;
        [SerializeField]
        private UI_DreamIsLand_State statePanel;
        [HeaderAttribute("Charactor")]
        [SerializeField]
        private UICharacterTextureCtrl m_endCharacterCtrl;
        [HeaderAttribute("Game")]
        [SerializeField]
        private GameObject Mark;
        [SerializeField]
        private List<TweenScale> ts_Start;
        [SerializeField]
        private UI_DILandGamePlayerInfo m_selfPlayerInfo;
        [SerializeField]
        private UI_DILandGamePlayerInfo m_otherPlayerInfo;
        [SerializeField]
        private UILabel m_lblCount;
        [HeaderAttribute("Finish")]
        [SerializeField]
        private UITextureEx m_TexVictoryBg;
        [SerializeField]
        private UITextureEx m_TexVictoryTitle;
        [SerializeField]
        private UITextureEx m_GameOverInfoBg;
        [SerializeField]
        private UILabel m_lblReuslt;
        [SerializeField]
        private UILabel m_lblGrade;
        [SerializeField]
        private UILabel m_lblContent;
        [SerializeField]
        private UI_DILandGamePlayerInfo m_selfFinishInfo;
        [SerializeField]
        private GameObject m_gameOver;
        UIPlayer m_selfCharacter;
        #region PrivateVariables

        List<uint> allInfo;
        /// <summary>
        /// Round length from config entry 101, read once in InitWndOnAwake; the countdown compares
        /// elapsed server time against it.
        /// </summary>
        uint TimeCount;
        private bool m_EnableSpeaker;
        /// <summary>
        /// Starts true, so the first click turns the microphone off; m_EnableSpeaker starts false,
        /// so its first click turns the speaker on.
        /// </summary>
        private bool m_EnableMicrophone = true;
        int teamCapacity;
        RoleInfoData myInfo;
        /// <summary>
        /// Kept so that SendFinish and GameEnd can stop the running countdown.
        /// </summary>
        IEnumerator IECountDown;
        /// <summary>
        /// Seconds left in the round. It stays 0 until the countdown loop runs, so a finish before
        /// that reports the whole TimeCount as used.
        /// </summary>
        uint remainTime;
        /// <summary>
        /// False during the three-step intro; OnWhoseTurn only stores the turn while it is false.
        /// </summary>
        bool isStartTweenFinish;
        /// <summary>
        /// Set by SendFinish as TimeCount - remainTime and shown by GameEnd on victory; it is 0
        /// until SendFinish has run.
        /// </summary>
        uint useTime;
        /// <summary>
        /// Last turn role ID received during the intro; only the latest one is kept, and StartCount
        /// replays it even when none arrived.
        /// </summary>
        uint saveTempRoleid;
        /// <summary>
        /// Nothing in this class sets it back to true, so the music speed-up is broadcast at most
        /// once while this object lives.
        /// </summary>
        private bool isChangeBgmSpeed = true;
        #endregion
        #endregion
        #endregion
        #region Unity API
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dreamisland_conheart;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnGreet).onClick = OnClickGreet;
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnBack).onClick = OnClickClose;
            UIEventListener.Get(m_BtnHelp).onClick = OnClickHelp;
            UIEventListener.Get(m_BtnEnableMicrophone).onClick = OnClickBtnEnableMicrophone;
            UIEventListener.Get(m_BtnEnableSpeaker).onClick = OnClickBtnEnableSpeaker;
            UIEventListener.Get(m_BtnScreenshot).onClick = OnClickBtncreenshot;
            // The local player's role info is cached here and used for the self panels and for
            // turn comparison.
            myInfo = ClientPlayer.Singleton.RoleInfo;
            TimeCount = Config_t_partyisland_gamelink.Singleton.GetGameTime(101u);
            m_GameTitle.text = Config_t_partyisland_game.Singleton.GetConfig(101u).f_GameName;
        }
        #region Regist
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // LinkFinish is assigned with = rather than +=, so it replaces any handler already on
            // that delegate; RemoveMessage takes it off with -=.
            ClientDreamIsLand.Singleton.LinkFinishRes += GameEnd;
            ClientDreamIsLand.Singleton.OpenGameBtn += Close;
            ClientDreamIsLand.Singleton.LinkFinish = SendFinish;
            ClientDreamIsLand.Singleton.LinkWhoseTurn += OnWhoseTurn;
            
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            ClientDreamIsLand.Singleton.LinkFinishRes -= GameEnd;
            ClientDreamIsLand.Singleton.OpenGameBtn -= Close;
            ClientDreamIsLand.Singleton.LinkFinish -= SendFinish;
            ClientDreamIsLand.Singleton.LinkWhoseTurn -= OnWhoseTurn;
        }
        #endregion
        #endregion
        #region Public Interface
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            SetActiveByRoot(true);
            // ExData must be a List<uint> of role IDs; a null value or any other type makes
            // playeritem null, and reading Count then throws.
            var playeritem = wndData.ExData as List<uint>;
            teamCapacity = playeritem.Count;
            ShowPlayerInfo(playeritem);
            // The coroutine is kept in IECountDown so it can be stopped later.
            IECountDown = StartCount(TimeCount);
            StartCoroutine(IECountDown);
            HideMicrophoe();
        }
        #endregion
        #region UIEvent
        void OnClickGreet(GameObject go)
        {
            statePanel.ShowUI();
        }
        void OnClickBtnEnableMicrophone(GameObject go)
        {//开启关闭麦克风
            // The sprite and the ZegoManager state follow the toggled flag.
            m_EnableMicrophone = !m_EnableMicrophone;
            if (m_EnableMicrophone)
                m_SprEnableMicrophone.spriteName = "Open_Microphone";
            else
                m_SprEnableMicrophone.spriteName = "Close_Microphone";
            ZegoManager.instance.EnableMicrophone(m_EnableMicrophone);
        }
        void OnClickBtnEnableSpeaker(GameObject go)
        {//开启关闭扬声器
            m_EnableSpeaker = !m_EnableSpeaker;

            if (m_EnableSpeaker)
                m_SprEnableSpeaker.spriteName = "Open_Speaker";
            else
                m_SprEnableSpeaker.spriteName = "Close_Speaker";
            ZegoManager.instance.EnableSpeaker(m_EnableSpeaker);
        }
        void OnClickBtncreenshot(GameObject go)
        {
            // Hides the UI for the screenshot, and the close callback broadcasts true to bring it
            // back.
            Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);
            UI_DreamIsLand_ScreenShot.CreateUI(UIID, null, () => { Messenger<bool>.Broadcast("OnChangeUIDisplayState", true); });
        }
        void OnClickClose(GameObject btn)
        {
            // The exit message is sent only after the player confirms.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("IsSureQuitRoom"), () =>
            {
                ClientDreamIsLand.Singleton.SendMsgDreamIsLandLinkExit();
            });
        }
        void OnClickHelp(GameObject btn)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.ui_world, false, HelpType.DreamIsLandGame1, UIFlag.none);
        }
        private IEnumerator StartCount(float time)
        {
            // ts_Start needs at least three entries; they are switched on one second apart before
            // the timed part starts.
            isStartTweenFinish = false;
            ts_Start[0].gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            ts_Start[1].gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            ts_Start[2].gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            // After the intro, the mask is hidden and any turn that arrived meanwhile is applied.
            isStartTweenFinish = true;
            Mark.SetActive(false);
            OnWhoseTurn(saveTempRoleid);
            // Elapsed time is measured in server seconds from this starting value, not in frame
            // time.
            int startTime = ClientPlayer.Singleton.SavedServerTime;
            // Two bounds end the loop, whichever is reached first: the summed frame deltaTime
            // reaching time (OnShowWnd passes TimeCount), or elapsed server time passing
            // TimeCount.
            for (float i = 0; i < time; i += Time.deltaTime)
            {
                int ctime = ClientPlayer.Singleton.SavedServerTime - startTime;
                // Once elapsed server time passes TimeCount, the round ends with remainTime at
                // zero.
                if (ctime > TimeCount)
                {
                    remainTime = 0;
                    break;
                }
                remainTime = TimeCount - (uint)ctime;
                // The label shows remainTime + 1. With TimeCount 60 it reads 61 at 0 s elapsed and
                // 1 at exactly 60 s.
                m_lblCount.text = (remainTime + 1).ToString();
                // Once 30 or fewer seconds remain, a 1.5 music speed is broadcast.
                if (isChangeBgmSpeed && remainTime <= 30)
                {
                    isChangeBgmSpeed = false;
                    Messenger<float>.Broadcast("OnLandLinkBgmSpeedChange",1.5f);
                    
                }
                yield return null;
            }
            // When the loop ends by either bound, the current card count is submitted.
            SendFinish(CoHeart.SumCount);
        }
        private void ShowPlayerInfo(List<uint> list)
        {
            ShowPlayerInfo();
            // The self panel is filled first, then each ID that is neither the local role nor 0.
            // Every such ID goes to the same m_otherPlayerInfo, so with several others the last
            // one is shown.
            for (int i = 0; i < list.Count; i++)
            {
                if (myInfo.RoleID != list[i] && list[i] != 0)
                    ShowOtherPlayerInfo(list[i]);
            }
        }
       
        private void ShowPlayerInfo()
        {
            // The in-game self panel gets frame 0, while the finish panel gets the player's real
            // HeadFrame.
            m_selfPlayerInfo.InitInfo(1, myInfo.RoleID, myInfo.RoleSex, myInfo.RoleName, eGamesType.ConheartPlaying, 0);          
            m_selfFinishInfo.InitInfo(1, myInfo.RoleID, myInfo.RoleSex, myInfo.RoleName, eGamesType.ConheartPlaying, myInfo.HeadFrame);
            LoadMyCharactor();
        }
        private void ShowOtherPlayerInfo(uint roleID)
        {
            // The other player's panel uses slot 2 and loads its data from the role ID alone.
            m_otherPlayerInfo.InitInfo(2, roleID, eGamesType.ConheartPlaying);
            RoomPlayerData tempData = m_otherPlayerInfo.GetPlayerInfo();
            
            List<ClientItemData> suitItems = new List<ClientItemData>();
            for (int i = 0; i < tempData.equipIdList.Count; ++i)
            {
                suitItems.Add(ClientItemData.CreateItem(tempData.equipIdList[i]));
            }
            
        }
       
        private void SendFinish(uint SumCount)
        {
            // Stopping the coroutine keeps the countdown from submitting a second finish. For
            // example, TimeCount 60 with remainTime 45 gives useTime 15. SumCount < 1 is true only
            // for a count of 0.
            if (IECountDown != null) StopCoroutine(IECountDown);
            useTime = TimeCount - remainTime;
            ClientDreamIsLand.Singleton.SendMsgDreamIsLandLinkFinish(SumCount < 1, useTime);
        }
        private void GameEnd(string content)
        {
            // Restores normal music speed, undoing the 1.5 speed-up.
            Messenger<float>.Broadcast("OnLandLinkBgmSpeedChange", 1f);
            CoHeart.gameObject.SetActive(false);
            m_selfPlayerInfo.gameObject.SetActive(false);
            m_otherPlayerInfo.gameObject.SetActive(false);
            m_GameOverInfoBg.SetMainTexture("SpiritImage/", "info_bg2", true);
            m_gameOver.SetActive(true);

            // A count of 0 shows the victory art with the time used; any cards left show the
            // defeat art with the remaining count and a background dimmed to 0.4 alpha.
            if (CoHeart.SumCount < 1)
            {
                m_TexVictoryBg.SetMainTexture("SpiritImage/", "bg_spirit_fight_victory", true);
                m_TexVictoryTitle.SetMainTexture("SpiritImage/", "spirit_fight_victory", true, true);
                m_GameOverInfoBg.alpha = 1;
                m_lblReuslt.text = Localization.Get("本次用时：");
                m_lblGrade.text = useTime.ToString() + " s";
                m_selfFinishInfo.SetNameColor("[44496E]{0}[-]");
            }
            else
            {
                m_TexVictoryBg.SetMainTexture("SpiritImage/", "bg_spirit_fight_defeat", true);
                m_TexVictoryTitle.SetMainTexture("SpiritImage/", "spirit_fight_defeat", true, true);
                m_GameOverInfoBg.alpha = 0.4f;
                m_lblReuslt.text = Localization.Get("剩余卡牌：");
                m_lblGrade.text = CoHeart.SumCount.ToString();
                m_selfFinishInfo.SetNameColor("[3C4061]{0}[-]");
            }
            // Stops the countdown again in case the result arrives while it is still running.
            if (IECountDown != null) StopCoroutine(IECountDown);
            // content is used as a localization key.
            m_lblContent.text = Localization.Get(content);
        }

        void OnOtherExit(uint roleID)
        {  
            if (m_otherPlayerInfo.RoleID == roleID)
            {
                m_otherPlayerInfo.gameObject.SetActive(false);
            }
        }

        private void LoadMyCharactor()
        {
            // The wait indicator is switched off in the creation callback below.
            UIMessageMgr.ShowMsgWait(true);
            if (m_selfCharacter != null)   //刷新自己的头像
            {
                // A preview character from an earlier show is reused instead of creating another
                // one.
                m_endCharacterCtrl.TargetPlayer = m_selfCharacter;
            }
            else   //创建自己的头像Texture
            {
                // The texture stays hidden until the new character and its camera exist.
                m_endCharacterCtrl.ui_Tx.cachedGameObject.SetActive(false);
                AppInterface.GUIModule.ShowUIPlayer(ClientPlayer.Singleton.RoleInfo.ModelID, ClientClothGroups.Singleton.GetCurrentEquipedCloth(),
                result =>
                {
                    m_selfCharacter = result;
                    m_selfCharacter.CreateRoleCamera();
                    m_endCharacterCtrl.TargetPlayer = m_selfCharacter;
                    m_endCharacterCtrl.ui_Tx.cachedGameObject.SetActive(true);
                    UIMessageMgr.ShowMsgWait(false);
                }, ClientSpirit.Singleton.LeadingSpirit, true, true, true);
            }
        }
        private void OnWhoseTurn(uint roleid)
        {
            // Turns that arrive during the intro are stored and applied by StartCount afterwards.
            if(!isStartTweenFinish)
            {
                saveTempRoleid = roleid;
                return;
            }
            if(m_selfPlayerInfo==null||m_otherPlayerInfo==null)
            {
                return;
            }
            // Exactly one panel is highlighted: self when the turn ID is the local role, the other
            // panel for any other ID.
            m_selfPlayerInfo.Show(roleid == myInfo.RoleID);
            m_otherPlayerInfo.Show(roleid != myInfo.RoleID);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // The preview character is destroyed by its number, so the next show creates a new
            // one.
            if (m_selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_selfCharacter.number);
                m_selfCharacter = null;
            }
            GameHelper.HideSelfCharacter(m_endCharacterCtrl);
            ZegoManager.instance.SetTeamID(string.Empty);
        }
        private void HideMicrophoe()
        {
            // Both voice buttons are hidden when ZegoManager reports that voice should be closed.
            if (ZegoManager.instance.CheckNeedCloseZego())
            {
                m_BtnEnableMicrophone.gameObject.SetActive(false);
                m_BtnEnableSpeaker.gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
