/*
 * Drives the music-player window. It lists songs from the shared ClientMusicPlayer singleton in a
 * recycled wrap-content list, filters them by language tab and search text, and plays, pauses,
 * skips and seeks the BGM audio channel. Song data, the selection, the language index and the play
 * mode all live in the singleton, so they outlast the window. The window itself keeps only the
 * elapsed and total seconds behind the progress display. On show, the row prefab is loaded if
 * needed, and one frame later the current tab is chosen, which refills the list. A once-per-second
 * TimeCountDown coroutine advances the time and slider, and at the song's end it takes the same
 * path as the right button.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Messenger;
using System.Collections;
using System.Globalization;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public sealed class UI_MusicPLayerWnd : UIWndBase
    {
        [SerializeField]
        private GameObject goBackBtnObj;
        [SerializeField]
        private UI_TagManager tagManager;

        /// <summary>
        /// Recycles a fixed set of row cells, and OnInitializeItem fills each visible row from the
        /// singleton's current list.
        /// </summary>
        [SerializeField]
        private UIWrapContentHelper wrapContentHelper;
        [SerializeField]
        private GameObject forwardSongBtnObj;
        [SerializeField]
        private GameObject palyBtnObj;
        [SerializeField]
        private GameObject afterBtnObj;

        [SerializeField]
        private UILabel songNameLbl;
        [SerializeField]
        private UILabel songTimeLbl;

        [SerializeField]
        private UISlider songSlider;
        [SerializeField]
        private GameObject sliderThumb;
        [SerializeField]
        private GameObject collectBtnObj;
        [SerializeField]
        private GameObject playModeBtnObj;

        [SerializeField]
        private GameObject m_BtnSearch;
        [SerializeField]
        private GameObject m_BtnSearchClear;
        [SerializeField]
        private UIInput m_InputSearch;
        [SerializeField]
        private GameObject m_SearchNull;

        /// <summary>
        /// The cell last marked as playing. RefreshItem calls SetItemStatus on the old cell before
        /// replacing it, and SongClicked then calls it on the new one.
        /// </summary>
        [HideInInspector]
        public UI_Cell_SongItem currSelectSongItem;
        /// <summary>
        /// Handle to the loaded row prefab. It is created only when the wrap helper has no prefab
        /// yet, and it is released and nulled on hide.
        /// </summary>
        private NGUIAssetItem m_asset;

        private UIScrollView uiScrollView;

        /// <summary>
        /// 当前歌曲播放总时长
        /// </summary>
        private float currSongDuration = 0;
        /// <summary>
        /// 已经播放歌曲时间
        /// </summary>
        private float hadPassDuration = 0;

        /// <summary>
        /// True while the slider is held, so TimeCountDown stops overwriting the value the user is
        /// dragging.
        /// </summary>
        private bool isPressSlider = false;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_music_player;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            CSingleton<ClientMusicPlayer>.Singleton.ClearCurrSongData();

            UIEventListener.Get(goBackBtnObj).onClick = OnClickBackBtn;
            UIEventListener.Get(palyBtnObj).onClick = OnClickPlayBtn;
            UIEventListener.Get(forwardSongBtnObj).onClick = OnClickLeftBtn;
            UIEventListener.Get(afterBtnObj).onClick = OnClickRightBtn;
            UIEventListener.Get(playModeBtnObj).onClick = OnClickPlayModeBtn;
            // Dragging the thumb and pressing or releasing the slider both seek the BGM to the
            // slider position through SetSlider.
            UIEventListener.Get(sliderThumb).onDrag = OnDragSliderThumb;
            UIEventListener.Get(songSlider.gameObject).onPress = OnPressSlider;

            wrapContentHelper.onInitItem = OnInitializeItem;
            tagManager.onChooseHandle += OnChooseHandle;
            EventDelegate.Set(m_InputSearch.onChange, InputSearchChanged);
            UIEventListener.Get(m_BtnSearch).onClick = OnClickSearch;
            UIEventListener.Get(m_BtnSearchClear).onClick = OnClickSearchClear;
            m_InputSearch.defaultText = Localization.Get("请输入歌手名或歌曲名");

            // Runs once so the clear button starts hidden while the input is empty.
            InputSearchChanged();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Hides each song cell and empties the singleton's cell list. The countdown is stopped
            // in between, so it no longer writes to the labels while the window is hidden.
            for (int i = 0, count = CSingleton<ClientMusicPlayer>.Singleton.SongItemList.Count; i < count; i++)
            {
                CSingleton<ClientMusicPlayer>.Singleton.SongItemList[i].HideUI();
            }
            StopCoroutine("TimeCountDown");
            CSingleton<ClientMusicPlayer>.Singleton.SongItemList.Clear();

            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // An index of -1 means no tab has been chosen yet. It defaults to tab 4 (the
            // Default-language list) when that list has songs, and otherwise to tab 0 (all songs).
            if (-1 == CSingleton<ClientMusicPlayer>.Singleton.currLanguageIndex)
            {
                List<SongItemData> tmpList = CSingleton<ClientMusicPlayer>.Singleton.GetBGMDataListByLanguage(MusicLanguage.Default);
                CSingleton<ClientMusicPlayer>.Singleton.currLanguageIndex = tmpList.Count > 0 ? 4 : 0;
            }
            if (null == uiScrollView)
            {
                // The scroll view is looked up once, on the wrap helper's parent, and then cached.
                uiScrollView = wrapContentHelper.transform.parent.gameObject.GetComponent<UIScrollView>();
            }

            RefreshSongInfo();
            RefresBGMPlayMode();

            // The coroutine runs on GameDefine.Mono, so StopCoroutine calls made on this window do
            // not affect it.
            GameDefine.Mono.StartCoroutine(OnShowWndAsync());
            tagManager.SetSelectedIndex(CSingleton<ClientMusicPlayer>.Singleton.currLanguageIndex);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Song selection reaches SongClicked through this message. RemoveMessage must detach
            // the same three handlers.
            Messenger<UI_Cell_SongItem>.AddListener("RefreshMusicPlayerSongInfos", SongClicked);    //修改UI，同时修改音乐
            Messenger.AddListener("StartCountDown", RefreshPlayBtnState);
            Messenger.AddListener("RefreshMusicPanel", RefreshMusicPanel);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<UI_Cell_SongItem>.RemoveListener("RefreshMusicPlayerSongInfos", SongClicked);    //修改UI，同时修改音乐
            Messenger.RemoveListener("StartCountDown", RefreshPlayBtnState);
            Messenger.RemoveListener("RefreshMusicPanel", RefreshMusicPanel);
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Fills the row at wrapIndex from the singleton's current filtered list, passing on
            // the min and max indices from the wrap helper.
            CSingleton<ClientMusicPlayer>.Singleton.listCellSongRow[wrapIndex].InitData(minIndex, maxIndex, CSingleton<ClientMusicPlayer>.Singleton.currBGMDataList, this, uiScrollView, eSongPanel.MusicPlayerPanel, MusicLanguage.Max, false);
        }

        private void OnChooseHandle(int index)
        {
            CSingleton<ClientMusicPlayer>.Singleton.currLanguageIndex = index;
            // Changing tab clears the search text and resets the scroll position, so each tab
            // starts unfiltered and at the top.
            m_InputSearch.value = "";
            ShowCurrentTypeSong(true);
        }

        private IEnumerator OnShowWndAsync()
        {
            // The row prefab is loaded only when the wrap helper has none. Each created row that
            // has a UI_Cell_SongRow is registered with the singleton and stores its song cells for
            // this panel.
            if (!wrapContentHelper.WasInitPrefab)
            {
                m_asset = new NGUIAssetItem(UIID, "ui_music_cell_row");
                m_asset.Load(() => {
                    GameObject prefab = m_asset.Prefab as GameObject;
                    if (null != prefab)
                    {
                        List<GameObject> cellList = wrapContentHelper.PrepareCell(prefab);
                        for (int i = 0; i < cellList.Count; i++)
                        {
                            UI_Cell_SongRow cellRow = cellList[i].GetComponent<UI_Cell_SongRow>();
                            if (null != cellRow)
                            {
                                CSingleton<ClientMusicPlayer>.Singleton.listCellSongRow.Add(cellRow);
                                cellRow.SavaSongItem(eSongPanel.MusicPlayerPanel);
                            }
                        }
                    }
                });
            }

            // Waits one frame before choosing the tab and marking the window ready.
            yield return null;

            //根据点歌界面，选择默认界面================================
            int tmpLanguageIndex = CSingleton<ClientMusicPlayer>.Singleton.currLanguageIndex < 0 ? 0 : CSingleton<ClientMusicPlayer>.Singleton.currLanguageIndex;
            OnChooseHandle(tmpLanguageIndex);
            RefreshPlayBtnState();
            ReadyShow = true;
        }

        private void RefreshMusicPanel()
        {
            ShowCurrentTypeSong(false);
        }
        //刷新界面2,一般用于搜索
        private void ShowCurrentTypeSong(bool isResetPanel)
        {
            // Maps the tab index to a list source: 0 all, 1 Chinese, 2 JapanessKorean, 3
            // EuropeAmerica, 4 Default, 5 the new-song list, each filtered by the search text. Any
            // other index leaves the current list as it is.
            int currIndex = CSingleton<ClientMusicPlayer>.Singleton.currLanguageIndex;
            if (0 == currIndex)
            {
                CSingleton<ClientMusicPlayer>.Singleton.RefreshCurrBGMDataList(MusicLanguage.ALL, m_InputSearch.value);
            }
            else if (1 == currIndex)
            {
                CSingleton<ClientMusicPlayer>.Singleton.RefreshCurrBGMDataList(MusicLanguage.Chinese, m_InputSearch.value);
            }
            else if (2 == currIndex)
            {
                CSingleton<ClientMusicPlayer>.Singleton.RefreshCurrBGMDataList(MusicLanguage.JapanessKorean, m_InputSearch.value);
            }
            else if (3 == currIndex)
            {
                CSingleton<ClientMusicPlayer>.Singleton.RefreshCurrBGMDataList(MusicLanguage.EuropeAmerica, m_InputSearch.value);
            }
            else if (4 == currIndex)
            {
                CSingleton<ClientMusicPlayer>.Singleton.RefreshCurrBGMDataList(MusicLanguage.Default, m_InputSearch.value);
            }
            else if (5 == currIndex)
            {
                CSingleton<ClientMusicPlayer>.Singleton.GetNewBGMDataList(m_InputSearch.value);
            }

            int count = CSingleton<ClientMusicPlayer>.Singleton.currBGMDataList.Count;
            wrapContentHelper.SetItemRange(count);
            // True repositions the list from the top, as on a tab change or search. False only
            // redraws rows in place, as RefreshMusicPanel does.
            if (isResetPanel)
            {
                wrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                wrapContentHelper.UpdateAllItem();
            }

            // The no-results hint shows only when a search term is present and nothing matched, so
            // an empty tab with no term shows no hint.
            m_SearchNull.SetActive(!string.IsNullOrEmpty(m_InputSearch.value) && count == 0);
        }

        /// <summary>
        /// 歌曲点击后事件
        /// </summary>
        /// <param name="cellItem"></param>
        private void SongClicked(UI_Cell_SongItem cellItem)
        {
            // Sets the song data and starts it, swaps the highlighted cell, refreshes the new
            // cell, and plays the BGM source. The play-button refresh then restarts the countdown.
            RefreshSongItemData(cellItem.currSongData);
            RefreshItem(cellItem);
            currSelectSongItem.SetItemStatus();
            AudioManager.GetAudioSource(eAudioChannel.BGM).Play();
            RefreshPlayBtnState();
            StartCountDown();
        }

        private void RefreshUIInfo(UI_Cell_SongItem cellItem)
        {
            // Same steps as SongClicked, but without the explicit Play call, the button refresh or
            // the countdown.
            RefreshSongItemData(cellItem.currSongData);
            RefreshItem(cellItem);
            currSelectSongItem.SetItemStatus();
        }

        private void RefreshItem(UI_Cell_SongItem cellItem)
        {
            // A null cell is ignored, and the current selection is kept.
            if (null != cellItem)
            {
                if (null != currSelectSongItem)
                {
                    currSelectSongItem.SetItemStatus();
                }
                currSelectSongItem = cellItem;
            }
        }

        private void RefreshSongItemData(SongItemData itemData)
        {
            // Only one song stays selected, because every flag is cleared before the new one is
            // set. With null data nothing plays, but the labels are still refreshed.
            if (itemData != null)
            {
                CSingleton<ClientMusicPlayer>.Singleton.ResetAllSongDataSelectState();
                itemData.isSelected = true;
                CSingleton<ClientMusicPlayer>.Singleton.currSongItemData = itemData;
                CSingleton<ClientMusicPlayer>.Singleton.PlaySelectSong();
            }
            RefreshSongInfo();
        }

        private void RefreshSongInfo(bool isStartTime = false)
        {
            if (CSingleton<ClientMusicPlayer>.Singleton.currSongItemData != null)
            {
                Item_t_music tmpMusic = CSingleton<ClientMusicPlayer>.Singleton.currSongItemData.musicConfig;
                // A music id of 0 counts as no song, and the labels are left untouched.
                if (tmpMusic != null && tmpMusic.f_MusicId != 0)
                {
                    songNameLbl.text = tmpMusic.f_Name_old;
                    // A positive recordTime is a saved position. It is used once and then cleared,
                    // and otherwise the position is read from the BGM audio source.
                    if (CSingleton<ClientMusicPlayer>.Singleton.recordTime > 0)
                    {
                        hadPassDuration = CSingleton<ClientMusicPlayer>.Singleton.recordTime;
                        CSingleton<ClientMusicPlayer>.Singleton.recordTime = 0;
                    }
                    else
                    {
                        hadPassDuration = AudioManager.GetAudioTime(eAudioChannel.BGM);
                    }
                    // f_Time is parsed with the invariant culture, so "215.5" reads the same in
                    // every locale. A malformed value throws.
                    currSongDuration = float.Parse(CSingleton<ClientMusicPlayer>.Singleton.currSongItemData.musicConfig.f_Time, CultureInfo.InvariantCulture);
                    if (currSongDuration.Equals(0))
                    {
                        currSongDuration = float.Parse(CSingleton<ClientMusicPlayer>.Singleton.currSongItemData.musicConfig.f_Time, CultureInfo.InvariantCulture);
                        CSingleton<ClientMusicPlayer>.Singleton.currSongTimeLength = currSongDuration;
                   }
                    // Example: 75.4 s played of a 200 s song gives a slider value of 0.377 and the
                    // label 01:15/03:20.
                    songSlider.value = hadPassDuration / currSongDuration;
                    songTimeLbl.text = string.Format("{0:D2}:{1:D2}/{2:D2}:{3:D2}", (int)hadPassDuration / 60, (int)hadPassDuration % 60, (int)currSongDuration / 60, (int)currSongDuration % 60);
                }
                // The countdown is restarted here only when the caller passes true.
                if (isStartTime)
                {
                    StartCountDown();
                    RefreshPlayBtnState();
                }
            }
        }

        /// <summary>
        /// 开始计时
        /// </summary>
        public void StartCountDown()
        {
            // Stopping by name first keeps a single countdown running. Starting by string lets the
            // string-based StopCoroutine find it.
            StopCoroutine("TimeCountDown");
            StartCoroutine("TimeCountDown");
        }

        /// <summary>
        /// 歌曲播放倒计时
        /// </summary>
        /// <returns></returns>
        private IEnumerator TimeCountDown()
        {
            // Adds one second per tick instead of reading the audio clock, and leaves the slider
            // alone while it is held. Once elapsed reaches the length, the song is marked over,
            // the button is refreshed, the next song is chosen, and the loop ends.
            while (true)
            {
                yield return new WaitForSeconds(1);
                hadPassDuration++;

                ShowTimeDown();
                if (!isPressSlider)
                {
                    songSlider.value = (hadPassDuration / currSongDuration);
                }

                if (hadPassDuration >= currSongDuration)
                {
                    CSingleton<ClientMusicPlayer>.Singleton.isOverCurrSong = true;
                    RefreshPlayBtnState();
                    AfterOverCurrSongHandle();
                    break;
                }
            }
        }

        private void OnPressSlider(GameObject go, bool state)
        {
            isPressSlider = state;
            SetSlider();
        }

        private void OnDragSliderThumb(GameObject go, Vector2 vec2)
        {
            SetSlider();
        }

        private void SetSlider()
        {
            // Seeks to the slider fraction times the length. For example, 0.5 of a 240 s song
            // seeks to 120 s, and the elapsed time and label are updated to match.
            AudioManager.SetAudioTime(eAudioChannel.BGM, songSlider.value * currSongDuration);
            hadPassDuration = songSlider.value * currSongDuration;
            ShowTimeDown();
        }

        /// <summary>
        /// 计时显示
        /// </summary>
        private void ShowTimeDown()
        {
            songTimeLbl.text = string.Format("{0:D2}:{1:D2}/{2:D2}:{3:D2}", (int)hadPassDuration / 60, (int)hadPassDuration % 60, (int)currSongDuration / 60, (int)currSongDuration % 60);
        }
        public void ResetData()
        {
            // Zeroes the elapsed time and the slider, but leaves the time label as it is.
            hadPassDuration = 0;
            songSlider.value = 0;
        }

        private void OnClickPlayBtn(GameObject go)
        {
            // Pauses while playing. While stopped, it resumes only if the current song has not run
            // out, so a finished song is not restarted by this button.
            if (AudioManager.GetAudioSource(eAudioChannel.BGM).isPlaying)
            {
                AudioManager.PauseBGM();
            }
            else if (!CSingleton<ClientMusicPlayer>.Singleton.isOverCurrSong)
            {
                AudioManager.RePlayBGM();
            }
            RefreshPlayBtnState();
        }

        /// <summary>
        /// 刷新播放按钮 
        /// </summary>
        private void RefreshPlayBtnState()
        {
            // Shows "pause" while playing and "right" otherwise. The countdown follows the
            // playback state, so the timer does not advance while paused.
            palyBtnObj.GetComponent<UISprite>().spriteName = AudioManager.GetAudioSource(eAudioChannel.BGM).isPlaying ? "pause" : "right";
            if (AudioManager.GetAudioSource(eAudioChannel.BGM).isPlaying)
            {
                StartCountDown();
            }
            else
            {
                StopCoroutine("TimeCountDown");
            }
        }

        private void OnClickBackBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// 点击左边按钮的时候
        /// </summary>
        /// <param name="go"></param>
        private void OnClickLeftBtn(GameObject go)
        {
            // Left asks SwitchBGMConfig for the song with true and right with false. A null result
            // does nothing.
            SongItemData itemData = CSingleton<ClientMusicPlayer>.Singleton.SwitchBGMConfig(true);
            PlayPreNextSong(itemData);
        }

        /// <summary>
        /// 点击右边按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnClickRightBtn(GameObject go)
        {
            SongItemData itemData = CSingleton<ClientMusicPlayer>.Singleton.SwitchBGMConfig(false);
            PlayPreNextSong(itemData);
        }

        private void PlayPreNextSong(SongItemData itemData)
        {
            if (itemData != null)
            {
                // Clears the song-over flag so the play button can resume again. A song with a
                // cell goes through SongClicked to be highlighted, and otherwise the data is set
                // and played directly.
                CSingleton<ClientMusicPlayer>.Singleton.isOverCurrSong = false;
                CSingleton<ClientMusicPlayer>.Singleton.UnSelectAllSongItem();

                UI_Cell_SongItem tmpUI_Cell_SongItem = CSingleton<ClientMusicPlayer>.Singleton.GetSongItemById(itemData.musicConfig.f_MusicId);
                if (null != tmpUI_Cell_SongItem)
                {
                    SongClicked(tmpUI_Cell_SongItem);
                }
                else
                {
                    RefreshSongItemData(itemData);
                    AudioManager.GetAudioSource(eAudioChannel.BGM).Play();
                    RefreshPlayBtnState();
                    StartCountDown();
                }
            }
        }

        private void RefresBGMPlayMode()
        {
            // Play modes 0, 1 and 2 pick the sprites shunxubofang, suijibofang and danquxunhuan,
            // and any other value shows the first.
            string spriteName = "shunxubofang";
            if (CSingleton<ClientMusicPlayer>.Singleton.bgmPlayMode == 1)
            {
                spriteName = "suijibofang";
            }
            else if (CSingleton<ClientMusicPlayer>.Singleton.bgmPlayMode == 2)
            {
                spriteName = "danquxunhuan";
            }
            playModeBtnObj.GetComponent<UISprite>().spriteName = spriteName;
        }

        private void OnClickPlayModeBtn(GameObject go)
        {
            // Cycles the play mode 0 → 1 → 2 → 0.
            CSingleton<ClientMusicPlayer>.Singleton.bgmPlayMode += 1;
            if (CSingleton<ClientMusicPlayer>.Singleton.bgmPlayMode > 2)
            {
                CSingleton<ClientMusicPlayer>.Singleton.bgmPlayMode = 0;
            }
            RefresBGMPlayMode();
        }

        private void AfterOverCurrSongHandle()
        {
            //****************未作区分，暂时只支持顺序播放****************
            OnClickRightBtn(null);
        }
        private void OnClickSearch(GameObject go)
        {
            ShowCurrentTypeSong(true);
        }

        private void OnClickSearchClear(GameObject go)
        {
            // Empties the search and refills the current tab from the top.
            m_InputSearch.value = "";
            ShowCurrentTypeSong(true);
        }

        void InputSearchChanged()
        {
            // Only toggles the clear button. Typing does not refilter the list; that happens on
            // the search button, a tab change or a clear.
            m_BtnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
        }
    }
}
