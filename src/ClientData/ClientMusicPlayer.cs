/*
 * Holds the client's music catalogue and drives background-music playback. InitAllSongData builds
 * allSongDataList from the music table and allBGMDataList from the BGM table, each filtered by a
 * server-time date window, along with per-place and per-language sub-lists. The filter methods
 * then derive currBGMDataList or room song lists from these shared SongItemData objects,
 * renumbering their index field as they go. SwitchBGMConfig and RandomSongAndPlay pick a track by
 * that index and assign currSongItemData, which broadcasts a change event. They then hand its
 * resource to AudioManager, whose load callback SaveCurrBGMRes keeps the loaded asset.
 * InitAllSongData must run before the selection methods, since they only read the lists it fills.
 */
using Dance;
using Modules.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using Common;
using JallaRa.Network.Utility;
using Common.Messenger;

namespace ClientData
{
    //播放背景音乐数据 ClientMusicPlayer
    public class ClientMusicPlayer : CSingleton<ClientMusicPlayer>, IClentDataProcesser
    {
        public bool recordIsPlayingBGM = false;
        public float recordTime = 0.0f;

        public float currSongTimeLength = 0.0f; //音乐的歌曲总时长（显示）
        public bool isOverCurrSong = false;    //当前歌曲时长是否已到

        /// <summary>
        /// Asset last delivered to SaveCurrBGMRes; it is passed to AudioManager.ClearSongSource
        /// before a newer asset replaces it.
        /// </summary>
        public AudioAssetItem CurrBGAudioAssetItem = null;

        /// <summary>
        /// Cast to eBGMPlayMode in SwitchBGMConfig; 0 is the value ClearData restores, and an
        /// active place playlist overrides it with Order.
        /// </summary>
        public int bgmPlayMode = 0;

        private SongItemData m_curSongItemData = null;//当前歌曲

        #region 网络消息 类
        public List<UI_Cell_SongRow> listCellSongRow = new List<UI_Cell_SongRow>();       //房间 歌曲 行
        private List<UI_Cell_SongItem> songItemList = new List<UI_Cell_SongItem>();       //单曲
        #endregion

        public int currLanguageIndex = -1;
        public bool isFirstEnterGame = true;

        /// <summary>
        /// Filled by InitAllSongData from the music table and sorted by descending sortValue then
        /// music id; it is the pool read by GetSetRoomSongListByLanguage.
        /// </summary>
        public List<SongItemData> allSongDataList = new List<SongItemData>();
        /// <summary>
        /// BGM entries built from the BGM table; the same SongItemData objects are shared with
        /// currBGMDataList, so renumbering or deselecting them there changes them here too.
        /// </summary>
        public List<SongItemData> allBGMDataList = new List<SongItemData>();

        /// <summary>
        /// Filtered playlist used for switching; while filled by RefreshCurrBGMDataList, each
        /// entry's index equals its position, which SwitchBGMConfig's wraparound relies on.
        /// </summary>
        public List<SongItemData> currBGMDataList = new List<SongItemData>();

        /// <summary>
        /// Keyed by the music table's f_Place; each list holds entries produced by
        /// SongItemData.Clone, whose index counts within that place.
        /// </summary>
        public Dictionary<ushort, List<SongItemData>> placeSongDataDic = new Dictionary<ushort, List<SongItemData>>();
        /// <summary>
        /// Keyed by the BGM row's f_Languages value and built the same way as placeSongDataDic.
        /// </summary>
        public Dictionary<ushort, List<SongItemData>> placeBGMDataDic = new Dictionary<ushort, List<SongItemData>>();

        /// <summary>
        /// Required by IClentDataProcesser; this class registers no network handlers.
        /// </summary>
        public void RegisterMessage()
        {
           
        }

        public void RemoveMessage()
        {
            
        }

        /// <summary>
        /// Resets playback flags and drops the UI cell references; the song lists and dictionaries
        /// are kept, so a later InitAllSongData sees them non-empty and does not rebuild.
        /// </summary>
        public void ClearData()
        {
            recordIsPlayingBGM = false;
            recordTime = 0;
            if (songItemList != null)
                songItemList.Clear();
            currLanguageIndex = -1;
            currSongTimeLength = 0;
            isOverCurrSong = false;
            bgmPlayMode = 0;
            isFirstEnterGame = true;
        }

