/*
 * Runs a rhythm-tap mode against the BGM channel: notes are loaded from the music asset, spawned
 * at their display times, slid along x each frame, and judged by timing. Calls run in this order:
 * the constructor, then Load (the callback fires after seven asset completions), then BeginGame
 * (which needs the loaded musicData), then Update every frame with CheckHit on input, and Destroy
 * at the end. Timing is driven by the audio clock from AudioManager. Every judgement goes through
 * CalculateSoul, which updates combo and score and broadcasts the changes through Messenger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Dance.MusicTool;
using Dance;

using Common;
using Common.Messenger;
using JallaRa.Network;
using JallaRa;

using Modules.UI;

public class DanceTaikoController
{

    /// <summary>
    /// Notes appear this many beats before their judge time, and the begin-to-judge path is split
    /// into this many beats.
    /// </summary>
    float leatBeat = 4;                 //乐谱总提前拍数
    /// <summary>
    /// A note's noteIndex is divided by this to give its fraction of a beat; with 4, index 2 is
    /// half a beat.
    /// </summary>
    float oneBeatNote = 4;              //一拍N个音符

    /// <summary>
    /// Both judge distances are turned into seconds with oneBeatTime / oneBeatLenght, so they stay
    /// fixed in pixels whatever the BPM is.
    /// </summary>
    float judgeBackPixel = 80;          //真正的判定线（音符在判定线后）
    float judgeFrontPixel = 100;         //真正的判定线（音符在判定线前）
    float hidePixel = 170;              //超出图片或者看不见的距离位置

    /// <summary>
    /// Minimum number of seconds between two counted hits on a long note; lastHitTime holds the
    /// time of the previous counted hit.
    /// </summary>
    float longHitInterval = 0.05f;

    bool isPlaying       = false;
    uint musicID         = 0;
    MusicData musicData = null;
    AudioSource playSource = null;
    int difficulty       = 0;

    //All Timer
    float musicBPM       = 0;
    public float MusicBPM { get { return musicBPM; } }
    float oneBeatTime    = 0;
    float musicBeginTime = 0;

    //Notes Echo
    List<TaikoNote> noteDataList          = new List<TaikoNote>();
    /// <summary>
    /// On-screen notes in creation order; CheckHit only looks at the first one that is not yet hit.
    /// </summary>
    List<UI_TaikoNoteBase> noteUIList     = new List<UI_TaikoNoteBase>();
    /// <summary>
    /// Pixels travelled per beat, set in InitData from the begin-to-judge distance.
    /// </summary>
    float oneBeatLenght                   = 0;
    /// <summary>
    /// Index of the next note to spawn; nowNoteData becomes null once the last note has been
    /// spawned.
    /// </summary>
    int nowNoteIndex                      = 0;
    int maxNoteIndex                      = 0;
    TaikoNote nowNoteData                 = null;

    /// <summary>
    /// Each range is a fraction of the hit window: positive values mean early, negative values mean
    /// late (see GetJudgeLevel).
    /// </summary>
    List<NoteJudgeRange> judgeRangeList   = new List<NoteJudgeRange>();

    MusicDataAssetItem musicDataAsset = null;

    Action loadComplete;

    //All Object
    GameObject prefabSingleObj = null;
    GameObject prefabLongObj   = null;
    GameObject prefabSliderObj = null;
    GameObject noteRoot        = null;
    /// <summary>
    /// Both positions are placeholders until BeginGame copies in the local positions of the given
    /// transforms.
    /// </summary>
    Vector3 beginPos           = new Vector3(0, 0, 10);
    Vector3 judgePos           = new Vector3(0, 0, 10);

    //打击点特效(rank,特效)
    Dictionary<eNoteJudgeLevel, EffectAssetItem> rankAssetDic  = new Dictionary<eNoteJudgeLevel, EffectAssetItem>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
    /// <summary>
    /// Filled by LoadComplete with one hidden particle instance per judge level.
    /// </summary>
    Dictionary<eNoteJudgeLevel, UIParticleCtrl> rankCtrlDic    = new Dictionary<eNoteJudgeLevel, UIParticleCtrl>(DanceCommonDefine.NoteJudgeLevelEnumComparer);
    Transform judgeEffRoot;

    //Foot Effect
    FootEffectController FootEffCtrl = null;

    /// <summary>
    /// Counts completion callbacks; the game data is only prepared on the seventh.
    /// </summary>
    int loadCount = 0;

    float nowMusicTime = 0;
    UI_TaikoNoteBase tempNote = null;
    float lastHitTime = 0;

    //Queue
    Queue<UI_TaikoNoteBase> singleNoteQueue = new Queue<UI_TaikoNoteBase>();
    Queue<UI_TaikoNoteBase> longNoteQueue   = new Queue<UI_TaikoNoteBase>();
    Queue<UI_TaikoNoteBase> sliderNoteQueue = new Queue<UI_TaikoNoteBase>();


    //Calculate
    int currentSoul                                = 0;
    int currentComboLevel                          = 0;
    uint currentCombo                              = 0;
    /// <summary>
    /// Combo thresholds are scanned in order, and the scan stops at the first threshold that is not
    /// below the current combo.
    /// </summary>
    Config_t_system_config.BubbleComboRatio[] taikoComboRank = null;
    int singleBaseSoul = 0;
    int sliderBaseSoul = 0;
    int longBaseSoul   = 0;
    int perfectRatio   = 0;
    int greateRatio    = 0;
    int coolRatio      = 0;
    int GoodRatio      = 0;


    /// <summary>
    /// Builds the judge table and reads the scoring config at construction, so the config tables
    /// must already be available.
    /// </summary>
    public DanceTaikoController(uint musicID, int _difficulty, Transform judgeEffRoot)
    {
        this.musicID = musicID;
        difficulty = _difficulty;
        this.judgeEffRoot = judgeEffRoot;

        playSource = AudioManager.GetAudioSource(Common.eAudioChannel.BGM);

        //初始化节奏范围
        judgeRangeList.Add(new NoteJudgeRange(-1f, -0.7f, eNoteJudgeLevel.Bad));
        judgeRangeList.Add(new NoteJudgeRange(-0.7f, -0.5f, eNoteJudgeLevel.Cool));
        judgeRangeList.Add(new NoteJudgeRange(-0.5f, -0.3f, eNoteJudgeLevel.Great));
        // A hit exactly on the judge time gives a fraction of 0, which falls in this Perfect
        // range.
        judgeRangeList.Add(new NoteJudgeRange(-0.3f, 0.25f, eNoteJudgeLevel.Perfect));
        judgeRangeList.Add(new NoteJudgeRange(0.25f, 0.5f, eNoteJudgeLevel.Great));
        judgeRangeList.Add(new NoteJudgeRange(0.5f, 0.7f,  eNoteJudgeLevel.Cool));
        judgeRangeList.Add(new NoteJudgeRange(0.7f, 0.9f, eNoteJudgeLevel.Bad));
        judgeRangeList.Add(new NoteJudgeRange(0.9f, 1f, eNoteJudgeLevel.Miss));

        InitCalculateData();
    }

    /// <summary>
    /// Requests the music note asset, the five judge effects and the foot effect controller; each
    /// one reports back to LoadComplete.
    /// </summary>
    public void Load(Action complete)
    {
        loadCount = 0;

        loadComplete = complete;

        Item_t_music temp = Config_t_music.Singleton.GetConfigById(musicID);
        if (temp != null)
        {
            // The last four characters of the configured note file name are dropped before the
            // name is used as the asset name.
            musicDataAsset = new MusicDataAssetItem(temp.f_NodeFile.Substring(0, temp.f_NodeFile.Length - 4));
            musicDataAsset.Load(LoadComplete);
        }

        //打击点特效
        rankAssetDic.Add(eNoteJudgeLevel.Miss, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Miss"));
        rankAssetDic.Add(eNoteJudgeLevel.Bad, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Bad"));
        rankAssetDic.Add(eNoteJudgeLevel.Cool, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Cool"));
        rankAssetDic.Add(eNoteJudgeLevel.Great, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Great"));
        rankAssetDic.Add(eNoteJudgeLevel.Perfect, new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Note_Perfect"));

        var rankEnu = rankAssetDic.GetEnumerator();
        while (rankEnu.MoveNext())
        {
            rankEnu.Current.Value.Load(LoadComplete);
        }

        FootEffCtrl = new FootEffectController();
        // The foot effect init is the seventh completion source, after the music asset and the
        // five effects.
        FootEffCtrl.Init(AppInterface.RoomModule.GetRoom().RoomRoot, eDanceGameMode.RoomDanceTaiko, LoadComplete);

    }

    /// <summary>
    /// Releases the foot effects, the effect assets and the music asset. The effect instances
    /// placed under judgeEffRoot are not touched here.
    /// </summary>
    public void Destroy()
    {
        if (FootEffCtrl != null)
        {
            FootEffCtrl.Destroy();
            FootEffCtrl = null;
        }

        var rankEnu = rankAssetDic.GetEnumerator();
        while (rankEnu.MoveNext())
        {
            rankEnu.Current.Value.Destroy();
        }
        rankAssetDic.Clear();


        musicDataAsset.Destroy();
        musicDataAsset = null;
    }

    /// <summary>
    /// Seven completions are expected: one music asset, five effect assets and one foot effect
    /// init.
    /// </summary>
    void LoadComplete()
    {
        loadCount++;

        if (loadCount == 7)
        {
            // The game works on the clone returned by Clone, not on the asset's AssetData.
            MusicData data = musicDataAsset.AssetData.Clone();
            musicData = data;

            //实例化打击点特效对象
            var rankEnu = rankAssetDic.GetEnumerator();
            while (rankEnu.MoveNext())
            {
                // Each effect is added under judgeEffRoot at half scale and starts hidden;
                // ShowJudgeEffect plays it later.
                GameObject res = NGUITools.AddChild(judgeEffRoot.gameObject, rankEnu.Current.Value.Prefab as GameObject);
                res.transform.localScale = Vector3.one * 0.5f;
                res.SetActive(false);
                rankCtrlDic[rankEnu.Current.Key] = res.AddComponent<UIParticleCtrl>();
            }

			if(loadComplete != null)
			{
				loadComplete();
			}
        }
    }

    /// <summary>
    /// Picks the track by difficulty (1 easy, 2 normal, anything else hard) and precomputes each
    /// note's times in seconds of music.
    /// </summary>
    void InitData()
    {
        List<TrackNote> list;
        if (difficulty == 1)
        {
            list = musicData.EasyTrackNotes;
        }
        else if (difficulty == 2)
            list = musicData.NormalTrackNotes;
        else
            list = musicData.HardTrackNotes;

        musicBPM         = musicData.BPM;
        // For example, 120 BPM gives 0.5 s per beat.
        oneBeatTime      = 60 / musicBPM;

        nowNoteIndex     = 0;

        // At 0.5 s per beat, 4 lead beats give 2 s between a note's appearance and its judge time.
        float leatBeatTime = leatBeat * oneBeatTime;            //前置时间

        //FirstBeatTime为第一个节拍后的一段休息时间，以这个时间为分界点前提时间时，音符就会延时。
        musicBeginTime = (musicData.FirstBeatTime + JallaRa.Network.Utility.CSingleton<ClientData.ClientSetting>.Singleton.BubbleOffsetTime) / 1000;     //musicBeginTime是实际开始音符前位移的时间，以(judgeTime - leatBeatTime)为分界点

        // The sum of FirstBeatTime and the client offset is in milliseconds and is divided into
        // seconds; a negative result is only logged.
        if (musicBeginTime < 0)
        {
            Debug.LogWarning("Taiko MusicBeginTime: " + musicBeginTime);
        }

        float totalLenght = Vector3.Distance(beginPos, judgePos);
        // For example, a distance of 800 gives 200 pixels per beat.
        oneBeatLenght = totalLenght / leatBeat;

        for (int i = 0; i < list.Count; i++)
        {
            TaikoNote note = new TaikoNote(list[i]);
            noteDataList.Add(note);

            // Beat numbers start at 1. Beat 2, index 2, at 0.5 s per beat gives musicBeginTime +
            // (2 + 0.5 - 1) * 0.5 = musicBeginTime + 0.75.
            note.judgeTime = musicBeginTime + ((note.beat + note.noteIndex / oneBeatNote - 1f) * oneBeatTime);
            note.displayTime = note.judgeTime - leatBeatTime;

            // At 0.5 s per beat and 200 px per beat, the note stops being judgeable 0.2 s after
            // its judge time and is removed 0.425 s after it.
            note.endJudgeTime = note.judgeTime + oneBeatTime * (judgeBackPixel / oneBeatLenght);
            note.hideTime = note.judgeTime + oneBeatTime * (hidePixel / oneBeatLenght);

            if (note.noteType == eTaikoNoteType.Long)
            {
                // A long note ends by duration instead; a duration of 8 is 2 beats, which gives
                // 400 px and 1 s of hold at the example values.
                note.longNoteLenght = note.duration / oneBeatNote * oneBeatLenght;
                note.continueTime = note.duration / oneBeatNote * oneBeatTime;
                note.endJudgeTime = note.judgeTime + note.continueTime;
                note.hideTime = note.judgeTime + oneBeatTime * (hidePixel / oneBeatLenght) + note.continueTime;
            }
        }

        maxNoteIndex = noteDataList.Count;
        nowNoteData = noteDataList[0];
    }

    /// <summary>
    /// Stores the prefabs and the path ends, then builds the note timings; Load must have completed
    /// first so that musicData is set.
    /// </summary>
    public void BeginGame(GameObject single, GameObject slider, GameObject l, GameObject root, Transform beginPos, Transform judgePos)
    {
        isPlaying = true;

        prefabSingleObj = single;
        prefabSliderObj = slider;
        prefabLongObj = l;
        noteRoot = root;
        this.beginPos = beginPos.localPosition;
        this.judgePos = judgePos.localPosition;

        InitData();
    }

    /// <summary>
    /// Only runs while the BGM source is playing, so pausing the audio also freezes spawning,
    /// movement and misses.
    /// </summary>
    public void Update()
    {
        if (isPlaying)
        {
            if (playSource.isPlaying)
            {
                nowMusicTime = AudioManager.GetAudioTime(eAudioChannel.BGM);

                // At most one note spawns per frame; several notes due on the same frame spawn on
                // the frames that follow.
                if (nowNoteData != null && nowMusicTime >= nowNoteData.displayTime)
                {
                    if (nowNoteIndex < maxNoteIndex - 1)
                    {
                        CreateNote(noteDataList[nowNoteIndex]);
                        nowNoteIndex++;
                        nowNoteData = noteDataList[nowNoteIndex];
                    }
                    else
                    {
                        CreateNote(noteDataList[nowNoteIndex]);
                        nowNoteData = null;
                    }
                }

                if (noteUIList.Count > 0)
                {
                    int destoryIndex = -1;

                    for (int i = 0; i < noteUIList.Count; i++)
                    {
                        //计算跳动点距离
                        float offsetGap = (nowMusicTime - noteUIList[i].noteData.displayTime) / oneBeatTime;
                        // Notes move toward negative x at oneBeatLenght per beat, so by judgeTime
                        // each one has moved the full begin-to-judge distance from beginPos.
                        float changePosX = beginPos.x - offsetGap * oneBeatLenght;
                        Vector3 postion = noteUIList[i].cachedTransform.localPosition;
                        postion.x = changePosX;
                        noteUIList[i].cachedTransform.localPosition = postion;

                        // IsHit is set before scoring, so a note past its judge window counts as a
                        // Miss only once; a long note that took at least one hit is not missed.
                        if (nowMusicTime >= noteUIList[i].noteData.endJudgeTime && !noteUIList[i].IsHit)
                        {
                            noteUIList[i].IsHit = true;

                            //如果是长音且已经击打，则无需再判断
                            if ((noteUIList[i].NoteType != eTaikoNoteType.Long || noteUIList[i].HitNumb == 0))
                            {
                                //显示Miss
                                CalculateSoul(noteUIList[i].noteData, eNoteJudgeLevel.Miss);
                                ShowJudgeEffect(eNoteJudgeLevel.Miss);
                            }
                        }

                        // Only the first expired note is recycled per frame; any others are
                        // removed on later frames.
                        if (destoryIndex < 0 && nowMusicTime >= noteUIList[i].noteData.hideTime)
                        {
                            destoryIndex = i;
                        }
                    }
                    if (destoryIndex >= 0)
                    {
                        UI_TaikoNoteBase temp = noteUIList[destoryIndex];
                        noteUIList.RemoveAt(destoryIndex);
                        RecycleUINote(temp);
                    }

                }
            }


        }
    }

    /// <summary>
    /// Takes a pooled or new view, binds the note data to it and shows it at the start of the path.
    /// </summary>
    void CreateNote(TaikoNote note)
    {
        UI_TaikoNoteBase uiNote = GetUINote(note);
        uiNote.InitData(note);
        noteUIList.Add(uiNote);
        uiNote.cachedTransform.localPosition = beginPos;
        uiNote.cachedGameObject.SetActive(true);
     }

    /// <summary>
    /// Judges one input against the oldest unhit note and returns true for a counted, non-Miss hit.
    /// Slider input only matches slider notes; other input matches single or long notes.
    /// </summary>
    public bool CheckHit(eTaikoDirection dir, bool isSlider = false)
    {
        if (isPlaying)
        {
            if (noteUIList.Count > 0)
            {
                tempNote = null;
                // Only the oldest unhit note is judged; if its type or direction does not match,
                // the input returns false without touching later notes.
                tempNote = noteUIList.Find(n => !n.IsHit);

                if (tempNote == null)
                {
                    return false;
                }

                if (isSlider)
                {
                    if (tempNote.NoteType == eTaikoNoteType.Slider && dir == tempNote.noteData.direction)
                    {
                        if (CheckIsInNoteRound(nowMusicTime, tempNote.noteData.judgeTime))
                        {
                            eNoteJudgeLevel level = GetJudgeLevel(nowMusicTime, tempNote.noteData.judgeTime);
                            CalculateSoul(tempNote.noteData, level);
                            ShowJudgeEffect(level);
                            noteUIList.Remove(tempNote);
                            RecycleUINote(tempNote);
                            return level != eNoteJudgeLevel.Miss;
                        }
                    }
                }
                else
                {
                    if (tempNote.NoteType == eTaikoNoteType.Single && dir == tempNote.noteData.direction)
                    {
                        if (CheckIsInNoteRound(nowMusicTime, tempNote.noteData.judgeTime))
                        {
                            eNoteJudgeLevel level = GetJudgeLevel(nowMusicTime, tempNote.noteData.judgeTime);
                            CalculateSoul(tempNote.noteData, level);
                            ShowJudgeEffect(level);
                            noteUIList.Remove(tempNote);
                            RecycleUINote(tempNote);
                            return level != eNoteJudgeLevel.Miss;
                        }
                    }
                    else if (tempNote.NoteType == eTaikoNoteType.Long && CheckIsInLongRound(nowMusicTime, tempNote.noteData) && nowMusicTime > lastHitTime + longHitInterval)
                    {
                        tempNote.HitNumb++;
                        CalculateSoul(tempNote.noteData, eNoteJudgeLevel.Cool);
                        lastHitTime = nowMusicTime;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Hides every effect from Miss through Perfect that has an instance, then replays the chosen
    /// one.
    /// </summary>
    void ShowJudgeEffect(eNoteJudgeLevel level)
    {
        for (eNoteJudgeLevel _id = eNoteJudgeLevel.Miss; _id <= eNoteJudgeLevel.Perfect; ++_id)
        {
            if (rankCtrlDic.ContainsKey(_id))
            {
                rankCtrlDic[_id].HideImmediate();
            }
        }
        rankCtrlDic[level].Play(1f);
    }

    bool CheckIsInLongRound(float nowTime, TaikoNote noteData)
    {
        return nowTime >= noteData.judgeTime && nowTime <= noteData.endJudgeTime;
    }

    /// <summary>
    /// The window is half-open, [judgeTime - front, judgeTime + back); at the example values front
    /// is 0.25 s and back is 0.2 s.
    /// </summary>
    bool CheckIsInNoteRound(float nowTime, float judgeTime)
    {
        if (nowTime >= (judgeTime + oneBeatTime * (judgeBackPixel / oneBeatLenght)))
            return false;

        if (nowTime < (judgeTime - oneBeatTime * (judgeFrontPixel / oneBeatLenght)))
            return false;

        return true;
    }

    /// <summary>
    /// Maps the offset to a fraction of the early or late window. For example, 0.1 s early with a
    /// 0.25 s front gives 0.4, which is Great; 0.1 s late with a 0.2 s back gives -0.5, which is
    /// also Great. A fraction of exactly 1 matches no range and stays Miss.
    /// </summary>
    eNoteJudgeLevel GetJudgeLevel(float nowTime, float judgeTime)
    {
        float minTime = judgeTime - oneBeatTime * (judgeFrontPixel / oneBeatLenght);
        float maxTime = judgeTime + oneBeatTime * (judgeBackPixel / oneBeatLenght);
        if (nowTime <= maxTime && nowTime >= minTime)
        {
            eNoteJudgeLevel result = eNoteJudgeLevel.Miss;

            float noteBeat = 0f;
            if (nowTime <= judgeTime)
                noteBeat = (judgeTime - nowTime) / (judgeTime - minTime);
            else
                noteBeat = (nowTime - judgeTime) / (maxTime - judgeTime) * -1;

            for (int i = 0; i < judgeRangeList.Count; i++)
            {
                if (noteBeat >= judgeRangeList[i].StartBeat && noteBeat < judgeRangeList[i].EndBeat)
                {
                    result = judgeRangeList[i].RangeRank;
                }
            }

            return result;
        }

        return eNoteJudgeLevel.Miss;
    }

    /// <summary>
    /// Reuses a pooled view of the note's type or instantiates its prefab under noteRoot; a type
    /// that is none of the three returns null.
    /// </summary>
    UI_TaikoNoteBase GetUINote(TaikoNote note)
    {
        UI_TaikoNoteBase result = null;
        if (note.noteType == eTaikoNoteType.Single)
        {
            if (singleNoteQueue.Count > 0)
            {
                result = singleNoteQueue.Dequeue();
            }
            else
            {
                result = NGUITools.AddChild(noteRoot, prefabSingleObj).GetComponent<UI_TaikoNoteBase>();
            }
        }
        else if (note.noteType == eTaikoNoteType.Long)
        {
            if (longNoteQueue.Count > 0)
            {
                result = longNoteQueue.Dequeue();
            }
            else
            {
                result = NGUITools.AddChild(noteRoot, prefabLongObj).GetComponent<UI_TaikoNoteBase>();
            }
        }
        else if (note.noteType == eTaikoNoteType.Slider)
        {
            if (sliderNoteQueue.Count > 0)
            {
                result = sliderNoteQueue.Dequeue();
            }
            else
            {
                result = NGUITools.AddChild(noteRoot, prefabSliderObj).GetComponent<UI_TaikoNoteBase>();
            }
        }

        return result;
    }


    /// <summary>
    /// Hides the view and returns it to the pool for its type so that GetUINote can reuse it.
    /// </summary>
    void RecycleUINote(UI_TaikoNoteBase note)
    {
        note.Hide();
        if (note.NoteType == eTaikoNoteType.Single)
        {
            singleNoteQueue.Enqueue(note);
        }
        else if (note.NoteType == eTaikoNoteType.Long)
        {
            longNoteQueue.Enqueue(note);
        }
        else if (note.NoteType == eTaikoNoteType.Slider)
        {
            sliderNoteQueue.Enqueue(note);
        }
    }

    /// <summary>
    /// Reads seven integer settings by id; Int32.Parse throws if a value is not numeric.
    /// </summary>
    void InitCalculateData()
    {
        taikoComboRank = Config_t_system_config.Singleton.TaikoComboRank;
        singleBaseSoul = Int32.Parse(Config_t_system_config.Singleton.GetConfig(164).f_value);
        sliderBaseSoul = Int32.Parse(Config_t_system_config.Singleton.GetConfig(165).f_value);
        longBaseSoul   = Int32.Parse(Config_t_system_config.Singleton.GetConfig(166).f_value);

        perfectRatio = Int32.Parse(Config_t_system_config.Singleton.GetConfig(167).f_value);
        greateRatio  = Int32.Parse(Config_t_system_config.Singleton.GetConfig(168).f_value);
        coolRatio    = Int32.Parse(Config_t_system_config.Singleton.GetConfig(169).f_value);
        GoodRatio    = Int32.Parse(Config_t_system_config.Singleton.GetConfig(170).f_value);
    }

    /// <summary>
    /// A Miss only resets the combo, and the broadcasts fire only when there was a combo to break.
    /// A single or slider hit raises the combo and scores by judge ratio. A long hit keeps the
    /// combo unchanged and always scores with a judge ratio of 100.
    /// </summary>
    void CalculateSoul(TaikoNote noteData, eNoteJudgeLevel lvl)
    {
        if (lvl == eNoteJudgeLevel.Miss)
        {
            if (currentCombo != 0)
            {
                currentCombo = 0;
                Messenger<int>.Broadcast("BubbleModelChangeComboLvl", currentComboLevel);
                Messenger.Broadcast("BubbleModeComboStop");

                Messenger<uint>.Broadcast("HideCharacterFootEff", JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID);
            }
            return;
        }

        int addVal = 0;
        if (noteData.noteType != eTaikoNoteType.Long)
        {
            currentCombo++;
            //----计算暂存的combo等级
            int tempComboLvl = 0;
            // With thresholds 10 and 30, a combo of 11 gives level 1, 31 gives level 2, and 10
            // stays at level 0. The stored level is not cleared on a Miss; it is recomputed on the
            // next non-long hit.
            for (int i = 0; i < taikoComboRank.Length; i++)
            {
                if (currentCombo <= taikoComboRank[i].combo)
                {
                    break;
                }
                tempComboLvl = i + 1;
            }
            //如果combo等级变化，弹板子
            if (tempComboLvl != currentComboLevel)
            {
                currentComboLevel = tempComboLvl;
                Messenger<int>.Broadcast("BubbleModelChangeComboLvl", currentComboLevel);

                Messenger<uint, byte, Transform>.Broadcast("ShowCharacterFootEff", JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID,
                    (byte)currentComboLevel, AppInterface.RoomModule.RoomPlayer.player.FootTrans);
            }
            //----------------------
            uint comboRatio = getComboRatio(currentCombo);
            // With base 10, judge ratio 100 and combo ratio 120, the score is 10 * 100 * 120 /
            // 10000 = 12, using integer division.
            addVal = (int)(GetNoteBaseSoul(noteData.noteType) * GetNoteJudgeRatio(lvl) * comboRatio) / 10000;
            Messenger<uint, float>.Broadcast("BubbleModeComboAdd", currentCombo, comboRatio/100f);
        }
        else //长音直接计算100%就好了
        {
            addVal = (int)(GetNoteBaseSoul(noteData.noteType) * 100 * getComboRatio(currentCombo)) / 10000;
        }
        currentSoul += addVal;
        Messenger<int>.Broadcast(UI_DanceTaiko.RefreshTaikoSoulValue, currentSoul);
    }

    int GetNoteBaseSoul(eTaikoNoteType noteType)
    {
        if (noteType == eTaikoNoteType.Single)
            return singleBaseSoul;
        else if (noteType == eTaikoNoteType.Long)
            return longBaseSoul;
        else return sliderBaseSoul;
    }

    /// <summary>
    /// Bad maps to the GoodRatio setting; Miss and any other level give 0.
    /// </summary>
    int GetNoteJudgeRatio(eNoteJudgeLevel lvl)
    {
        if (lvl == eNoteJudgeLevel.Perfect)
            return perfectRatio;
        else if (lvl == eNoteJudgeLevel.Great)
            return greateRatio;
        else if (lvl == eNoteJudgeLevel.Cool)
            return coolRatio;
        else if (lvl == eNoteJudgeLevel.Bad)
            return GoodRatio;
        else return 0;
    }

    /// <summary>
    /// Returns the ratio of the last threshold the combo exceeds, or 100 when it exceeds none.
    /// </summary>
    uint getComboRatio(uint _combo)
    {
        uint ratio = 100;
        for (int i = 0; i < taikoComboRank.Length; i++)
        {
            if (_combo <= taikoComboRank[i].combo)
            {
                break;
            }
            ratio = taikoComboRank[i].ratio;
        }
        return ratio;
    }
}
