/*
 * Builds and drives the audio for the island room. Init creates the BGM, effect, piano, well and
 * beach AudioSources and hooks up volume refresh. LoadMusicRes preloads every piano clip and every
 * name in the AudioSource array. The last load to finish starts the looping well and beach
 * ambience, then invokes the caller's callback. Loaded clips live in two dictionaries, one keyed
 * by piano id and one by clip name, which the Play methods read. Init must run before loading
 * completes because the completion step uses the well and beach sources, and Dispose releases
 * clips, destroys created sources and restores the map BGM.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Common;
using UnityEngine; using Room;



/// <summary>
///  MaiHuaDao  声音处理
/// </summary>
public class DreamIsAudio
{
    DreamIsLandRoom dlRoom; 
    AudioSource sceneAudio;
    AudioSource effectAudio;
    AudioSource audioSourcePaino;
    AudioSource audioWell;
    int loadTotalCount;
    public System.Action LoadFinished;

    /// <summary>
    /// Clip names preloaded by LoadMusicRes; LoadComplete uses the entry at index 1 for the beach
    /// sources and index 2 for the well, so reordering the array changes which clip plays there.
    /// </summary>
    public readonly string[] AudioSource = {
        "mhd_wave01",
        "mhd_wave02",
        "mhd_pool01",
        "mhd_liao",
        "mhd_yaoqing",
        "mhd_gamelink01",
        "mhd_gamelink02",
        "mhd_gamebite01",
        "mhd_gamebite02",
        "bgm_partyisland01",
        "bgm_gamebite01",
        "bgm_gamelink01",
        "partyisland_boom02"
    };
    /// <summary>
    /// Four looping positional sources created by AddSceneExtraScripts, all given the same clip
    /// once loading ends.
    /// </summary>
    List<AudioSource> audioBeach = new List<AudioSource>();

    /// <summary>
    /// Filled by the load callbacks with ids from the piano config, so each id must appear only
    /// once there or Dictionary.Add throws.
    /// </summary>
    Dictionary<uint, AudioAssetItem> dicPainoAudioAssets = new Dictionary<uint, AudioAssetItem>();
    Dictionary<string, AudioAssetItem> dicAudioAssets = new Dictionary<string, AudioAssetItem>();
    public DreamIsAudio(DreamIsLandRoom room)
    {
        dlRoom = room;
    }

    public AudioSource SceneAudio
    {
        get
        {
            return sceneAudio;
        }
    }

    /// <summary>
    /// Returns null when the name was never loaded or its asset has no clip yet, so callers may use
    /// it before loading ends.
    /// </summary>
    public AudioClip GetAudioClip(string audio)
    {
        AudioAssetItem item = null;
        dicAudioAssets.TryGetValue(audio, out item);
        if (item != null && item.Clip != null)
        {
            return dicAudioAssets[audio].Clip;
        }
        return null;
    }

    /// <summary>
    /// A missing clip is still assigned, leaving the source with no clip and nothing started.
    /// </summary>
    public void PlayBgmAudio(string audio)
    {
        if (sceneAudio != null)
        {
            AudioClip clip = GetAudioClip(audio);
            sceneAudio.clip = clip;
            if (clip != null)
            {
                sceneAudio.Play();
            }
        }
    }

    public void PlayEffectAudio(string audio)
    {
        if (effectAudio != null)
        {
            Debug.Log("effectAudio != null");
            AudioClip clip = GetAudioClip(audio);
            effectAudio.clip = clip;
            if (clip != null)
            {
                effectAudio.Play();
            }
        }
    }

    /// <summary>
    /// Creates every AudioSource before any load can complete and subscribes RefreshVolume, which
    /// Dispose unsubscribes.
    /// </summary>
    public void Init()
    {
        AddSceneExtraScripts();
        CreateSceneBGMSource();
        AudioManager.RefreshVolume += RefreshVolume;
    }
    /// <summary>
    /// Clips in both dictionaries are destroyed through their assets and the dictionaries emptied,
    /// so later Play calls find no clip.
    /// </summary>
    public void Dispose()
    {
        /// 还原地图的背景音乐状态
        AudioManager.RePlayBGM();
        AudioManager.RefreshVolume -= RefreshVolume;
        Camera.main.gameObject.AddComponent<AudioListener>();
        foreach (var item in dicPainoAudioAssets)
        {
            if (item.Value != null)
            {
                item.Value.Destroy();
                item.Value.Clip = null;
            }
        }
        dicPainoAudioAssets.Clear();

        foreach (var item in dicAudioAssets)
        {
            if (item.Value != null)
            {
                item.Value.Destroy();
                item.Value.Clip = null;
            }
        }
        dicAudioAssets.Clear();

        if (sceneAudio != null)
        {
            GameObject.Destroy(sceneAudio.gameObject);
        }
        if (audioSourcePaino != null)
        {
            GameObject.Destroy(audioSourcePaino.gameObject);
        }
        if (audioWell != null)
        {
            GameObject.Destroy(audioWell.gameObject);
        }
        if (effectAudio != null)
        {
            GameObject.Destroy(effectAudio.gameObject);
        }
    }



    /// <summary>
    /// loadTotalCount is set before any load starts so the countdown in LoadComplete covers every
    /// request; for example three piano ids plus the 13 names gives 16, and only the 16th
    /// completion starts the ambience and fires the callback.
    /// </summary>
    public void LoadMusicRes(System.Action  loadFinished)
    {
        this.LoadFinished = loadFinished;
        uint[] ids = GameHelper.ParseUIntArray(Config_t_partyisland_constant.Singleton.Array[0].f_PianoID);
        loadTotalCount = ids.Length + AudioSource.Length;
        for (int i = 0, c = ids.Length; i < c; i++)
        {
            // Copied into a per-iteration local so each completion closure stores its asset under
            // its own id.
            uint pianoId = ids[i];
            Item_t_partyisland_piano item = Config_t_partyisland_piano.Singleton.GetConfig(ids[i]);
            LoadAudio(item.f_MusicRes, delegate ()
            {
                LoadComplete();
            }, delegate (AudioAssetItem asset)
            {
                dicPainoAudioAssets.Add(pianoId, asset);
            });
        }

        foreach (var id in AudioSource)
        {
            LoadAudio(id, delegate ()
            {
                LoadComplete();
            }, delegate (AudioAssetItem asset)
            {
                dicAudioAssets.Add(id, asset);
            });
        }
    }

    /// <summary>
    /// Counts completions down; zero is reached once per LoadMusicRes call, so the ambience start
    /// and the callback run once, and they need audioWell to exist from Init.
    /// </summary>
    void LoadComplete()
    {
        loadTotalCount--;
        if (loadTotalCount == 0)
        {
            audioWell.clip = GetAudioClip(AudioSource[2]);
            audioWell.Play();
            for (int i = 0, c = audioBeach.Count; i < c; i++)
            {
                audioBeach[i].clip = GetAudioClip(AudioSource[1]);
                audioBeach[i].Play();
            }
            if (LoadFinished != null)
            {
                LoadFinished.Invoke();
            }
        }
    }

    /// <summary>
    /// musicId must be a loaded piano id, since the dictionary indexer throws for unknown keys;
    /// startTime is applied as seconds into the clip before playback starts.
    /// </summary>
    public void PlayPaino(uint musicId, uint startTime)
    {
        if (audioSourcePaino != null)
        {
            audioSourcePaino.clip = dicPainoAudioAssets[musicId].Clip;
            audioSourcePaino.time = startTime;
            audioSourcePaino.Play();
        }
    }

    /// <summary>
    /// Only clears the clip; the source object stays for the next PlayPaino.
    /// </summary>
    public void StopPaino()
    {
        if (audioSourcePaino != null)
        {
            audioSourcePaino.clip = null;
        }
    }

    void LoadAudio(string audio, Action action, Action<AudioAssetItem> asset)
    {
        AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_DreamIsLand, audio, action, asset);
    }

    /// <summary>
    /// The piano source is attached only when the object is found under the scene root; being fully
    /// 3D with linear rolloff, it fades to silence 4.2 units from the piano.
    /// </summary>
    void AddSceneExtraScripts()
    {
        /// 钢琴的 AudioSource
        Transform tra = dlRoom.sceneRoot.transform.Find("FB_cj_shatan/FB_cj_shatan/FB_diban_03_gangqin");
        if (tra != null)
        {
            audioSourcePaino = tra.gameObject.AddComponent<AudioSource>();
            audioSourcePaino.spatialBlend = 1;
            audioSourcePaino.spread = 180;
            audioSourcePaino.rolloffMode = AudioRolloffMode.Linear;
            audioSourcePaino.maxDistance = 4.2f;
            audioSourcePaino.volume = AudioManager.GetAudioVolume(eAudioChannel.BGM);
        }

        /// 全局效果音的 AudioSource
        GameObject sourceObj = NGUITools.AddChild(GameObject.Find("Audio"));
        sourceObj.name = "sceneEffectSound";
        effectAudio = sourceObj.AddComponent<AudioSource>();
        effectAudio.loop = false;
        effectAudio.playOnAwake = false;
        effectAudio.volume = AudioManager.GetAudioVolume(eAudioChannel.Sound_UI);

        /// 井 和 海滩的 AudioSource
        audioWell = CreateAudioSource(new Vector3(-29.22f, 0f, 4.2f), "WellAudioSource", true, 7f);
        audioBeach.Add(CreateAudioSource(new Vector3(-8.15f, -2f, 35.96f), "BeachAudioSource1", true, 9f));
        audioBeach.Add(CreateAudioSource(new Vector3(12.29f, -2f, 20.64f), "BeachAudioSource2", true, 19f));
        audioBeach.Add(CreateAudioSource(new Vector3(-18.27f, -2f, -21.42f), "BeachAudioSource3", true, 14.85f));
        audioBeach.Add(CreateAudioSource(new Vector3(4.98f, -2f, -16.56f), "BeachAudioSource4", true, 10f));
    }

    /// <summary>
    /// Creates a fully 3D source (spatialBlend 1, spread 180) parented to the scene root at BGM
    /// channel volume; it does not start playing, since LoadComplete does that.
    /// </summary>
    AudioSource CreateAudioSource(Vector3 pos, string objName, bool loop, float maxDis)
    {
        GameObject obj = new GameObject();
        obj.transform.parent = dlRoom.sceneRoot.transform;
        obj.transform.localPosition = pos;
        obj.name = objName;
        AudioSource source = obj.AddComponent<AudioSource>();
        source.spatialBlend = 1;
        source.spread = 180;
        source.loop = loop;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.maxDistance = maxDis;
        source.volume = AudioManager.GetAudioVolume(eAudioChannel.BGM);
        return source;
    }

    /// <summary>
    /// Reapplies channel volumes to the created sources when AudioManager raises RefreshVolume; the
    /// scene BGM keeps its quarter factor, e.g. a BGM volume of 0.8 gives 0.2.
    /// </summary>
    void RefreshVolume()
    {
        sceneAudio.volume = AudioManager.GetAudioVolume(eAudioChannel.BGM) * 0.25f;
        effectAudio.volume = AudioManager.GetAudioVolume(eAudioChannel.Sound_UI);
        // The piano source exists only if AddSceneExtraScripts found the piano object.
        if (audioSourcePaino != null)
        {
            audioSourcePaino.volume = AudioManager.GetAudioVolume(eAudioChannel.BGM);
        }
        audioWell.volume = AudioManager.GetAudioVolume(eAudioChannel.BGM);

        for (int i = 0, c = audioBeach.Count; i < c; i++)
        {
            audioBeach[i].volume = AudioManager.GetAudioVolume(eAudioChannel.BGM);
        }
    }

    /// <summary>
    /// Looping scene BGM source under the "Audio" object, played only through PlayBgmAudio, at a
    /// quarter of BGM channel volume to match RefreshVolume.
    /// </summary>
    AudioSource CreateSceneBGMSource()
    {
        GameObject sourceObj = NGUITools.AddChild(GameObject.Find("Audio"));
        sourceObj.name = "sceneBgmSound";
        sceneAudio = sourceObj.AddComponent<AudioSource>();
        sceneAudio.loop = true;
        sceneAudio.playOnAwake = false;
        sceneAudio.volume = AudioManager.GetAudioVolume(eAudioChannel.BGM) * 0.25f;
        return sceneAudio;
    }
}
