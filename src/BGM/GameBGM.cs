/*
 * Drives the background-music channel. It listens for two messenger events: one toggles play and
 * pause, or picks a random song when no BGM source exists, and the other restores the recorded
 * song, position and playing state from the ClientMusicPlayer singleton. Each Update first records
 * whether the BGM source is playing and its time, so that an audio configuration change that stops
 * playback can resume from the same point. When SetDataState enables it, every fifth Update starts
 * a random song if nothing is loaded and moves to another random song about half a second before
 * the current clip ends. Start registers the handlers and Dispose removes them.
 */
using System;
using System.Globalization;
using ClientData;
using Common;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa.Network.Utility;

namespace BGM
{
    public class GameBGM
    {
        /// <summary>
        /// Raised after RefreshMusicCtrlState has started a new song, so listeners can refresh
        /// their view of the playing state.
        /// </summary>
        public event Action RefreshMusicState; 

        private AudioSource _currAudioSource;
        private Item_t_music _currMusicConfig;

        /// <summary>
        /// Set by SetDataState. It gates the song-switching part of Update.
        /// </summary>
        private bool _isUpdate;

        /// <summary>
        /// 0 means the one-time start of a random song in Update is still pending. It becomes 1
        /// after that start fires or when updates are switched off.
        /// </summary>
        private int _tempIndex;
        /// <summary>
        /// Frame counter. The switching checks run only on every fifth Update.
        /// </summary>
        private int _counter;

        /// <summary>
        /// Snapshot taken on each Update and read by the configuration-change handler to decide
        /// whether to resume.
        /// </summary>
        private bool _bgmIsPlaying;
        private float _bgmTime;

        #region public func

        public void Start()
        {
            Messenger.AddListener("ReplayMusicBG", ReplayMusicBG);
            Messenger.AddListener("RecoverBGMState", RecoverBGMState);

            AudioSettings.OnAudioConfigurationChanged += AudioSettings_OnAudioConfigurationChanged;
        }

        #region 重播背景音乐

        private void ReplayMusicBG()
        {
            // The source is fetched again on every call instead of using the cached one.
            _currAudioSource = AudioManager.GetAudioSource(eAudioChannel.BGM);
            
            //播放随机音乐
            if (null == _currAudioSource)
            {
                CSingleton<ClientMusicPlayer>.Singleton.RandomSongAndPlay(RefreshMusicCtrlState, false);
            }
            else if (_currAudioSource.isPlaying)
            {
                _currAudioSource.Pause();
            }
            else
            {
                _currAudioSource.Play();
            }
        }

        //音乐详情获取更新播放状态
        private void RefreshMusicCtrlState()
        {
            // Callback for RandomSongAndPlay. It reads the chosen song's config, plays its
            // resource on the BGM channel and stores its length. The length is parsed with the
            // invariant culture, so a decimal point is read the same way in every locale.
            _currMusicConfig = CSingleton<ClientMusicPlayer>.Singleton.currSongItemData.musicConfig;
            _currAudioSource = AudioManager.GetAudioSource(eAudioChannel.BGM);
            AudioManager.PlayAudio(_currMusicConfig.f_Resources, eAudioChannel.BGM, CSingleton<ClientMusicPlayer>.Singleton.SaveCurrBGMRes);
            CSingleton<ClientMusicPlayer>.Singleton.currSongTimeLength = float.Parse(_currMusicConfig.f_Time, CultureInfo.InvariantCulture);

            if (RefreshMusicState != null)
                RefreshMusicState();
        }

        #endregion

        #region 音乐状态恢复

