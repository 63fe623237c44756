/*
 * Shows the song list of one album, which arrives as ExData. OnShowWnd reads the album's songs
 * from config, loads the background and cover images, and asks the server for per-song results.
 * Those results are matched to songs by order index, and then ResetSongs loads each song's music
 * data, works out how far the list is unlocked, fills reused or new song widgets and scrolls
 * toward the last unlocked song. Clicking an unlocked song swaps the list for the info widget,
 * whose OnHide brings the list back. Closing returns to the album view of the theme that holds
 * this album, and OnHideWnd releases every image and music asset loaded during the show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dance;
using Dance.MusicTool;
using Modules.UI;
using UnityEngine;
using Common;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_StarlightTheatreSongWnd : UI_AutoSortDepthWnd
    {
        private const string BackgroundImage = "bg_starlight_theatre2";

        [SerializeField]
        private UIPanel m_panel;
        [SerializeField]
        private GameObject m_buttonClose;
        [SerializeField]
        private UIScrollView m_scroll;
        [SerializeField]
        private UIGrid m_grid;
        [SerializeField]
        private UI_StarlightTheatreSongWidget m_widgetTemplate;
        [SerializeField]
        private UITexture m_textureBackground;
        [SerializeField]
        private BackAndForthWindow m_animMainWnd;
        [SerializeField]
        private UIProgressBar m_scrollBar;
        [SerializeField]
        private GameObject m_objSongs;
        [SerializeField]
        private UI_StarlightTheatreSongInfoWidget m_songInfoWidget;
        [SerializeField]
        private UITexture m_textureAlbumIcon;

        /// <summary>
        /// Album passed in through ExData on show; its id drives the song query, the server request
        /// and the theme lookup on close.
        /// </summary>
        private Item_t_perform_album m_configAlbum;
        /// <summary>
        /// The album's songs in config order; position i in this list is the widget position and
        /// the value compared against the last unlocked index.
        /// </summary>
        private List<Item_t_perform_music> m_configSongs;

        public UI_StarlightTheatreSongInfoWidget SongInfoWidget
        {
            get
            {
                return this.m_songInfoWidget;
            }
        }

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_starlight_theatre_song;
            }
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();

            // When the info widget hides, the song list reappears and the close button is bound
            // again.
            this.m_songInfoWidget.OnHide = this.ShowSongs;

            // Init SafeArea
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"),
                ESafeArea.Right,
                new List<string>()
                {
                    { "CurrencyRoot/Sprite_TopCurrencyBG" },
                });
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"),
                ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_LeftCenter"),
                ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_17/Anchor_RightCenter"),
                ESafeArea.Right);
        }

        private List<UI_StarlightTheatreSongWidget> m_widgets = new List<UI_StarlightTheatreSongWidget>();
        /// <summary>
        /// Server results keyed by f_MusicIndex; a song with no matching server entry is stored as
        /// null and counts as having no record.
        /// </summary>
        private Dictionary<uint, PerformMusicInfo> m_songsInfo = new Dictionary<uint, PerformMusicInfo>();
        private List<Common.MainImageAssetItem> m_imageAssets = new List<Common.MainImageAssetItem>();
        /// <summary>
        /// Music data keyed by f_MusicID, filled by the load callbacks in ResetSongs and read by
        /// GetLastUnlockIndex.
        /// </summary>
        private Dictionary<uint, MusicData> m_dictMusicData = new Dictionary<uint, MusicData>();
        private List<MusicDataAssetItem> m_listMusicAssets = new List<MusicDataAssetItem>();

        private void ShowSongs()
        {
            // Bound each time the list is shown, so the close button closes this window.
            UIEventListener.Get(this.m_buttonClose).onClick = this.OnClickClose;
            this.m_objSongs.SetActive(true);
        }

        private void HideSongs()
        {
            this.m_objSongs.SetActive(false);
        }

        private void OnClickClose(GameObject go)
        {
            // This window is hidden first; the album view is reopened only when the theatre window
            // is not already showing.
            UIManager.HideUIWnd(this.UIFlag);

            if (!UIManager.IsUIShowing(UIFlag.ui_starlight_theatre))
            {
                Item_t_perform_theme theme = null;
                for(int i = 0; i < Config_t_perform_theme.Singleton.Array.Length; ++i)
                {
                    var item = Config_t_perform_theme.Singleton.Array[i];
                    // The first theme whose f_AlbumList contains this album's id is the one
                    // reopened.
                    if(Array.FindIndex(GameHelper.ParseUIntArray(item.f_AlbumList), a => a == this.m_configAlbum.f_AlbumID) > -1)
                    {
                        theme = item;
                        break;
                    }
                }

                if(theme != null)
                {
                    UI_StarlightTheatreWnd.OpenAlbums(theme);
                }
                else
                {
                    Debug.LogError("Item_t_perform_theme not exits, album id: " + this.m_configAlbum.f_AlbumID);
                }
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            this.m_configAlbum = (Item_t_perform_album)wndData.ExData;

            // Read before the server request is sent, because the reply handler walks this list to
            // match results.
            this.m_configSongs = Config_t_perform_music.Singleton.GetMusicsByAlbum((int)this.m_configAlbum.f_AlbumID);

            base.OnShowWnd(wndData);

            var assetBG = new Common.MainImageAssetItem("UI_BG/", UI_StarlightTheatreSongWnd.BackgroundImage, true, false);
            this.m_imageAssets.Add(assetBG);
            assetBG.Load(() =>
            {
                this.m_textureBackground.mainTexture = assetBG.TexObject;
            });

            var assetAlbumIcon = new Common.MainImageAssetItem("StarlightTheatre/AlbumIcon/",
                this.m_configAlbum.f_AlbumCover, true, false);
            this.m_imageAssets.Add(assetAlbumIcon);
            assetAlbumIcon.Load(() =>
            {
                this.m_textureAlbumIcon.mainTexture = assetAlbumIcon.TexObject;
            });

            AppInterface.ClientHandle.SendMsg_Perform_GetMusicInfo((short)this.m_configAlbum.f_AlbumID, r =>
            {
                // Unity's overloaded == reports a destroyed component as null, so a reply that
                // arrives after the window is gone is ignored.
                if (this == null)
                {
                    return;
                }

                this.m_songsInfo.Clear();

                for (int i = 0; i < this.m_configSongs.Count; ++i)
                {
                    var orderID = this.m_configSongs[i].f_MusicIndex;
                    PerformMusicInfo info = null;
                    // For each song, the first server entry with an equal m_nOrderID wins; no
                    // match leaves info as null.
                    for (int j = 0; j < r.m_listInfos.Length; ++j)
                    {
                        if (r.m_listInfos[j].m_nOrderID == orderID)
                        {
                            info = r.m_listInfos[j];
                            break;
                        }
                    }
                    this.m_songsInfo[orderID] = info;
                }

                // Widgets are only built once server data is present, because the unlock rule
                // needs it.
                this.StartCoroutine(this.ResetSongs());
            });

            ShowSongs();
            // The info widget is hidden so each show starts on the song list.
            this.m_songInfoWidget.Show = false;
        }

        private IEnumerator ResetSongs()
        {
            this.m_animMainWnd.Show();

            // This is the same list object as the field, so OnHideWnd destroys whatever the
            // callbacks add here.
            var listMusicAssets = this.m_listMusicAssets;
            listMusicAssets.Clear();
            this.m_dictMusicData.Clear();

            // Counts finished load callbacks; the loop below yields one frame at a time until
            // every song has reported.
            var loadedCount = 0;
            for (int i = 0; i < this.m_configSongs.Count; ++i)
            {
                var config = this.m_configSongs[i];
                BaseDance.LoadMusicData(config.f_MusicID, (asset, musicData) =>
                {
                    ++loadedCount;
                    listMusicAssets.Add(asset);
                    this.m_dictMusicData[config.f_MusicID] = musicData;
                });
            }
            while(loadedCount < this.m_configSongs.Count)
            {
                yield return null;
            }

            var lastUnlockIndex = this.GetLastUnlockIndex();

            for (int i = 0; i < this.m_configSongs.Count; ++i)
            {
                var config = this.m_configSongs[i];
                var musicData = this.m_dictMusicData[config.f_MusicID];
                UI_StarlightTheatreSongWidget wg;
                var data = this.m_songsInfo[config.f_MusicIndex];
                // Songs at or before the last unlocked position are unlocked, e.g. a
                // lastUnlockIndex of 2 unlocks positions 0 to 2.
                bool unlocked = i <= lastUnlockIndex;

                // Widgets from earlier shows are reused by position; only missing ones are
                // instantiated under the grid.
                if (i < this.m_widgets.Count)
                {
                    wg = this.m_widgets[i];
                }
                else
                {
                    wg = this.m_widgetTemplate.Instantiate<UI_StarlightTheatreSongWidget>(m_grid.transform);
                    this.m_widgets.Add(wg);
                }

                wg.Show = true;

                wg.Reset(config, this.m_panel, this.m_scroll, this.m_grid, config.f_MusicIndex, data, unlocked, musicData);

                wg.OnClickEvent = this.OnClickSongWidget;
            }

            // Leftover widgets from an album with more songs are hidden, not destroyed.
            for (int i = this.m_configSongs.Count; i < this.m_widgets.Count; ++i)
            {
                this.m_widgets[i].Show = false;
            }

            m_grid.repositionNow = true;

            yield return new WaitForSeconds(0.2f);
            const float size = 5f;
            // Places the last unlocked song in a window of 5 rows; Mathf.Lerp clamps t to 0..1.
            // With 10 songs and a lastUnlockIndex of 7, t = (7 - 5 + 1) / 5 = 0.6. A
            // lastUnlockIndex below 4 makes t negative, so the bar stays at 0. With 5 or fewer
            // songs the divisor falls back to 1.
            m_scrollBar.value = Mathf.Lerp(0f, 1f, (lastUnlockIndex - size + 1)
                / Mathf.Max(m_configSongs.Count - size, 1f));
        }

        private void OnClickSongWidget(Item_t_perform_music config,
                                       PerformMusicInfo data,
                                       bool unlocked,
                                       MusicData musicData)
        {
            // A locked song only shows an OK message box and leaves the list visible.
            if (unlocked)
            {
                UI_StarlightTheatreSongInfoWidget.Content content = new UI_StarlightTheatreSongInfoWidget.Content
                { Config = config, Data = data, MusicData = musicData };
                this.m_songInfoWidget.ShowWidget(content, this.m_panel);
                this.HideSongs();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("完成上一首歌曲才能解锁此歌曲"));
            }
        }

        /// <summary>
        /// Scans from the last song backwards and stops at the first song that has a server record,
        /// so the latest record decides. The result may equal the song count, which means every
        /// song is unlocked; with no records at all it is 0, leaving only the first song open.
        /// </summary>
        private int GetLastUnlockIndex()
        {
            var index = 0;
            for (int i = this.m_configSongs.Count - 1; i >= 0; --i)
            {
                var config = this.m_configSongs[i];
                var data = this.m_songsInfo[config.f_MusicIndex];
                if (data != null)
                {
                    // Song index 0 with a grade from 1 to 4 unlocks the next position without a
                    // score check.
                    if (config.f_MusicIndex == 0 && data.m_nGrade > 0 && data.m_nGrade <= 4)
                    {
                        index = i + 1;
                        break;
                    }

                    var musicData = m_dictMusicData[config.f_MusicID];
                    var requiredScore = StarlightTheatreDance.GetLevelScore(ClientData.eSettlementLevel.C, config, musicData);
                    // Reaching the C-level score on this song unlocks the next one, e.g. a record
                    // at i = 3 with a max score below the requirement gives 3, and one at or above
                    // it gives 4.
                    index = data.m_nMaxScore < requiredScore ? i : i + 1;
                    break;
                }
            }

            return index;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Background and cover assets are destroyed and the list is cleared, so the next show
            // starts empty.
            for (int i = 0; i < this.m_imageAssets.Count; ++i)
            {
                this.m_imageAssets[i].Destroy();
            }

            this.m_imageAssets.Clear();

            for (int i = 0; i < this.m_listMusicAssets.Count; ++i)
            {
                this.m_listMusicAssets[i].Destroy();
            }

            this.m_listMusicAssets.Clear();
        }
    }
}
