/*
 * Plays audio on four channels (UI, effect, BGM and dub), each backed by AudioSources that Init
 * creates under the scene object named "Audio". Init must run before any play, stop, time or
 * volume call, because those calls dereference the sources it creates. Clips are loaded on demand
 * into a name-keyed cache of AudioAssetItem. UI and effect sounds draw on growable pools of idle
 * sources, while BGM and dub use one source each. BGM is started with PlayScheduled, and its
 * position is tracked against AudioSettings.dspTime through trackBGMStartTime, which the play,
 * seek, resume and fade paths all update. A separate Android bridge loads wav files into a native
 * pool by name and plays them by returned id, at the volume of the matching Unity channel.
 */
using System;
using UnityEngine;
using Common.Messenger;
using System.Collections.Generic;

namespace Common
{

    /// <summary>
    /// 音频播放管理类
    /// </summary>
    public class AudioManager
    {
        /// <summary>
        /// The cache is keyed by the audio name passed to the play and preload methods. An entry
        /// whose Clip is not loaded yet counts as a miss on every load path: the old item is
        /// destroyed and a fresh one replaces it.
        /// </summary>
        static Dictionary<string, AudioAssetItem> AudioAssets = new Dictionary<string, AudioAssetItem>();

        /// <summary>
        /// Stays null until Init runs, and Init uses it as its already-initialised flag. Every
        /// created source is a child of this object.
        /// </summary>
        private static GameObject gameObject;
        private static AudioSource source_ui = null;//UI声音资源
        private static AudioSource source_effect = null;//场景声音资源
        private static AudioSource source_bgm = null;//背景音乐声音资源
        private static AudioSource source_dub = null;//配音声音资源
        private static AudioClip audioClip;

        //总音效AudioSource
        private static List<AudioSource> listSourceEffect = new List<AudioSource>();

        //UI音效AudioSource（按钮音效等）
        private static List<AudioSource> listSourceUI = new List<AudioSource>();
        //ui声音大小
        public static float defUIVolume = 0.8f;
        //场景声音大小
        public static float defEffectVolume = 0.8f;
        //背景音乐声音大小
        public static float defBGMVolume = 0.8f;
        //配音声音大小
        public static float defDubVolume = 0.8f;
        //存储声音的key
        private static string m_BGM = "BGM";
        /// <summary>
        /// These keys, together with m_BGM, are what GetAudioVolume reads and SetAudioVol writes in
        /// PlayerPrefs. Renaming one makes the saved volume for that channel fall back to its
        /// default.
        /// </summary>
        private static string m_SoundUI = "SoundUI";
        private static string m_SoundEF = "SoundEF";
        private static string m_SoundDub = "SoundDub";

        /// <summary>
        /// Invoked at the end of SetAudioVol, after the value has been saved and applied, so
        /// listeners read the new volume.
        /// </summary>
        public static Action RefreshVolume = null;
        /// <summary>
        /// Holds the dspTime at which BGM position 0 plays or would have played. For example, a
        /// clip scheduled at dsp 101 gives GetAudioTime 2.5 at dsp 103.5.
        /// </summary>
        private static double trackBGMStartTime = 0;