        private void RecoverBGMState()
        {
            if (CSingleton<ClientMusicPlayer>.Singleton.currSongItemData != null)
            {
                Item_t_music newMusicConfig = CSingleton<ClientMusicPlayer>.Singleton.currSongItemData.musicConfig;
                
                if (newMusicConfig != null)
                {
                    AudioManager.ChangeBGMAudio(newMusicConfig.f_Resources);
                }

                // The recorded time is applied even when the song has no config, so only the
                // position is restored in that case.
                AudioManager.SetAudioTime(eAudioChannel.BGM, CSingleton<ClientMusicPlayer>.Singleton.recordTime);
            }

            // ReplayMusicBG toggles: a stopped source starts playing, a playing source pauses, and
            // when there is no source a random song is picked.
            if (CSingleton<ClientMusicPlayer>.Singleton.recordIsPlayingBGM)
            {
                ReplayMusicBG();
            }
        }

        #endregion

        public void SetDataState(bool state)
        {
            _isUpdate = state;

            // Enabling resets the pending first-song start, and disabling marks it as done so it
            // cannot fire.
            _tempIndex = state ? 0 : 1;
        }

        public void Update()
        {
            // The snapshot is taken before the early return, so resuming after a configuration
            // change also works while switching is disabled.
            BGMSourceUpdate();

            if (!_isUpdate)
            {
                return;
            }

            _counter++;

            // Example: with _counter at 4, this call makes it 5, the checks run and the counter
            // resets to 0. The next run comes five Updates later.
            if (_counter.Equals(5))
            {
                _counter = 0;
                //音乐没有播放，继续循环播放音乐。
                if (null == _currAudioSource)
                {
                    _currAudioSource = AudioManager.GetAudioSource(eAudioChannel.BGM);
                }

                //当设置界面打开，暂停播放列表更换。
                if (UIManager.IsUIShowing(UIFlag.ui_set_room))
                {
                    return;
                }

                // This fires at most once per enable, because _tempIndex becomes 1 and only
                // SetDataState(true) sets it back to 0.
                if (_currAudioSource.clip == null && _tempIndex.Equals(0))
                {
                    _tempIndex++;
                    CSingleton<ClientMusicPlayer>.Singleton.RandomSongAndPlay(RefreshMusicCtrlState, false);
                }

                //音乐被停止状态不进行切歌操作
                if (!_currAudioSource.isPlaying)
                {
                    return;
                }
                // Example: with a 180 s clip, a switch is triggered once playback reaches 179.5 s,
                // unless the music-player UI is showing.
                if (AudioManager.GetAudioTime(eAudioChannel.BGM) + 0.5f >= _currAudioSource.clip.length 
                    && !UIManager.IsUIShowing(UIFlag.ui_music_player))
                {
                    CSingleton<ClientMusicPlayer>.Singleton.RandomSongAndPlay(RefreshMusicCtrlState, true);
                }
            }
        }

        public void Dispose()
        {
            Messenger.RemoveListener("ReplayMusicBG", ReplayMusicBG);
            Messenger.RemoveListener("RecoverBGMState", RecoverBGMState);
            AudioSettings.OnAudioConfigurationChanged -= AudioSettings_OnAudioConfigurationChanged;
        }
        #endregion
        #region private func

        /// <summary>
        /// Fetches the BGM channel source lazily and caches it in the same field that ReplayMusicBG
        /// and Update use.
        /// </summary>
        private AudioSource BGMSource
        {
            get
            {
                if(_currAudioSource == null)
                {
                    _currAudioSource = AudioManager.GetAudioSource(eAudioChannel.BGM);
                }

                return _currAudioSource;
            }
        }

        private void BGMSourceUpdate()
        {
            _bgmIsPlaying = BGMSource.isPlaying;
            _bgmTime = BGMSource.time;
        }

        /// <summary>
        /// If playback was running at the last snapshot but has stopped after the device change, it
        /// resumes from the recorded time.
        /// </summary>
        private void AudioSettings_OnAudioConfigurationChanged(bool isChange)
        {
            if (_bgmIsPlaying && !BGMSource.isPlaying)
            {
                BGMSource.time = _bgmTime;
                BGMSource.Play();
            }
        }
        #endregion
    }

}
