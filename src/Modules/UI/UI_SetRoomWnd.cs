/*
 * Runs the room-settings window of a dance room, where the player picks a game mode, a difficulty
 * level, a dance scene, a team type, a reverse-key level and a song. On confirm, all choices go to
 * the room as one change request, unless every one already matches the current room info. Showing
 * the window subscribes four Messenger events, records the BGM state, initialises the mode and
 * scene grids and scrolls them to the room's current choices. It then starts a coroutine that
 * loads the song-row cell prefab before filling the song list. Hiding the window removes the same
 * events and releases textures, audio and the prefab handle. The song list lives in
 * ClientRoom.RoomSetCurrSongItemData; ShowCurrentTypeSong rebuilds it and feeds it to a
 * wrap-content helper, whose cells read it through OnInitializeItem.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using Dance;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Random = UnityEngine.Random;

namespace Modules.UI
{
    /// <summary>
    /// Listeners are wired once in InitWndOnAwake and InitWndOnStart, while per-showing state is
    /// set in OnShowWnd and undone in OnHideWnd.
    /// </summary>
    internal class UI_SetRoomWnd:UIWndBase
    {
        #region 序列化的成员
        [SerializeField] private GameObject m_CloseBtn;
        [SerializeField] private UILabel m_ShowSortLabel;
        /// <summary>
        /// Sort picker; its selectedWayCallback is SelectedWayCallback, which stores the chosen
        /// sort on ClientRoom and rebuilds the list.
        /// </summary>
        [SerializeField] private SortPanelCtrl m_SortPanel;
        [SerializeField] private GameObject m_ConfirmBtn;
        [SerializeField] private GameObject m_ModelGridObj;
        [SerializeField] private GameObject m_RoomGridObj;
        /// <summary>
        /// Mode arrow sprites; SelectModeRes colors one black when its direction has hit the end of
        /// the mode range and white otherwise. The "left" arrow raises the mode and the "right"
        /// arrow lowers it.
        /// </summary>
        [SerializeField] private UISprite m_ModelLeftBtnSpr;
        [SerializeField] private UISprite m_ModelRightBtnSpr;
        /// <summary>
        /// Scene arrow sprites, colored the same way by SelectDanceSceneRes; "left" raises the
        /// scene id and "right" lowers it.
        /// </summary>
        [SerializeField] private UISprite m_RoomLeftBtnSpr;
        [SerializeField] private UISprite m_RoomRightBtnSpr;
        [SerializeField] private UI_TagManager m_TagManager;
        [SerializeField] private ModeContentGrid m_ModeContentGrid;
        [SerializeField] private RoomContentGrid m_RoomContentGrid;
        [SerializeField] private GameLevelCtrl m_GameLevelCtrl;
        [SerializeField] private UIWrapContentHelper m_UIWrapContentHelper;
        [SerializeField] private UILabel m_RoomNum;
        [SerializeField] private UILabel m_RoomName;
        [SerializeField] private UISprite m_LockSp;
        [SerializeField] private GameObject m_RoomNameBg;
        /// <summary>
        /// Scroll-view objects that AdjustScollViewPosition slides by offsetX per step, both on
        /// arrow clicks and when auto-selecting in SetSelectState.
        /// </summary>
        [SerializeField] private GameObject scrollViewModel;
        [SerializeField] private GameObject scrollViewRoom;
        [SerializeField] private UILabel modeNameLbl;
        [SerializeField] private UILabel roomSceneNameLbl;

        /// <summary>
        /// Team-type toggles. Each onChange handler acts only when its toggle is on and the type
        /// really changes. Because OnShowWnd copies chooseTeamType before calling Set, a matching
        /// toggle does not trigger a rebuild.
        /// </summary>
        [SerializeField] private UIToggle toggle_Common;
        [SerializeField] private UIToggle toggle_Couple;
        /// <summary>
        /// Reverse-key level picker. Its popup button is shown only while the mode is BurstAu, and
        /// ChoosedLvl is compared and sent on confirm.
        /// </summary>
        [SerializeField] private UI_ReverseKey_Popups reverseKeyCtrl;

        [SerializeField] private GameObject m_BtnSearch;
        [SerializeField] private GameObject m_BtnSearchClear;
        [SerializeField] private UIInput m_InputSearch;
        [SerializeField] private GameObject m_SearchNull;
        #endregion

        /// <summary>
        /// Tweens taken from the two grid objects in InitWndOnAwake and disabled there, so they do
        /// not animate on their own.
        /// </summary>
        private TweenPosition m_ModelTweenPos;
        private TweenPosition m_RoomTweenPos;
        /// <summary>
        /// Scroll view that owns the wrap content. It is fetched lazily in OnShowWnd from the
        /// helper's parent and passed to every song row.
        /// </summary>
        private UIScrollView uiScrollView = null;
        /// <summary>
        /// Song-row cells built from the loaded prefab. OnInitializeItem indexes this list by
        /// wrapIndex, so it must be filled before the helper initialises items.
        /// </summary>
        private List<UI_Cell_SongRow> m_ListCellSongRow = new List<UI_Cell_SongRow>();
        /// <summary>
        /// Team type chosen in this window. It is copied from the room on each show, changed by the
        /// toggles, used as the couple filter when building the list, and compared and sent on
        /// confirm.
        /// </summary>
        private ERoomTeamType chooseTeamType = ERoomTeamType.ERoomTeamType_None;
        /// <summary>
        /// Prefab handle, created only when the helper has no prefab yet; OnHideWnd destroys and
        /// clears it.
        /// </summary>
        private NGUIAssetItem m_asset;
        /// <summary>
        /// True after a search with non-empty input; it drives the empty-result hint and is passed
        /// to every row.
        /// </summary>
        private bool isSearch;
        
        /// <summary>
        /// One-time setup: shows the stored sort name or the localized default, wires the search
        /// input and its buttons, and adds safe-area handling to three anchors.
        /// </summary>
        public sealed override void InitWndOnStart()
        {
            base.InitWndOnStart();

            if (string.IsNullOrEmpty(CSingleton<ClientRoom>.Singleton.sortName))
            {
                m_ShowSortLabel.text = Localization.Get("默认排序");
            }
            else
            {
                m_ShowSortLabel.text = CSingleton<ClientRoom>.Singleton.sortName;
            }
            
            // EventDelegate.Set replaces any existing onChange handlers, so the clear-button
            // update is the only one attached.
            EventDelegate.Set(m_InputSearch.onChange, InputSearchChanged);
            UIEventListener.Get(m_BtnSearch).onClick = OnClickSearch;
            UIEventListener.Get(m_BtnSearchClear).onClick = OnClickSearchClear;
            m_InputSearch.defaultText = Localization.Get("请输入歌手名或歌曲名");
            // Called directly so the clear button starts hidden while the input is empty.
            InputSearchChanged();
            
            // Anchors are looked up by path under this window; Transform.Find returns null when a
            // path is absent.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_33/Anchor_TR"), ESafeArea.Right, new List<string>(){ "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_33/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("panel_SelecRoom/Anchor_Right"), ESafeArea.Right);
        }
        /// <summary>
        /// Runs on every showing. The four listeners added here are removed in OnHideWnd, and the
        /// two must stay paired or handlers would fire repeatedly after later showings.
        /// </summary>
        public sealed override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The bool listener passes its value to SelectModeRes as isResetPanel.
            Messenger<bool>.AddListener("RefreshSettingRoomSongs", SelectModeRes);
            Messenger.AddListener("RefreshSettingRoomDanceRoomScene", SelectDanceSceneRes);
            Messenger.AddListener("NotifyRoomNameAndPWd", SetRoomProperty);
            Messenger.AddListener("RefreshMusicPanel", RefresCurrPanelInfo);

            // Saves the BGM playing flag and time before the coroutine below starts the selected
            // song.
            RecordBGMState();

            m_ModeContentGrid.InitAllItems();
            m_RoomContentGrid.InitAllItems();
            m_GameLevelCtrl.RefreshLevel();

            // Gives the level control a back reference to this window.
            m_GameLevelCtrl.setRoomWnd = this;
            MusicStarCtrl.Instance.SetStarCount(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.starCount);

            // ReadyShow stays false until OnShowWndAsync has prepared the cells, built the list
            // and started the selected song.
            ReadyShow = false;
            // The coroutine runs on the shared UICoroutine object, not on this component.
            UICoroutine.uiCoroutine.StartCoroutine(OnShowWndAsync());
            SetRoomProperty();
            SetSelectState();

            if (null == uiScrollView)
            {
                uiScrollView = m_UIWrapContentHelper.transform.parent.GetComponent<UIScrollView>();
            }

            // Copied before any selection in this window can change songIdOnSetWnd.
            CSingleton<ClientRoom>.Singleton.originSongIdOnSetWnd = CSingleton<ClientRoom>.Singleton.songIdOnSetWnd;
            chooseTeamType = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.teamType;
            // Any team type other than None selects the couple toggle.
            if(chooseTeamType == ERoomTeamType.ERoomTeamType_None)
            {
                toggle_Common.Set(true);
            }
            else
            {
                toggle_Couple.Set(true);
            }
            // The couple option is hidden in DanceCompanyWar rooms, so there the team type stays
            // as copied from the room.
            toggle_Couple.gameObject.SetActive(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType != CreateRoomType.DanceCompanyWar);
            reverseKeyCtrl.btnShowPopups.SetActive(m_ModeContentGrid.CurrDanceGameMode == eDanceGameMode.BurstAu);
        }
        
        /// <summary>
        /// Closing without confirm asks ClientRoom to reset the set-window song id, then hides the
        /// window.
        /// </summary>
        private void ClickCloseBtn(GameObject go)
        {            
            CSingleton<ClientRoom>.Singleton.ResetSongIdOnSetWnd();
            CloseUI();
        }
        /// <summary>
        /// Writes the BGM channel's playing flag and time into ClientMusicPlayer; if BGM was
        /// playing, it also broadcasts ReplayMusicBG.
        /// </summary>
        private void RecordBGMState()
        {
            //暂存目前是否在播放bgm和播放的时间
            CSingleton<ClientMusicPlayer>.Singleton.recordIsPlayingBGM = AudioManager.GetAudioSource(eAudioChannel.BGM).isPlaying;
            CSingleton<ClientMusicPlayer>.Singleton.recordTime = AudioManager.GetAudioTime(eAudioChannel.BGM);            

            if (CSingleton<ClientMusicPlayer>.Singleton.recordIsPlayingBGM)
            {
                Messenger.Broadcast("ReplayMusicBG");
            }
        }
        /// <summary>
        /// Moves both grids to the room's saved choices by stepping their scroll views once per
        /// position, then refreshes labels, arrow colors and the list through SelectModeRes and
        /// SelectDanceSceneRes.
        /// </summary>
        private void SetSelectState()
        {                        
            // A random-scene room shows scene 20000, the lowest id the scene arrows allow; on
            // confirm, 20000 is turned back into the random flag.
            m_RoomContentGrid.CurrSceneId = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.danceSceneRandom ? 20000 : CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSceneId;

            if (m_ModeContentGrid.canAutoSeleteMode)
            {
                // Steps from 1 up to the mode's integer value. For example, a mode valued 3 makes
                // two left steps of offsetX (300), sliding the view 600 units.
                for (int i = 1; i < (int)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameMode; i++)
                {
                    AdjustScollViewPosition(scrollViewModel, true);
                }
            }

            if (m_RoomContentGrid.canAutoSelectScene)
            {
                int sceneId = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.danceSceneRandom ? 20000 : CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSceneId;
                // Scene ids start at 20000, so scene 20002 makes two steps, and a random-scene
                // room makes none.
                for (int i = 20000; i < sceneId; i++)
                {
                    AdjustScollViewPosition(scrollViewRoom, true);
                }
            }            

            // Called without arguments, so isResetPanel is false and the list is refreshed through
            // UpdateAllItem.
            SelectModeRes();
            SelectDanceSceneRes();
        }
        /// <summary>
        /// Fills the room number, name and lock icon. It is also bound to NotifyRoomNameAndPWd, so
        /// it runs again when these change while the window is open.
        /// </summary>
        private void SetRoomProperty()
        {
            // D3 pads to three digits, so room 7 shows as 007.
            m_RoomNum.text = string.Format(Localization.Get("房间：{0}"), CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomNum.ToString("D3"));
            // Meet rooms show a fixed localized title in place of their own name.
            m_RoomName.text = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Meet ? 
                                Localization.Get("偶遇专属房间"): CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomName;

            var lockSpriteStr = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomHasPwd ? "lock" : "unlock";
            m_LockSp.spriteName = lockSpriteStr;
        }

        /// <summary>
        /// Loads the song-row prefab at most once, waits a frame, then builds the list from the top
        /// and starts the selected song.
        /// </summary>
        private IEnumerator OnShowWndAsync()
        {
            // The helper keeps its prefab across showings, so later showings skip loading and
            // reuse the rows already in m_ListCellSongRow.
            if (!m_UIWrapContentHelper.WasInitPrefab)
            {
                m_asset = new NGUIAssetItem(UIFlag.ui_waite_room, "ui_cell_songrow");

                m_asset.Load(() =>
                {
                    var go = m_asset.Prefab as GameObject;
                    // Only cells that carry a UI_Cell_SongRow are kept, and each is marked as
                    // belonging to the room-setting panel.
                    List<GameObject> list_go = m_UIWrapContentHelper.PrepareCell(go);
                    for (int i = 0; i < list_go.Count; i++)
                    {
                        var temp = list_go[i].GetComponent<UI_Cell_SongRow>();
                        if(null != temp)
                        {
                            m_ListCellSongRow.Add(temp);
                            temp.SavaSongItem(eSongPanel.RoomSettingPanel);
                        }
                    }
                });
            }
            // Waits one frame before filling the list.
            yield return null;
            ShowCurrentTypeSong(true);
            //播放音乐
            CSingleton<ClientRoom>.Singleton.PlaySelectSong();
            ReadyShow = true;
        }
        /// <summary>
        /// Undoes what OnShowWnd set up, so the next showing starts from a released state.
        /// </summary>
        public sealed override void OnHideWnd()
        {
            base.OnHideWnd();

            Messenger<bool>.RemoveListener("RefreshSettingRoomSongs", SelectModeRes);
            Messenger.RemoveListener("RefreshSettingRoomDanceRoomScene", SelectDanceSceneRes);
            Messenger.RemoveListener("NotifyRoomNameAndPWd", SetRoomProperty);
            Messenger.RemoveListener("RefreshMusicPanel", RefresCurrPanelInfo);

            //移除模式相关的引用
            m_ModeContentGrid.ClearTexture();
            //移除场地相关的引用
            m_RoomContentGrid.ClearTexture();

            AudioManager.Stop(eAudioChannel.BGM);

            // SongItemList is a separate list from RoomSetCurrSongItemData; the latter is rebuilt
            // on the next show.
            CSingleton<ClientRoom>.Singleton.SongItemList.Clear();

            if (null != m_ListCellSongRow)
            {
                for (int i = 0, count = m_ListCellSongRow.Count; i < count; i++)
                {
                    m_ListCellSongRow[i].HideAllItem();
                }
            }
            CSingleton<ClientRoom>.Singleton.ClearListeningTestAudionRes();
            
            // Destroying the handle means the next showing loads the prefab again only if the
            // helper reports none.
            if (null != m_asset)
            {
                m_asset.Destroy();
                m_asset = null;
            }
        }

        /// <summary>
        /// Wires handlers once per instance. onClick assignments replace any earlier handler, while
        /// onChooseHandle is added with +=.
        /// </summary>
        public sealed override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_CloseBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(m_ShowSortLabel.cachedGameObject).onClick = OnClickShowSortPanelBtn;
            UIEventListener.Get(m_ConfirmBtn).onClick = OnClickConfirmBtn;
            UIEventListener.Get(m_RoomNameBg).onClick = OnClickRoomNameBg;
            // Note the naming: the "left" arrows step to the next mode or scene and the "right"
            // arrows step back.
            UIEventListener.Get(m_ModelLeftBtnSpr.cachedGameObject).onClick = OnClickModelBtnLeft;
            UIEventListener.Get(m_ModelRightBtnSpr.cachedGameObject).onClick = OnClickModelBtnRight;
            UIEventListener.Get(m_RoomLeftBtnSpr.cachedGameObject).onClick = OnClickRoomBtnLeft;
            UIEventListener.Get(m_RoomRightBtnSpr.cachedGameObject).onClick = OnClikcRoomBtnRight;

            m_SortPanel.selectedWayCallback = SelectedWayCallback;
            m_UIWrapContentHelper.onInitItem = OnInitializeItem;

            m_TagManager.onChooseHandle += OnChooseHandle;

            if (null != m_ModelGridObj)
            {
                m_ModelTweenPos = m_ModelGridObj.GetComponent<TweenPosition>();
                if(null != m_ModelTweenPos)
                {
                    m_ModelTweenPos.enabled = false;
                }
            }

            if (null != m_RoomGridObj)
            {
                m_RoomTweenPos = m_RoomGridObj.GetComponent<TweenPosition>();
                if(null != m_RoomTweenPos)
                {
                    m_RoomTweenPos.enabled = false;
                }
            }

            EventDelegate.Set(toggle_Common.onChange, OnCommonToggleChange);
            EventDelegate.Set(toggle_Couple.onChange, OnCoupleToggleChange);
        }
        protected sealed override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_set_room;
        }

        /// <summary>
        /// Selected language tab. ShowCurrentTypeSong maps 0 to 5 onto languages, and any other
        /// value leaves the list empty.
        /// </summary>
        private int m_CurrIndex = 0;

        /// <summary>
        /// Applies the stored tab index to the tag manager, whose onChooseHandle is OnChooseHandle.
        /// </summary>
        protected sealed override void Start()
        {
            base.Start();
            m_TagManager.SetSelectedIndex(m_CurrIndex);
        }
        private void OnClickShowSortPanelBtn(GameObject go)
        {
            m_SortPanel.Show();
        }
        /// <summary>
        /// Stores the sort type and name on ClientRoom, so both outlive this window; InitWndOnStart
        /// reads sortName back.
        /// </summary>
        private void SelectedWayCallback(string sortWayName, MusicSortType sortType)
        {
            m_ShowSortLabel.text = sortWayName;
            CSingleton<ClientRoom>.Singleton.SortType = sortType;
            CSingleton<ClientRoom>.Singleton.sortName = sortWayName;
            ShowCurrentTypeSong(true);
        }
        /// <summary>
        /// Hides this window and broadcasts RecoverBGMState, for both close and confirm.
        /// </summary>
        private void CloseUI()
        {
            UIManager.HideUIWnd(UIID);
            Messenger.Broadcast("RecoverBGMState");
        }

        /// <summary>
        /// Sends a music change only when at least one choice differs from the room info; otherwise
        /// it just closes.
        /// </summary>
        private void OnClickConfirmBtn(GameObject go)
        {
           ClientRoomInfo room = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
           // The scene counts as unchanged when the grid matches chooseSceneId, or when the room
           // is random and the grid is on 20000. A random room left on 20000, with everything else
           // equal, just closes.
           if (null != room
               && room.chooseGameLevel == m_GameLevelCtrl.CurrLevel
               && m_ModeContentGrid.CurrDanceGameMode == room.chooseGameMode
               && (m_RoomContentGrid.CurrSceneId == room.chooseSceneId
               || (room.danceSceneRandom && m_RoomContentGrid.CurrSceneId == 20000))
               && CSingleton<ClientRoom>.Singleton.songIdOnSetWnd == room.chooseSongId
                && room.teamType == chooseTeamType
                && room.reverseKeyCount == reverseKeyCtrl.ChoosedLvl)
           {
               CloseUI();
               return;
           }
            DanceInfo info = new DanceInfo();
            info.m_nMusicID = CSingleton<ClientRoom>.Singleton.songIdOnSetWnd;
            // Level, mode and reverse-key level are narrowed to byte for the message.
            info.m_nMusicLevel = (byte)m_GameLevelCtrl.CurrLevel;
            info.m_nMusicMode = (byte)m_ModeContentGrid.CurrDanceGameMode;
            var sceneId = m_RoomContentGrid.CurrSceneId;
            // The room info is changed locally before sending. Picking 20000 marks the room random
            // and sends scene 0; any other id clears the flag and is sent as is.
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.danceSceneRandom = 20000 == sceneId;
            info.m_nScene = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.danceSceneRandom ? 0 : sceneId;
            info.m_nReverseKey = (byte)reverseKeyCtrl.ChoosedLvl;

            CSingleton<ClientRoom>.Singleton.SendMsgChangeMusic(info, chooseTeamType);
            CloseUI();
        }

        /// <summary>
        /// Ignored while the grid is still moving. Steps to the next mode and clamps at
        /// totalModelCount. With 5 modes, a click on mode 5 gives 6, is set back to 5, and nothing
        /// but RefleshMode runs.
        /// </summary>
        private void OnClickModelBtnLeft(GameObject go)
        {            
            if (false == m_ModeContentGrid.IsEndMove)
            {
                return;
            }
            m_ModeContentGrid.CurrDanceGameMode++;
            if ((int)m_ModeContentGrid.CurrDanceGameMode > m_ModeContentGrid.totalModelCount)
            {
                m_ModeContentGrid.CurrDanceGameMode = (eDanceGameMode)m_ModeContentGrid.totalModelCount;
            }
            else
            {
                ShowCurrentTypeSong(true);
                AdjustScollViewPosition(scrollViewModel, true);
                // The broadcast reaches SelectModeRes with isResetPanel true, which rebuilds the
                // list again and refreshes the mode label and arrows.
                Messenger<bool>.Broadcast("RefreshSettingRoomSongs", true);
            }
            RefleshMode();
        }
        /// <summary>
        /// Mirror of the left handler, stepping back with Bubble as the lowest mode.
        /// </summary>
        private void OnClickModelBtnRight(GameObject go)
        {            
            if (false == m_ModeContentGrid.IsEndMove)
            {
                return;
            }
            m_ModeContentGrid.CurrDanceGameMode--;
            if (m_ModeContentGrid.CurrDanceGameMode < eDanceGameMode.Bubble)
            {
                m_ModeContentGrid.CurrDanceGameMode = eDanceGameMode.Bubble;
            }
            else
            {
                ShowCurrentTypeSong(true);
                AdjustScollViewPosition(scrollViewModel, false);
                Messenger<bool>.Broadcast("RefreshSettingRoomSongs", true);
            }
            RefleshMode();
        }

        /// <summary>
        /// Copies the mode to the level control. Only in rooms with a positive starCount does it
        /// show the star value for the current mode, level and set-window song.
        /// </summary>
        private void RefleshMode()
        {
            m_GameLevelCtrl.mode = m_ModeContentGrid.CurrDanceGameMode;
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.starCount > 0)
                MusicStarCtrl.Instance.SetStarCount(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetMusicStar(m_GameLevelCtrl.mode, m_GameLevelCtrl.CurrLevel, CSingleton<ClientRoom>.Singleton.songIdOnSetWnd));
        }


        /// <summary>
        /// Ignored while moving. The highest allowed scene is 20000 + totalRoomCount - 1. With 4
        /// rooms the ids run from 20000 to 20003, and a click on 20003 falls back to it without
        /// moving.
        /// </summary>
        private void OnClickRoomBtnLeft(GameObject go)
        {
            if (false == m_RoomContentGrid.IsEndMove)
            {
                return;
            }
            m_RoomContentGrid.CurrSceneId++;
            if (m_RoomContentGrid.CurrSceneId >= (m_RoomContentGrid.totalRoomCount
                + 20000))
            {
                m_RoomContentGrid.CurrSceneId = m_RoomContentGrid.totalRoomCount - 1 + 20000;
            }
            else
            {
                AdjustScollViewPosition(scrollViewRoom, true);
                // The broadcast reaches SelectDanceSceneRes, which updates the scene name and
                // arrow colors.
                Messenger.Broadcast("RefreshSettingRoomDanceRoomScene");
            }
        }

        /// <summary>
        /// Mirror of the left handler, with 20000 as the lowest scene id.
        /// </summary>
        private void OnClikcRoomBtnRight(GameObject go)
        {
            if (false == m_RoomContentGrid.IsEndMove)
            {
                return;
            }
            m_RoomContentGrid.CurrSceneId--;
            if (m_RoomContentGrid.CurrSceneId < 20000)
            {
                m_RoomContentGrid.CurrSceneId = 20000;
            }
            else
            {
                AdjustScollViewPosition(scrollViewRoom, false);
                Messenger.Broadcast("RefreshSettingRoomDanceRoomScene");
            }
        }

        //调整选择的场景item的tf坐标，使item移动，达到选择新场景item的目的
        private void AdjustScollViewPosition(GameObject scollViewObj, bool isLeft)
        {
            // Moving the object and the panel's clipOffset by the same amount in opposite
            // directions keeps the clip window fixed on screen while the content slides. A left
            // step moves the content 300 units left and the clip 300 right.
            if (null != scollViewObj)
            {
                Vector3 pos = scollViewObj.transform.localPosition;

                UIPanel panel = scollViewObj.GetComponent<UIPanel>();
                Vector2 offset = panel.clipOffset;                

                if (true == isLeft)
                {
                    scollViewObj.transform.localPosition = new Vector3(pos.x - offsetX, pos.y, pos.z);
                    panel.clipOffset = new Vector2(offset.x + offsetX, offset.y);
                }
                else
                {
                    scollViewObj.transform.localPosition = new Vector3(pos.x + offsetX, pos.y, pos.z);
                    panel.clipOffset = new Vector2(offset.x - offsetX, offset.y);
                }
            }
        }


        /// <summary>
        /// Switching tabs clears the search input and rebuilds the list from the top without a
        /// search filter.
        /// </summary>
        private void OnChooseHandle(int index)
        {            
            m_CurrIndex = index;            
            m_InputSearch.value = "";
            ShowCurrentTypeSong(true);
        }

        /// <summary>
        /// 选择模式结果
        /// </summary>
        private void SelectModeRes(bool isResetPanel = false)
        {
            //检测是房间的歌曲id是否是该模式下的，若不是则重置id，以免新玩家进入房间时会检测播放之前那首歌曲
            if (false == CSingleton<ClientRoom>.Singleton.CheckContainSongDataByID(CSingleton<ClientRoom>.Singleton.songIdOnSetWnd))
            {
                // 0 marks that no song is chosen in the current list.
                CSingleton<ClientRoom>.Singleton.songIdOnSetWnd = 0;
            }

            // The mode enum name serves as the localization key.
            modeNameLbl.text = Localization.Get(m_ModeContentGrid.CurrDanceGameMode.ToString());            
            m_GameLevelCtrl.mode = m_ModeContentGrid.CurrDanceGameMode;
            ShowCurrentTypeSong(isResetPanel);

            // Black marks an arrow at its limit: "right" stops at Bubble, and "left" stops at
            // totalModelCount.
            if (m_ModeContentGrid.CurrDanceGameMode <= eDanceGameMode.Bubble)
            {
                m_ModelRightBtnSpr.color = Color.black;
            }
            else
            {
                m_ModelRightBtnSpr.color = Color.white;
            }
            if ((int)m_ModeContentGrid.CurrDanceGameMode >= m_ModeContentGrid.totalModelCount)
            {
                m_ModelLeftBtnSpr.color = Color.black;
            }
            else
            {
                m_ModelLeftBtnSpr.color = Color.white;
            }
            reverseKeyCtrl.btnShowPopups.SetActive(m_ModeContentGrid.CurrDanceGameMode == eDanceGameMode.BurstAu);
        }

        /// <summary>
        /// 选择舞蹈场景完成
        /// </summary>
        private void SelectDanceSceneRes()
        {
            // The scene name comes from the scene config when it has an entry, otherwise from a
            // localization key such as DanceRoomName_20000.
            string roomName = "DanceRoomName_" + m_RoomContentGrid.CurrSceneId;
            Item_t_scene sceneConfig = Config_t_scene.Singleton.GetConfig((uint)m_RoomContentGrid.CurrSceneId);
            if (sceneConfig != null)
            {
                roomSceneNameLbl.text = sceneConfig.f_SceneName;
            }
                
            else
            {
                roomSceneNameLbl.text = Localization.Get(roomName);
            }
            
            // Black marks an arrow at its limit: "right" stops at 20000.
            if (m_RoomContentGrid.CurrSceneId <= 20000)
            {
                m_RoomRightBtnSpr.color = Color.black;
            }
            else
            {
                m_RoomRightBtnSpr.color = Color.white;
            }
            // Here the "left" limit is maxSceneId - 1, read from the grid.
            if (m_RoomContentGrid.CurrSceneId >= m_RoomContentGrid.maxSceneId - 1)
            {
                m_RoomLeftBtnSpr.color = Color.black;
            }
            else
            {
                m_RoomLeftBtnSpr.color = Color.white;
            }
        }

        /// <summary>
        /// Bound to RefreshMusicPanel; it rebuilds without a reset, so the scroll position is kept.
        /// </summary>
        private void RefresCurrPanelInfo()
        {
            ShowCurrentTypeSong(false);
        }

        /// <summary>
        /// Rebuilds RoomSetCurrSongItemData from ClientMusicPlayer. The tab picks the language (0
        /// ALL, 1 Chinese, 2 JapanessKorean, 3 EuropeAmerica, 4 Death, 5 Collect), and the mode,
        /// level and couple flag filter the list. The helper is then resized and either reset or
        /// refreshed.
        /// </summary>
        public void ShowCurrentTypeSong(bool isResetPanel, string searchTex= "")
        {
            // If the tab index matches no branch, the list stays cleared and the helper shows zero
            // items.
            CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData.Clear();

            if (0 == m_CurrIndex)
            {
                //全部
                CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData = CSingleton<ClientMusicPlayer>.Singleton.GetSetRoomSongListByLanguage(MusicLanguage.ALL, m_ModeContentGrid.CurrDanceGameMode, CurrentSoneLevel, chooseTeamType == ERoomTeamType.ERoomTeamType_Couple);
                // MusicCurrTag is handed to each row in OnInitializeItem.
                CSingleton<ClientRoom>.Singleton.MusicCurrTag = MusicLanguage.ALL;
            }
            else if (1 == m_CurrIndex)
            {
                //华语
                CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData = CSingleton<ClientMusicPlayer>.Singleton.GetSetRoomSongListByLanguage(MusicLanguage.Chinese, m_ModeContentGrid.CurrDanceGameMode, CurrentSoneLevel, chooseTeamType == ERoomTeamType.ERoomTeamType_Couple);
                CSingleton<ClientRoom>.Singleton.MusicCurrTag = MusicLanguage.Chinese;
            }
            else if (2 == m_CurrIndex)
            {
                //日系
                CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData = CSingleton<ClientMusicPlayer>.Singleton.GetSetRoomSongListByLanguage(MusicLanguage.JapanessKorean, m_ModeContentGrid.CurrDanceGameMode, CurrentSoneLevel, chooseTeamType == ERoomTeamType.ERoomTeamType_Couple);
                CSingleton<ClientRoom>.Singleton.MusicCurrTag = MusicLanguage.JapanessKorean;
            }
            else if (3 == m_CurrIndex)
            {
                //欧美
                CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData = CSingleton<ClientMusicPlayer>.Singleton.GetSetRoomSongListByLanguage(MusicLanguage.EuropeAmerica, m_ModeContentGrid.CurrDanceGameMode, CurrentSoneLevel, chooseTeamType == ERoomTeamType.ERoomTeamType_Couple);
                CSingleton<ClientRoom>.Singleton.MusicCurrTag = MusicLanguage.EuropeAmerica;
            }
            else if (4 == m_CurrIndex)
            {
                //电音
                CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData = CSingleton<ClientMusicPlayer>.Singleton.GetSetRoomSongListByLanguage(MusicLanguage.Death, m_ModeContentGrid.CurrDanceGameMode, CurrentSoneLevel, chooseTeamType == ERoomTeamType.ERoomTeamType_Couple);
                CSingleton<ClientRoom>.Singleton.MusicCurrTag = MusicLanguage.Death;
            }
            else if (5 == m_CurrIndex)
            {
                //合集
                CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData = CSingleton<ClientMusicPlayer>.Singleton.GetSetRoomSongListByLanguage(MusicLanguage.Collect, m_ModeContentGrid.CurrDanceGameMode, CurrentSoneLevel, chooseTeamType == ERoomTeamType.ERoomTeamType_Couple);
                CSingleton<ClientRoom>.Singleton.MusicCurrTag = MusicLanguage.Collect;
            }

            // The filter runs only when searchTex is non-empty, but it matches against
            // m_InputSearch.value; OnClickSearch passes that same value.
            if (!string.IsNullOrEmpty(searchTex))
            {
                var list = new List<SongItemData>();
                for (int i = 0, length = CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData.Count; i < length; i++)
                {
                    var item = CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData[i];
                    if (item.musicConfig != null)
                    {
                        // Case-insensitive substring match on the singer or song name, so the
                        // input "ab" matches a name "Abc".
                        if (item.musicConfig.f_Singer_old.ToLowerInvariant().Contains(m_InputSearch.value.ToLowerInvariant())
                        || item.musicConfig.f_Name_old.ToLowerInvariant().Contains(m_InputSearch.value.ToLowerInvariant()))
                        {
                            list.Add(item);
                        }
                    }
                }

                // A filtered list always restarts at the top, whatever the caller asked for.
                isResetPanel = true;
                CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData = list;
            }

            int count = CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData.Count;
            // The range is set first so both the reset and the update see the new count.
            m_UIWrapContentHelper.SetItemRange(count);
            if (isResetPanel)
            {
                m_UIWrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                m_UIWrapContentHelper.UpdateAllItem();
            }

            // The hint appears only for a search that found nothing; a tab that is empty without a
            // search shows no hint.
            m_SearchNull.SetActive(isSearch && count == 0);
        }

        /// <summary>
        /// Distance, in local units, that each arrow click or auto-select step slides a grid.
        /// </summary>
        private int offsetX = 300;

        /// <summary>
        /// wrapIndex picks the row cell, which receives the index range along with the whole
        /// current list, the tag and the search flag.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {            
            m_ListCellSongRow[wrapIndex].InitData(minIndex, maxIndex, CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData, this, uiScrollView
                , eSongPanel.RoomSettingPanel, CSingleton<ClientRoom>.Singleton.MusicCurrTag, isSearch);
        }
        /// <summary>
        /// Gathers the music configs of the current list, skipping items without one, and lets
        /// ClientRoom.RandomSong choose. A null or empty list passes an empty list.
        /// </summary>
        public Item_t_music RandomSongConfig()
        {
            List<Item_t_music> lsMusicConfig = new List<Item_t_music>();
            if (null != CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData
                && CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData.Count > 0)
            {
                for (int i = 0; i < CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData.Count; i++)
                {
                    var temp = CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData[i].musicConfig;
                    if (null != temp)
                    {
                        lsMusicConfig.Add(CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData[i].musicConfig);
                    }
                }
            }
            return CSingleton<ClientRoom>.Singleton.RandomSong(lsMusicConfig);
        }

        /// <summary>
        /// Draws an integer in [0, Count) and returns the item whose index field equals it, or null
        /// if none matches. With 10 items it draws 0 to 9; with an empty list the loop never runs
        /// and the result is null.
        /// </summary>
        public SongItemData RandomSongItemData()
        {
            if (null != CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData)
            {
                int index = Random.Range(0, CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData.Count);
                for (int i = 0, count = CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData.Count; i < count; i++)
                {
                    if (CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData[i].index.Equals(index))
                    {                        
                        return CSingleton<ClientRoom>.Singleton.RoomSetCurrSongItemData[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Level currently chosen in the level control; it is used as the level filter when
        /// building the list.
        /// </summary>
        public ClientData.SongLevel CurrentSoneLevel
        {
            get { return m_GameLevelCtrl.CurrLevel; }
        }

        public eDanceGameMode CurrDanceGameMode
        {
            get { return m_ModeContentGrid.CurrDanceGameMode; }
        }

        /// <summary>
        /// Meet rooms cannot edit their room info; other rooms open the room-info window.
        /// </summary>
        private void OnClickRoomNameBg(GameObject go)
        {
            if(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Meet) return;
            UIManager.ShowUISync(UIFlag.ui_waite_room,UIFlag.ui_set_roominfo, UIFlag.none);
        }

        /// <summary>
        /// Switching to common play rebuilds the list without the couple filter.
        /// </summary>
        private void OnCommonToggleChange()
        {
            if(toggle_Common.value && chooseTeamType != ERoomTeamType.ERoomTeamType_None)
            {
                chooseTeamType = ERoomTeamType.ERoomTeamType_None;
                ShowCurrentTypeSong(true);
            }
        }
        /// <summary>
        /// Switching to couple play rebuilds the list with the couple filter.
        /// </summary>
        private void OnCoupleToggleChange()
        {
            if(toggle_Couple.value && chooseTeamType != ERoomTeamType.ERoomTeamType_Couple)
            {
                chooseTeamType = ERoomTeamType.ERoomTeamType_Couple;
                ShowCurrentTypeSong(true);
            }
        }


        /// <summary>
        /// isSearch follows whether the input is non-empty. An empty search rebuilds the unfiltered
        /// list without resetting the panel.
        /// </summary>
        private void OnClickSearch(GameObject go)
        {
            isSearch = !string.IsNullOrEmpty(m_InputSearch.value);
            ShowCurrentTypeSong(false, m_InputSearch.value);
        }
        /// <summary>
        /// Clears the input and the search flag, then rebuilds the unfiltered list in place.
        /// </summary>
        private void OnClickSearchClear(GameObject go)
        {
            m_InputSearch.value = "";
            isSearch = false;
            ShowCurrentTypeSong(false);
        }
        /// <summary>
        /// Shows the clear button only while the input has text.
        /// </summary>
        private void InputSearchChanged()
        {
            m_BtnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
        }
    }
}