        /// <summary>
        /// Creates the first UI, effect, dub and BGM sources and seeds each one's volume from the
        /// saved settings. A second call does nothing because gameObject is already set.
        /// </summary>
        public static void Init()
        {
            if (gameObject == null)
            {
                gameObject = GameObject.Find("Audio");
                //UI音频
                GameObject _source = NGUITools.AddChild(gameObject);
                _source.name = "uiSound";
                //先生成一个source供界面使用
                source_ui = _source.AddComponent<AudioSource>();
                source_ui.loop = false;
                source_ui.playOnAwake = false;
                source_ui.volume = GetAudioVolume(eAudioChannel.Sound_UI);
                listSourceUI.Add(source_ui);

                //总共的音频
                GameObject _effectsource = NGUITools.AddChild(gameObject);
                _effectsource.name = "effectSound";
                source_effect = _effectsource.AddComponent<AudioSource>();
                source_effect.loop = false;
                source_effect.playOnAwake = false;
                source_effect.volume = GetAudioVolume(eAudioChannel.Sound_Effect);
                listSourceEffect.Add(source_effect);

                //配音
                GameObject _dubsource = NGUITools.AddChild(gameObject);
                _dubsource.name = "dubSound";
                source_dub = _dubsource.AddComponent<AudioSource>();
                source_dub.loop = false;
                source_dub.playOnAwake = false;
                source_dub.volume = GetAudioVolume(eAudioChannel.Dub);

                //背景音频
                GameObject _audiosource = NGUITools.AddChild(gameObject);
                _audiosource.name = "bgmSound";
                source_bgm = _audiosource.AddComponent<AudioSource>();
                source_bgm.loop = false;
                source_bgm.playOnAwake = false;
                source_bgm.volume = GetAudioVolume(eAudioChannel.BGM);

                // Registered only inside the guard, so calling Init again cannot add a duplicate
                // listener.
                Messenger<eUISoundType>.AddListener("PlayUIButtonSound", OnPlayUIButtonSound);
            }
        }

        /// <summary>
        /// 如果总共的声音不够用，就生成一个
        /// </summary>
        /// <returns></returns>
        private static AudioSource CreateNewEffectSource()
        {
            GameObject _effectsource = NGUITools.AddChild(gameObject);
            _effectsource.name = "effectSounds" + listSourceEffect.Count.ToString();
            AudioSource newEffectSound = _effectsource.AddComponent<AudioSource>();
            newEffectSound.loop = false;
            newEffectSound.playOnAwake = false;
            newEffectSound.volume = source_effect.volume;
            listSourceEffect.Add(newEffectSound);
            return newEffectSound;
        }

        /// <summary>
        /// 如果UI的音效不够用，就生成一个
        /// </summary>
        /// <returns></returns>
        private static AudioSource CreateNewUISource()
        {
            GameObject _uisource = NGUITools.AddChild(gameObject);
            _uisource.name = "uiSounds" + listSourceUI.Count.ToString();
            AudioSource newUISound = _uisource.AddComponent<AudioSource>();
            newUISound.loop = false;
            newUISound.playOnAwake = false;
            newUISound.volume = source_ui.volume;
            listSourceUI.Add(newUISound);
            return newUISound;
        }

        /// <summary>
        /// Confirm plays through the native Android path, which loads the file first if needed.
        /// Begin plays through the Unity UI pool. Any other type is ignored.
        /// </summary>
        private static void OnPlayUIButtonSound(eUISoundType type)
        {
            if (eUISoundType.confirm == type)
            {
                LoadAndPlayAndroidAudio(AudioDefine.Effect_UI_Common, eAudioChannel.Sound_UI);
                return;
            }

            if (eUISoundType.begin == type)
            {
                PlayAudio(AudioDefine.Effect_UI_Begin, eAudioChannel.Sound_UI);
                return;
            }
        }