        public void Update()
        {

        }

        /// <summary>
        /// A nonzero value selects a placeSongDataDic playlist in SwitchBGMConfig; 0 means no
        /// place.
        /// </summary>
        public ushort CurrentMusicPlace { get; set; }

        #region Direct_Room 

        /// <summary>
        /// Drops both UI cell lists; GetSongItemById finds nothing until cells are re-added through
        /// AddAllSong.
        /// </summary>
        public void ClearCurrSongData()
        {
            songItemList.Clear();
            listCellSongRow.Clear();
        }

        public List<UI_Cell_SongItem> SongItemList
        {
            get
            {
                return songItemList;
            }
        }

        /// <summary>
        /// Registers a UI cell once; List.Contains uses the cell's Equals, so adding the same cell
        /// twice has no effect.
        /// </summary>
        public void AddAllSong(UI_Cell_SongItem cellItem)
        {
            if (!songItemList.Contains(cellItem))
                songItemList.Add(cellItem);
        }

        /// <summary>
        /// Linear search of the registered cells for one whose song config has the given music id.
        /// Cells without song data or config are skipped, the first match wins, and null is
        /// returned when nothing matches.
        /// </summary>
        public UI_Cell_SongItem GetSongItemById(uint id)
        {
            if (songItemList != null)
            {
                for (int i = 0, max = songItemList.Count; i < max; i++)
                {
                    SongItemData sid = songItemList[i].currSongData;
                    if (sid != null)
                    {
                        Item_t_music music = sid.musicConfig;
                        if (music != null && music.f_MusicId.Equals(id))
                        {
                            return songItemList[i];
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Calls MakeUnselectItem on every registered cell; the SongItemData isSelected flags are
        /// not touched here.
        /// </summary>
        public void UnSelectAllSongItem()
        {
            if (songItemList != null)
            {
                for (int i = 0, max = songItemList.Count; i < max; i++)
                {
                    songItemList[i].MakeUnselectItem();
                }
            }
        }

        /// <summary>
        /// 切换下一首背景音乐
        /// </summary>
        /// <param name="isLeft">是否是向左按钮</param>
        public SongItemData SwitchBGMConfig(bool isLeft)
        {
            List<SongItemData> songItemDataList = currBGMDataList;
            eBGMPlayMode editPlayerMode = (eBGMPlayMode)bgmPlayMode;
            // A nonzero place with its own playlist replaces the filtered list and forces Order
            // mode, so bgmPlayMode has no effect while a place is active.
            if (CurrentMusicPlace != 0 && placeSongDataDic.ContainsKey(CurrentMusicPlace))
            {
                songItemDataList = placeSongDataDic[CurrentMusicPlace];
                editPlayerMode = eBGMPlayMode.Order;
            }

            // An empty choice falls back to the full BGM list, which also holds entries with
            // isShow false.
            if (songItemDataList.Count <= 0)
            {
                songItemDataList = allBGMDataList;
            }

            if (songItemDataList != null)
            {
                // Default random pick. It stays in effect for Order and Single when no song is
                // current, and for any mode value outside the three handled. With Count 0,
                // Random.Range(0, 0) returns 0 and the lookup below finds nothing.
                int index = UnityEngine.Random.Range(0, songItemDataList.Count);
                if (editPlayerMode == eBGMPlayMode.Order)
                {
                    if (currSongItemData != null)
                    {
                        // Steps from the current song's index with wraparound: with 5 songs, index
                        // 4 moving right becomes 0 and index 0 moving left becomes 4. The current
                        // index comes from whichever list last numbered that entry.
                        index = currSongItemData.index;
                        if (isLeft)
                        {
                            index = index <= 0 ? (songItemDataList.Count - 1) : index - 1;
                        }
                        else
                        {
                            index = index >= (songItemDataList.Count - 1) ? 0 : index + 1;
                        }
                    }
                    
                }
                else if (editPlayerMode == eBGMPlayMode.Random)
                {
                    index = UnityEngine.Random.Range(0, songItemDataList.Count);
                }
                else if (editPlayerMode == eBGMPlayMode.Single)
                {
                    // Single repeats the current song by keeping its index.
                    if (currSongItemData != null)
                        index = currSongItemData.index;
                }
                // Matches on the stored index field rather than the position, because
                // allBGMDataList is sorted after its indices are assigned and shared entries are
                // renumbered by RefreshCurrBGMDataList. Null is returned when no entry carries the
                // index.
                for (int i = 0, max = songItemDataList.Count; i < max; i++)
                {
                    if (index.Equals(songItemDataList[i].index))
                    {
                        return songItemDataList[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Load callback from AudioManager: it releases the previously kept asset through
        /// ClearSongSource, then keeps item if item is not null.
        /// </summary>
        public void SaveCurrBGMRes(AudioAssetItem item)
        {
            if (CurrBGAudioAssetItem != null)
            {
                AudioManager.ClearSongSource(CurrBGAudioAssetItem);
            }
            if (item != null)
            {
                CurrBGAudioAssetItem = item;
            }
        }

        /// <summary>
        /// Stops the BGM channel before starting the current song's resource, so the old track does
        /// not keep playing; SaveCurrBGMRes receives the loaded asset. Nothing happens without a
        /// current song or config.
        /// </summary>
        public void PlaySelectSong()
        {
            if (currSongItemData != null)
            {
                if (currSongItemData.musicConfig != null)
                {
                    AudioManager.Stop(eAudioChannel.BGM);
                    AudioManager.PlayAudio(currSongItemData.musicConfig.f_Resources, eAudioChannel.BGM, SaveCurrBGMRes);
                }
            }
        }

        /// <summary>
        /// Chooses a BGM track and either plays it or, when callback is given, only preloads it
        /// through AudioManager.PreLoadAudio with that callback. isPlayRandomPlay makes the
        /// empty-list path step to the next song instead of replaying the current one.
        /// </summary>
        public void RandomSongAndPlay(Action callback = null, bool isPlayRandomPlay = false)
        {
            SongItemData selSongItemData = null;         
            // Rebuilds currBGMDataList for the default language first, which also clears
            // isSelected on all shown BGM entries and renumbers their indices.
            RefreshCurrBGMDataList(MusicLanguage.Default);
            if (GameDefine.RandomBGMBySelect)
            {
                int tempIndex;
                // Selection mode picks from BGM rows flagged f_NewTeaching 1. Those entries have
                // isShow false, so they exist only in allBGMDataList. If the picked id fell
                // outside its date window, Find returns null and nothing plays.
                List<Item_t_bgm> selectionMusics = Config_t_bgm.Singleton.Array.Where(x => x.f_NewTeaching == 1).ToList();
                if (selectionMusics.Count > 0)
                {
                    tempIndex = UnityEngine.Random.Range(0, selectionMusics.Count);
                    selSongItemData = allBGMDataList.Find(x => x.musicConfig.f_MusicId == selectionMusics[tempIndex].f_MusicId);
                }
            }
            else
            {
                // Normal mode picks uniformly from the refreshed list. Only when that list is
                // empty does SwitchBGMConfig step through a fallback list, or the current song get
                // reused.
                if (currBGMDataList.Count > 0)
                {
                    int tempIndex = UnityEngine.Random.Range(0, currBGMDataList.Count);
                    selSongItemData = currBGMDataList[tempIndex];
                }
                else
                {
                    if (currSongItemData == null || isPlayRandomPlay)
                    {
                        selSongItemData = SwitchBGMConfig(false);
                    }
                    else
                    {
                        selSongItemData = currSongItemData;
                    }
                }
            }
            
            if (selSongItemData != null)
            {
                // Marked selected after becoming current; the refresh at the top of this method
                // has already cleared isSelected on shown entries.
                currSongItemData = selSongItemData;
                
                if (!currSongItemData.isSelected)
                {
                    currSongItemData.isSelected = true;
                }

                Item_t_music music = selSongItemData.musicConfig;
                if (music != null)
                {
                    if (callback != null)
                    {
                        AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Music, music.f_Resources, callback, SaveCurrBGMRes);
                    }
                    else
                    {

                        AudioManager.Stop(eAudioChannel.BGM);
                        AudioManager.PlayAudio(music.f_Resources, eAudioChannel.BGM, SaveCurrBGMRes);
                    }
                }
            }
        }

        /// <summary>
        /// Every set, including null or the same value, broadcasts Event_OnChangeBgmMusic, so
        /// listeners refresh on each assignment.
        /// </summary>
        public SongItemData currSongItemData
        {
            get
            {
                return m_curSongItemData;
            }
            set
            {
                m_curSongItemData = value;
                Messenger.Broadcast(MessengerEventDef.Event_OnChangeBgmMusic.ToString());
            }
        }
        #endregion

        #region 歌曲数据

        /// <summary>
        /// 动态添加歌曲数据
        /// </summary>
        public void InitAllSongData()
        {
            // Builds only when one of the two lists is empty, so later calls do nothing. Both
            // lists and both dictionaries are cleared together so they stay consistent.
            if (allSongDataList.Count == 0 || allBGMDataList.Count == 0)
            {
                allSongDataList.Clear();
                allBGMDataList.Clear();

                placeSongDataDic.Clear();
                placeBGMDataDic.Clear();

                int index = 0;
                // Each row is kept only if the server time lies within its begin/end window. A
                // missing begin or end date is replaced by the server time itself, so an open side
                // always passes. A date string that Convert.ToDateTime cannot parse throws and
                // stops the build.
                DateTime dtServerTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
                foreach (Item_t_music config in Config_t_music.Singleton.configDic.Values)
                {
                    DateTime beginTime;
                    if (!string.IsNullOrEmpty(config.f_BeginDate))
                        beginTime = Convert.ToDateTime(config.f_BeginDate);
                    else
                        beginTime = dtServerTime;

                    DateTime endTime;
                    if (!string.IsNullOrEmpty(config.f_EndDate))
                        endTime = Convert.ToDateTime(config.f_EndDate);
                    else
                        endTime = dtServerTime;

                    // Hidden rows (f_Hide not 0) are skipped. index counts only kept rows, so kept
                    // songs are numbered 0..n-1 in table enumeration order before the final sort.
                    if (config.f_Hide.Equals(0) && beginTime <= dtServerTime && dtServerTime <= endTime)
                    {
                        SongItemData songItemData = new SongItemData();
                        songItemData.index = index;
                        songItemData.isSelected = false;
                        songItemData.musicConfig = config;
                        allSongDataList.Add(songItemData);

                        index++;
                        // Place 0 means no place. Songs of one place get indices counting within
                        // that place: if kept songs at overall indices 2 and 5 share place 3,
                        // their place entries get 0 and 1.
                        if (config.f_Place != 0)
                        {
                            if (!placeSongDataDic.ContainsKey(config.f_Place))
                            {
                                placeSongDataDic[config.f_Place] = new List<SongItemData>();
                            }

                            SongItemData placeSongItemData = songItemData.Clone();
                            placeSongItemData.index = placeSongDataDic[config.f_Place].Count;
                            placeSongDataDic[config.f_Place].Add(placeSongItemData);
                        }

                    }
                }

                index = 0;
                foreach (Item_t_bgm config in Config_t_bgm.Singleton.configDic.Values)
                {
                    DateTime beginTime;
                    if (!string.IsNullOrEmpty(config.f_BeginDate))
                        beginTime = Convert.ToDateTime(config.f_BeginDate);
                    else
                        beginTime = dtServerTime;

                    DateTime endTime;
                    if (!string.IsNullOrEmpty(config.f_EndDate))
                        endTime = Convert.ToDateTime(config.f_EndDate);
                    else
                        endTime = dtServerTime;

                    if (beginTime <= dtServerTime && dtServerTime <= endTime)
                    {
                        // Each BGM row is turned into a synthetic Item_t_music so that BGM and
                        // songs share one SongItemData shape; only the fields copied here come
                        // from the BGM row.
                        Item_t_music item_t_music = new Item_t_music();
                        item_t_music.f_MusicId = config.f_MusicId;
                        item_t_music.f_Name_old = config.f_Name;
                        item_t_music.f_Resources = config.f_Resources;
                        item_t_music.f_Icon = config.f_Icon;
                        item_t_music.f_Singer_old = config.f_Singer;
                        item_t_music.f_BPM = config.f_BPM;
                        item_t_music.f_Languages = config.f_Languages;
                        item_t_music.f_Time = config.f_Time;
                        item_t_music.f_IsNew = config.f_IsNew;

                        SongItemData songItemData = new SongItemData();
                        songItemData.index = index;
                        songItemData.isSelected = false;
                        // A nonzero f_NewTeaching hides the row from every filtered BGM list while
                        // leaving it in allBGMDataList for RandomSongAndPlay's selection mode.
                        songItemData.isShow = config.f_NewTeaching == 0;
                        songItemData.musicConfig = item_t_music;
                        allBGMDataList.Add(songItemData);

                        index++;
                        if (config.f_Languages != 0)
                        {
                            // The language value goes through its string form into ushort.Parse,
                            // which throws if it exceeds 65535.
                            ushort languagesIndex = ushort.Parse(config.f_Languages.ToString());
                            if (!placeBGMDataDic.ContainsKey(languagesIndex))
                            {
                                placeBGMDataDic[languagesIndex] = new List<SongItemData>();
                            }

                            SongItemData placeSongItemData = songItemData.Clone();
                            placeSongItemData.index = placeBGMDataDic[languagesIndex].Count;
                            placeBGMDataDic[languagesIndex].Add(placeSongItemData);
                        }
                    }
                }

                // Orders by descending sortValue, with ties broken by ascending music id: with
                // CompareTo results of -1, 0 or 1, the doubled sortValue term outweighs the id
                // term. For example, sortValue 5 against 3 gives -2 plus at most 1, so the first
                // stays ahead whatever the ids. After this sort, index no longer equals position.
                allBGMDataList.Sort((a, b) => -a.sortValue.CompareTo(b.sortValue) * 2 + a.musicConfig.f_MusicId.CompareTo(b.musicConfig.f_MusicId));
                allSongDataList.Sort((a, b) => -a.sortValue.CompareTo(b.sortValue) * 2 + a.musicConfig.f_MusicId.CompareTo(b.musicConfig.f_MusicId));
            }
        }

        /// <summary>
        /// Returns a new list of the shown BGM entries for a language: ALL keeps every shown entry,
        /// and other values match f_Languages. The entries are the shared objects from
        /// allBGMDataList, and every shown entry's isSelected is cleared as a side effect.
        /// </summary>
        public List<SongItemData> GetBGMDataListByLanguage(MusicLanguage ml)
        {
            List<SongItemData> list = new List<SongItemData>();
            if (allBGMDataList != null)
            {
                for (int i = 0, max = allBGMDataList.Count; i < max; i++)
                {
                    if (allBGMDataList[i].isShow)
                    {
                        Item_t_music music = allBGMDataList[i].musicConfig;
                        if (allBGMDataList[i].isSelected)
                        {
                            allBGMDataList[i].isSelected = false;
                        }

                        if (MusicLanguage.ALL == ml)
                        {
                            list.Add(allBGMDataList[i]);
                        }
                        else
                        {
                            if (music.f_Languages == (uint)ml)
                            {
                                list.Add(allBGMDataList[i]);
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Fills currBGMDataList with the language filter plus an optional case-insensitive
        /// substring search over singer and name; an empty search keeps the whole language list.
        /// </summary>
        public void RefreshCurrBGMDataList(MusicLanguage ml, string searchTex = "")
        {
            currBGMDataList.Clear();
            List<SongItemData> list = GetBGMDataListByLanguage(ml);
            if (list != null)
            {
                if (!string.IsNullOrEmpty(searchTex))
                {
                    List<SongItemData> mList = new List<SongItemData>();
                    for (int i = 0, max = list.Count; i < max; i++)
                    {
                        if (list[i].musicConfig.f_Singer_old.ToLowerInvariant().Contains(searchTex.ToLowerInvariant()) || list[i].musicConfig.f_Name_old.ToLowerInvariant().Contains(searchTex.ToLowerInvariant()))
                        {
                            mList.Add(list[i]);
                        }
                    }

                    list = mList;
                }

                // Renumbers the shared entries to their filtered positions, so in currBGMDataList
                // index i sits at position i; the sort below reorders only the local list, not
                // currBGMDataList.
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    list[i].index = i;
                    currBGMDataList.Add(list[i]);
                }

                list.Sort((a, b) => -a.sortValue.CompareTo(b.sortValue) * 2 + a.musicConfig.f_MusicId.CompareTo(b.musicConfig.f_MusicId));
            }
        }

        /// <summary>
        /// Fills currBGMDataList with shown BGM marked f_IsNew 1, using a case-sensitive search
        /// unlike RefreshCurrBGMDataList. Indices are not renumbered, so they keep the values last
        /// assigned elsewhere.
        /// </summary>
        public void GetNewBGMDataList(string searchTex = "")
        {
            currBGMDataList.Clear();

            if (allBGMDataList.Count > 0)
            {
                for (int i = 0, max = allBGMDataList.Count; i < max; i++)
                {
                    if (allBGMDataList[i].musicConfig.f_IsNew == 1 && allBGMDataList[i].isShow)
                    {
                        if (!string.IsNullOrEmpty(searchTex))
                        {
                            if (allBGMDataList[i].musicConfig.f_Singer_old.Contains(searchTex) || allBGMDataList[i].musicConfig.f_Name_old.Contains(searchTex))
                            {
                                currBGMDataList.Add(allBGMDataList[i]);
                            }
                        }
                        else
                        {
                            currBGMDataList.Add(allBGMDataList[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears isSelected on every entry of both full lists; entries held only in the place
        /// dictionaries are not visited.
        /// </summary>
        public void ResetAllSongDataSelectState()
        {
            if (allSongDataList != null)
            {
                for (int i = 0, max = allSongDataList.Count; i < max; i++)
                {
                    if (allSongDataList[i].isSelected)
                    {
                        allSongDataList[i].isSelected = false;
                    }
                }
            }

            if (allBGMDataList != null)
            {
                for (int i = 0, max = allBGMDataList.Count; i < max; i++)
                {
                    if (allBGMDataList[i].isSelected)
                    {
                        allBGMDataList[i].isSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the room's song picker list. Entries need a config and a non-empty name, couple
        /// mode keeps only rows with nonzero f_LoversMode, and the pipe-separated f_ModeLimit must
        /// contain modeType. ml also selects special lists: ALL, Death (f_Death 1), Collect (ids
        /// ClientRoom reports as collected) or one language.
        /// </summary>
        public List<SongItemData> GetSetRoomSongListByLanguage(MusicLanguage ml, eDanceGameMode modeType, SongLevel songLevel, bool isCoupleMode = false)
        {
            List<SongItemData> list = new List<SongItemData>();
            char[] sripts = new char[] { '|' };
            if (allSongDataList != null)
            {
                for (int i = 0, max = allSongDataList.Count; i < max; i++)
                {
                    if (allSongDataList[i].musicConfig != null)
                    {
                        bool isEight = false;
                        Item_t_music music = allSongDataList[i].musicConfig;
                        if (!string.IsNullOrEmpty(music.f_Name_old))
                        {

                            if (isCoupleMode && music.f_LoversMode == 0) continue;

                            // Each token goes through int.Parse, so every token must be an
                            // integer, and an empty field or a doubled separator throws
                            // FormatException. For example, "1|3" with modeType 3 matches on the
                            // second token.
                            string[] modes = music.f_ModeLimit.Split(sripts);
                            for (int j = 0, jmax = modes.Length; j < jmax; j++)
                            {
                                if (int.Parse(modes[j]) == (int)modeType)
                                {
                                    isEight = true;
                                    break;
                                }
                            }

                            if (isEight)
                            {
                                if (ml == MusicLanguage.ALL)
                                {
                                    list.Add(allSongDataList[i]);
                                }
                                else if (ml == MusicLanguage.Death)
                                {
                                    if (music.f_Death.Equals(1))
                                    {
                                        list.Add(allSongDataList[i]);
                                    }
                                }
                                else if (ml == MusicLanguage.Collect)
                                {
                                    // Placeholder entries flagged isRandom are never counted as
                                    // collected.
                                    if (music != null && !allSongDataList[i].isRandom && ClientRoom.Singleton.CheckIsCollectMusicById(music.f_MusicId))
                                        list.Add(allSongDataList[i]);
                                }
                                else
                                {
                                    if (music.f_Languages == (uint)ml)
                                    {
                                        list.Add(allSongDataList[i]);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Order follows ClientRoom's current sort type. Star sorts compare the column for
            // songLevel: Easy uses f_Star1, Normal uses f_Star2 and any other level uses f_Star3.
            // The fallback uses the same sortValue and music id order as InitAllSongData.
            switch (ClientRoom.Singleton.SortType)
            {
                case MusicSortType.BMPUp:
                    list.Sort((a, b) => a.musicConfig.f_BPM.CompareTo(b.musicConfig.f_BPM));
                    break;
                case MusicSortType.BMPDown:
                    list.Sort((a, b) => b.musicConfig.f_BPM.CompareTo(a.musicConfig.f_BPM));
                    break;
                case MusicSortType.StarUp:
                    list.Sort((a, b) =>
                    {
                        switch (songLevel)
                        {
                            case SongLevel.Easy:
                                return a.musicConfig.f_Star1.CompareTo(b.musicConfig.f_Star1);
                            case SongLevel.Normal:
                                return a.musicConfig.f_Star2.CompareTo(b.musicConfig.f_Star2);
                            default:
                                return a.musicConfig.f_Star3.CompareTo(b.musicConfig.f_Star3);
                        }
                    });
                    break;
                case MusicSortType.StarDown:
                    list.Sort((a, b) =>
                    {
                        switch (songLevel)
                        {
                            case SongLevel.Easy:
                                return b.musicConfig.f_Star1.CompareTo(a.musicConfig.f_Star1);
                            case SongLevel.Normal:
                                return b.musicConfig.f_Star2.CompareTo(a.musicConfig.f_Star2);
                            default:
                                return b.musicConfig.f_Star3.CompareTo(a.musicConfig.f_Star3);
                        }
                    });
                    break;
                case MusicSortType.Singer:
                    list.Sort((a, b) => a.musicConfig.f_Singer_Pinyin.CompareTo(b.musicConfig.f_Singer_Pinyin));
                    break;
                default:
                    list.Sort((a, b) => -a.sortValue.CompareTo(b.sortValue) * 2 + a.musicConfig.f_MusicId.CompareTo(b.musicConfig.f_MusicId));
                    break;
            }
            // Every list except Collect starts with a placeholder flagged isRandom, with index -1
            // and no musicConfig, so code reading position 0 must check isRandom before touching
            // musicConfig.
            if (ml != MusicLanguage.Collect)
            {
                SongItemData songItemData = new SongItemData();
                songItemData.index = -1;
                songItemData.isSelected = false;
                songItemData.isRandom = true;
                list.Insert(0, songItemData);
            }
            return list;
        }

        /// <summary>
        /// 改变背景音乐
        /// </summary>
        public void ChangeBGM()
        {
            // Asks AudioManager to switch the BGM to the current song's resource. Unlike
            // PlaySelectSong, it neither stops the channel nor passes SaveCurrBGMRes, and it does
            // nothing without a current song or config.
            if (currSongItemData != null)
            {
                Item_t_music music = currSongItemData.musicConfig;
                if (music != null)
                {
                    AudioManager.ChangeBGMAudio(music.f_Resources);
                }
            }
        }
        #endregion
    }
}