        /// <summary>
        /// 获取ui，音乐，音效的声音大小
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public static float GetAudioVolume(eAudioChannel channel)
        {
            if (channel == eAudioChannel.BGM)
            {
                if (PlayerPrefs.HasKey(m_BGM))
                {
                    return PlayerPrefs.GetFloat(m_BGM);
                }
                else
                {
                    return defBGMVolume;
                }
            }
            else if (channel == eAudioChannel.Sound_UI)
            {
                if (PlayerPrefs.HasKey(m_SoundUI))
                {
                    return PlayerPrefs.GetFloat(m_SoundUI);
                }
                else
                {
                    return defUIVolume;
                }
            }
            else if (channel == eAudioChannel.Sound_Effect)
            {
                if (PlayerPrefs.HasKey(m_SoundEF))
                {
                    return PlayerPrefs.GetFloat(m_SoundEF);
                }
                else
                {
                    return defEffectVolume;
                }
            }
            else if (channel == eAudioChannel.Dub)
            {
                if (PlayerPrefs.HasKey(m_SoundDub))
                {
                    return PlayerPrefs.GetFloat(m_SoundDub);
                }
                else
                {
                    return defDubVolume;
                }
            }
            return 1.0f;
        }
        /// <summary>
        /// 保存设置界面的声音值。
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="val"></param>
        public static void SetAudioVol(eAudioChannel channel, float val)
        {
            switch (channel)
            {
                case eAudioChannel.BGM:
                    PlayerPrefs.SetFloat(m_BGM, val);
                    break;
                case eAudioChannel.Sound_UI:
                    PlayerPrefs.SetFloat(m_SoundUI, val);
                    break;
                case eAudioChannel.Sound_Effect:
                    PlayerPrefs.SetFloat(m_SoundEF, val);
                    break;
                case eAudioChannel.Dub:
                    PlayerPrefs.SetFloat(m_SoundDub, val);
                    break;
                default:
                    break;
            }

            SetAudioVolume(channel, val);

            if (RefreshVolume != null)
            {
                RefreshVolume();
            }
        }

        /// <summary>
        /// Returns only the first source of the UI or effect pool. It returns null for any other
        /// channel, and for all channels before Init.
        /// </summary>
        public static AudioSource GetAudioSource(eAudioChannel channel)
        {
            if (channel == eAudioChannel.Sound_UI)
            {
                return source_ui;
            }
            else if (channel == eAudioChannel.Sound_Effect)
            {
                return source_effect;
            }
            else if (channel == eAudioChannel.BGM)
            {
                return source_bgm;
            }
            else if (channel == eAudioChannel.Dub)
            {
                return source_dub;
            }
            return null;
        }
        /// <summary>
        /// 获取当前音频的时间
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public static float GetAudioTime(eAudioChannel channel)
        {
            if (channel == eAudioChannel.Sound_UI)
            {
                return source_ui.time;
            }
            else if (channel == eAudioChannel.Sound_Effect)
            {
                return source_effect.time;
            }
            else if (channel == eAudioChannel.Dub)
            {
                return source_dub.time;
            }
            else if (channel == eAudioChannel.BGM)
            {
                // 播放位置要用dspTime算
                if (source_bgm.isPlaying)
                {
                    return (float)(AudioSettings.dspTime - trackBGMStartTime);
                }
                else
                {
                    return source_bgm.time;
                }
            }
            return 0;
        }
        /// <summary>
        /// 设置音频的时间位置
        /// </summary>
        /// <param name="channel"></param>
        public static void SetAudioTime(eAudioChannel channel, float t)
        {
            if (channel == eAudioChannel.BGM && source_bgm)
            {
                source_bgm.timeSamples = (int)(t * source_bgm.clip.frequency);
                trackBGMStartTime = AudioSettings.dspTime - t;
            }
        }

        /// <summary>
        /// Picks a source and then plays on it. BGM and dub reuse their single source. UI and
        /// effect take the first idle pooled source, or grow the pool when all are busy.
        /// </summary>
        private static void playClip(AudioClip _clip, eAudioChannel channel, float vol = -1)
        {
            //先选中一个audiosource
            AudioSource freeSource = null;
            if (channel == eAudioChannel.BGM)
            {
                // BGM is scheduled one second ahead on the DSP clock. Recording that same instant
                // as the start keeps GetAudioTime in step with what is actually heard.
                trackBGMStartTime = AudioSettings.dspTime + 1.0f;
                freeSource = GetAudioSource(channel);
            }
            else if (channel == eAudioChannel.Sound_UI)
            {
                for (int i = 0; i < listSourceUI.Count; i++)
                {
                    if (!listSourceUI[i].isPlaying)
                    {
                        freeSource = listSourceUI[i];
                        break;
                    }
                }

                if (freeSource == null)
                {
                    freeSource = CreateNewUISource();
                }
            }
            else if (channel == eAudioChannel.Dub)
            {
                freeSource = GetAudioSource(channel);
            }
            else
            {
                //音效可以频繁
                for (int i = 0; i < listSourceEffect.Count; i++)
                {
                    if (!listSourceEffect[i].isPlaying)
                    {
                        freeSource = listSourceEffect[i];
                        break;
                    }
                }
                //如果没有找到空的src， 登录一个新的
                if (freeSource == null)
                {
                    freeSource = CreateNewEffectSource();
                }
            }

            if (freeSource != null)
            {
                // Only the BGM or dub source can still be playing here, since pool picks are idle.
                // It is stopped so the new clip replaces the old one.
                if (freeSource.isPlaying)
                {
                    freeSource.time = 0;
                    freeSource.Stop();
                }
                freeSource.clip = _clip;
                if (channel == eAudioChannel.BGM)
                {
                    freeSource.PlayScheduled(trackBGMStartTime);
                }
                else
                {
                    freeSource.Play();
                }

                // A vol of -1 means keep the source's current volume. Any other value stays on
                // that pooled source for later reuses until SetAudioVolume rewrites the whole
                // channel.
                if (vol != -1)
                {
                    freeSource.volume = vol;
                }
            }
        }

        /// <summary>
        /// Removes whatever cache entry has the item's name, even if it holds a different instance.
        /// It destroys the passed item whether or not it was cached.
        /// </summary>
        public static void ClearSongSource(AudioAssetItem item)
        {
            if (item != null)
            {
                if (AudioAssets.ContainsKey(item.Name))
                {
                    AudioAssets.Remove(item.Name);
                }
                item.Destroy();
                item = null;
            }
        }

        /// <summary>
        /// 获取该声音类型对应的文件夹
        /// </summary>
        public static string GetSubFolderByType(eAudioChannel channel)
        {
            string subFolder = "";
            if (channel == eAudioChannel.BGM)
            {
                subFolder = AudioAssetHelp.SubFolder_Music;
            }
            else if (channel == eAudioChannel.Dub)
            {
                Language _curLang = LanguageSetting.CurrentLanguage;
                // Traditional Chinese shares the Simplified Chinese dub folder. Any other language
                // uses dub folder + its enum name + "/".
                if (_curLang == Language.zh_TW)
                {
                    subFolder = AudioAssetHelp.SubFolder_Dub + Language.zh_CN.ToString() + "/";
                }
                else
                {
                    subFolder = AudioAssetHelp.SubFolder_Dub + _curLang.ToString() + "/";
                }

            }
            else
            {
                subFolder = AudioAssetHelp.SubFolder_Effect;
            }

            return subFolder;
        }
        /// <summary>
        /// 播放声音，不循环，固定的source和频道
        /// </summary>
        /// <param name="audio"></param>
        /// <param name="channel"></param>
        public static void PlayAudio(string audio, eAudioChannel channel = eAudioChannel.Sound_UI, Action<AudioAssetItem> callback = null, float vol = -1)
        {
            AudioAssetItem audioAsset;
            AudioAssets.TryGetValue(audio, out audioAsset);

            if (audioAsset != null && audioAsset.Clip)
            {
                //已经有了
                playClip(audioAsset.Clip, channel,vol);
            }
            else
            {
                string subFolder = GetSubFolderByType(channel);

                if (audioAsset != null)
                {
                    audioAsset.Destroy();
                }
                audioAsset = new AudioAssetItem(subFolder, audio);
                AudioAssets[audio] = audioAsset;
                audioAsset.Load(() =>
                {
                    if (callback != null)
                    {
                        callback(audioAsset);
                    }
                    playClip(audioAsset.Clip, channel,vol);
                });
            }
        }

        /// <summary>
        /// 播放音效，可循环，使用空闲的音效source
        /// </summary>
        /// <param name="audio"></param>
        public static AudioSource PlayLoopEffAudio(string audio, bool isLoop = true,float vol = -1)
        {
            AudioAssetItem audioAsset;
            //先设置loop
            AudioSource source = null;

            //音效可以频繁
            for (int i = 0; i < listSourceEffect.Count; i++)
            {
                if (!listSourceEffect[i].isPlaying && !listSourceEffect[i].loop)
                {
                    source = listSourceEffect[i];
                    break;
                }
            }
            //如果没有找到空的src， 登录一个新的
            if (source == null)
            {
                source = CreateNewEffectSource();
            }
            source.loop = isLoop;

            AudioAssets.TryGetValue(audio, out audioAsset);

            if (audioAsset != null && audioAsset.Clip)
            {
                source.clip = audioAsset.Clip;
                source.Play();
                if(vol != -1)
                {
                    source.volume = vol;
                }
            }
            else
            {
                if (audioAsset != null)
                {
                    audioAsset.Destroy();
                }
                // The effect folder is used here whatever the caller intended, unlike PlayAudio,
                // which picks the folder by channel.
                audioAsset = new AudioAssetItem(AudioAssetHelp.SubFolder_Effect, audio);
                AudioAssets[audio] = audioAsset;
                audioAsset.Load(() =>
                {
                    source.clip = audioAsset.Clip;
                    source.Play();
                    if (vol != -1)
                    {
                        source.volume = vol;
                    }
                });
            }

            return source;
        }

        /// <summary>
        /// 预加载音频。注意界面关闭的销毁。
        /// </summary>
        public static void PreLoadAudio(string subFolder, string audio, Action callback = null, Action<AudioAssetItem> _callback = null)
        {
            AudioAssetItem audioAsset;
            AudioAssets.TryGetValue(audio, out audioAsset);

            if (audioAsset != null && audioAsset.Clip)
            {
                //已经有了
                if (_callback != null)
                {
                    _callback(audioAsset);
                }
                if (callback != null)
                {
                    callback();
                }
            }
            else
            {
                if (audioAsset != null)
                {
                    audioAsset.Destroy();
                }
                audioAsset = new AudioAssetItem(subFolder, audio);
                if (_callback != null)
                {
                    _callback(audioAsset);
                }
                // An entry that already exists (for example one whose clip is not loaded) is
                // replaced by the new item; the old one was already destroyed above.
                AudioAssets[audio] = audioAsset;
                audioAsset.Load(callback);
            }
        }

        /// <summary>
        /// 更改当前播放的背景音乐。
        /// </summary>
        public static void ChangeBGMAudio(string audio)
        {
            {
                AudioSource bgm = GetAudioSource(eAudioChannel.BGM);
                AudioAssetItem audioAsset = null;
                if (AudioAssets.TryGetValue(audio, out audioAsset))
                {
                    bgm.clip = audioAsset.Clip;
                }
            }
        }

        /// <summary>
        /// 播放背景音乐之前淡出原来的。
        /// </summary>
        public static void FadePlayBGMAudio(string audio)
        {
            TweenAudioVolume tav;

            AudioSource aus = GetAudioSource(eAudioChannel.BGM);

            AudioAssetItem audioAsset = null;
            if (AudioAssets.TryGetValue(audio, out audioAsset))
            {
                tav = aus.GetComponent<TweenAudioVolume>();
                if (tav == null)
                {
                    tav = aus.gameObject.AddComponent<TweenAudioVolume>();
                    tav.audioSource = aus;
                }
                tav.from = aus.volume;
                tav.to = 0;
                tav.duration = 0.5f;
                tav.PlayForward();
                tav.SetOnFinished(delegate
                {
                    //这里存下进行播放新的BGM
                    aus.clip = audioAsset.Clip;
                    aus.Play();
                    tav.onFinished.Clear();
                    tav.ResetToBeginning();
                    tav.PlayReverse();
                });
            }
        }


        /// <summary>
        /// 停止声音
        /// </summary>
        /// <param name="channel"></param>
        public static void Stop(eAudioChannel channel)
        {
            if (channel == eAudioChannel.BGM)
            {
                AudioSource source = GetAudioSource(channel);
                if (source != null)
                {
                    source.time = 0;
                    source.Stop();
                    source.Pause();
                }
            }
            else if (channel == eAudioChannel.Sound_UI)
            {
                for (int i = 0; i < listSourceUI.Count; i++)
                {
                    listSourceUI[i].time = 0;
                    listSourceUI[i].Stop();
                }
            }
            else if (channel == eAudioChannel.Dub)
            {
                AudioSource source = GetAudioSource(channel);
                if (source != null)
                {
                    source.time = 0;
                    source.Stop();
                    source.Pause();
                }
            }
            else
            {
                for (int i = 0; i < listSourceEffect.Count; i++)
                {
                    listSourceEffect[i].time = 0;
                    listSourceEffect[i].Stop();
                    listSourceEffect[i].loop = false;
                }
            }
        }
        /// <summary>
        /// 背景音乐的声音播放和暂停
        /// </summary>
        public static void PauseBGM()
        {
            if (source_bgm.isPlaying)
            {
                source_bgm.Pause();
            }
            Messenger.Messenger.Broadcast(MessengerEventDef.Event_OnBgmMusicPause);
            Messenger.Messenger.Broadcast(MessengerEventDef.StartCountDown);
        }
        /// <summary>
        /// Rebases the start time from the paused position before playing. For example, paused at
        /// 42 s and resumed at dsp 500 gives a start of 458, so GetAudioTime continues from 42.
        /// </summary>
        public static void RePlayBGM()
        {
            if (!source_bgm.isPlaying)
            {
                trackBGMStartTime = AudioSettings.dspTime - source_bgm.time;
                source_bgm.Play();
            }
            Messenger.Messenger.Broadcast(MessengerEventDef.Event_OnBgmMusicReplay);
            Messenger.Messenger.Broadcast(MessengerEventDef.StartCountDown);
        }

        /*-----------------------------
         * 这个是主要用于排行榜和跳舞时候
         */
        public static void FadeSetBGMVolume(bool tweenLow, float max, float min, float duration)
        {
            AudioSource source = GetAudioSource(eAudioChannel.BGM);

            if (source == null)
            {
                return;
            }


            TweenAudioVolume tav = source.GetComponent<TweenAudioVolume>();
            if (tav == null)
            {
                tav = source.gameObject.AddComponent<TweenAudioVolume>();
                tav.audioSource = source;
            }

            tav.from = max;
            tav.to = min;
            tav.duration = duration;
            // Playback resumes, if not already playing, before the tween starts. The reverse
            // branch fades from min up toward max.
            if (!source.isPlaying)
            {
                trackBGMStartTime = AudioSettings.dspTime - source.time;
                source.Play();
            }
            if (tweenLow)
            {
                tav.PlayForward();
            }
            else
            {
                tav.SetEndToCurrentValue();
                tav.PlayReverse();
            }

        }

        /// <summary>
        /// 设置声音大小。
        /// </summary>
        public static void SetAudioVolume(eAudioChannel channel, float val = 1)
        {
            if (channel == eAudioChannel.BGM)
            {
                AudioSource source = GetAudioSource(channel);
                if (null != source)
                {
                    float _vol = Mathf.Clamp01(val);
                    source.volume = _vol;
                }
            }
            else if (channel == eAudioChannel.Sound_UI)
            {
                for (int i = 0; i < listSourceUI.Count; i++)
                {
                    listSourceUI[i].volume = Mathf.Clamp01(val);
                }
            }
            else if (channel == eAudioChannel.Dub)
            {
                AudioSource source = GetAudioSource(channel);
                if (null != source)
                {
                    float _vol = Mathf.Clamp01(val);
                    source.volume = _vol;
                }
            }
            else
            {
                for (int i = 0; i < listSourceEffect.Count; i++)
                {
                    listSourceEffect[i].volume = Mathf.Clamp01(val);
                }
            }
        }

        /// <summary>
        /// 封装类调用
        /// </summary>
        public static void StopAll()
        {
            Stop(eAudioChannel.BGM);
            Stop(eAudioChannel.Sound_Effect);
            Stop(eAudioChannel.Sound_UI);
            Stop(eAudioChannel.Dub);
        }

        /// <summary>
        /// The BGM clip is cleared only when the clip's name equals the cache key. Pooled UI and
        /// effect sources keep any clip reference they hold.
        /// </summary>
        public static void DeleteAudio(string audio)
        {
            if (AudioAssets.ContainsKey(audio))
            {
                AudioAssets[audio].Destroy();
                if (source_bgm != null && source_bgm.clip != null && source_bgm.clip.name == audio)
                {
                    source_bgm.clip = null;
                }
                AudioAssets.Remove(audio);
            }
        }

        /// <summary>
        /// Destroys every cached item and releases all native Android sounds and the pool. The
        /// Unity sources, the pools and the message listener stay, so playback works again without
        /// calling Init.
        /// </summary>
        public static void Dispose()
        {
            StopAll();
            foreach (var item in AudioAssets)
            {
                item.Value.Destroy();
            }
            AudioAssets.Clear();
            audioClip = null;

            DeleteAllAndroidAudio();
        }

        #region 安卓桥接
        /// <summary>
        /// Ensures MakePool creates the native pool only once, and that DeleteAllAndroidAudio
        /// releases it only if it was created.
        /// </summary>
        private static bool isMakePools = false;
        // 文件名 - id
        private static Dictionary<string, int> androidAudioDic = new Dictionary<string, int>();
        private static  void MakePool()
        {
            if (!isMakePools)
            {
                AndroidNativeAudio.makePool(16);
                isMakePools = true;
            }
        }
        /// <summary>
        /// 加载安卓声音（在进入游戏场景之前）
        /// </summary>
        [Obsolete("Use InitAndroidAudio(string _name)")]
        public static void InitAndroidAudio(Dance.eDanceGameMode mode)
        {
            MakePool();

            if (mode == Dance.eDanceGameMode.Bubble)
            {
                // 普通单点 两个 普通长点的两个 完美的三个
                int id =  AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_SingleNote_Critical));
                if(id >= 0) androidAudioDic.Add(AudioDefine.Effect_SingleNote_Critical, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_SingleNote_Normal));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_SingleNote_Normal, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_LongNote_Critical));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_LongNote_Critical, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_LongNote_Normal));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_LongNote_Normal, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_LongNote_NormalEnd));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_LongNote_NormalEnd, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_LongNote_CriticalEnd));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_LongNote_CriticalEnd, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_SingleNote_Perfect));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_SingleNote_Perfect, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_SingleNote_Critical_Perfect));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_SingleNote_Critical_Perfect, id);
            }
            else if (mode == Dance.eDanceGameMode.Audition)
            {
                int id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_Au_Hit));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_Au_Hit, id);
            }
            else if(mode == Dance.eDanceGameMode.Dynamic)
            {
                int id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_Dyn_Hit));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_Dyn_Hit, id);
            }
            else if(mode == Dance.eDanceGameMode.RoomDanceTaiko)
            {
                int id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_Taiko_Red));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_Taiko_Red, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_Taiko_Blue));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_Taiko_Blue, id);
            }
            else if (mode == Dance.eDanceGameMode.GALSAVAN)
            {
                int id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_GALSAVAN_Single_Normal));
                if (id >= 0)androidAudioDic.Add(AudioDefine.Effect_GALSAVAN_Single_Normal, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_GALSAVAN_Single_Critical));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_GALSAVAN_Single_Critical, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_GALSAVAN_Slider_Normal));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_GALSAVAN_Slider_Normal, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_GALSAVAN_Slider_Critical));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_GALSAVAN_Slider_Critical, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_GALSAVAN_Long_Normal));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_GALSAVAN_Long_Normal, id);
                id = AndroidNativeAudio.load(string.Format(audioFileName, AudioDefine.Effect_GALSAVAN_Long_Critical));
                if (id >= 0) androidAudioDic.Add(AudioDefine.Effect_GALSAVAN_Long_Critical, id);
            }
        }
        /// <summary>
        /// 加载安卓声音（在某个场景， 同上）
        /// </summary>
        /// <param name="_name"></param>
        public static void InitAndroidAudio(string _name)
        {
            MakePool();
            if (!androidAudioDic.ContainsKey(_name))
            {
                int id = AndroidNativeAudio.load(string.Format(audioFileName, _name));
                if (id >= 0) androidAudioDic.Add(_name, id);
            }
        }
        /// <summary>
        /// 加载安卓声音（在某个场景， 同上）
        /// </summary>
        public static void InitAndroidAudio(List<string> names)
        {
            MakePool();
            if (names!=null)
            {
                for (int i = 0; i < names.Count; i++)
                {
                    if (!androidAudioDic.ContainsKey(names[i]))
                    {
                        int id = AndroidNativeAudio.load(string.Format(audioFileName, names[i]));
                        if (id >= 0) androidAudioDic.Add(names[i], id);
                    }
                }
            }
        }
        /// <summary>
        /// 删除安卓音频
        /// </summary>
        public static void DeleteAndroidAudio(string _name)
        {
            if (androidAudioDic.ContainsKey(_name))
            {
                AndroidNativeAudio.unload(androidAudioDic[_name]);
                androidAudioDic.Remove(_name);
            }
        }
        /// <summary>
        /// 销毁所有安卓音频并释放音频池
        /// </summary>
        public static void DeleteAllAndroidAudio()
        {
            if(androidAudioDic.Count != 0)
            {
                var enu = androidAudioDic.GetEnumerator();
                while (enu.MoveNext())
                {
                    AndroidNativeAudio.unload(enu.Current.Value);
                }
                androidAudioDic.Clear();
            }

            if (isMakePools)
            {
                AndroidNativeAudio.releasePool();
                isMakePools = false;
            }
        }
        /// <summary>
        /// 播放安卓音频（SoundPool） 不循环播放文件
        /// </summary>
        public static void PlayAndroidAudio(string _name,eAudioChannel channel = eAudioChannel.Sound_Effect)
        {
            float vol = 1;

            if(channel == eAudioChannel.Sound_Effect)
            {
                vol = source_effect.volume;
            }
            else if(channel == eAudioChannel.Sound_UI)
            {
                vol = source_ui.volume;
            }

            if (androidAudioDic.ContainsKey(_name))
            {
                AndroidNativeAudio.play(androidAudioDic[_name], vol, vol, 1, 0, 1.0f);
            }
         }
        /// <summary>
        /// 加载安卓音频并播放，已加载的直接播放
        /// </summary>
        public static void LoadAndPlayAndroidAudio(string _name,eAudioChannel channel)
        {
            MakePool();
            if (!androidAudioDic.ContainsKey(_name))
            {
                int id = AndroidNativeAudio.load(string.Format(audioFileName, _name), false, (id) =>
                {
                    PlayAndroidAudio(_name, channel);
                });
                if (id >= 0)
                {
                    androidAudioDic.Add(_name, id);
                }
            }
            else
            {
                PlayAndroidAudio(_name, channel);
            }
        }
        /// <summary>
        /// 文件路径
        /// </summary>
        public static string audioFileName = "audio/androideffect/{0}.wav";
        #endregion
    }
}
