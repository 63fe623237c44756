/*
 * Drives a dancer's beat-timed animation against the background music clock. InitController stores
 * the dancer, music timing and animation data, picks the solo or duet beat list, turns each beat
 * into seconds, and spawns hidden item models under the dancer. UpdateState is called repeatedly
 * and compares BGM audio time with each entry's DanceTime, moving animIndex forward and asking the
 * dancer to play the matching DanceAnimData. Once show-time data is set, it switches to that list
 * through SuspendToDueDance, and ReturnToDanceAnim resumes the regular list at the current music
 * position. DanceAnimData, KeyBeatFrame and their comparer hold per-animation beat-to-frame
 * tables.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using System.Collections;
using System;
using Dance.MusicTool;
using JallaRa;

namespace Dance.DanceAnim
{
    /// <summary>
    /// InitController must run before BeginDance, UpdateState or any other method that uses dancer,
    /// because dancer stays null until then.
    /// </summary>
    public class DanceAnimController
    {
        /// <summary>
        /// Keyed by animation name; InitController adds only keys not already present, so across
        /// repeated calls the first data seen for a name is kept.
        /// </summary>
        private IDictionary<string, DanceAnimData> DataDics = new Dictionary<string, DanceAnimData>();
        private IDancerController dancer;
        private string currentAnimName = string.Empty;
        private float bpm;

		private UnityEngine.Animation animPlayer;

        /// <summary>
        /// Animation components of the spawned item models, keyed by the item dictionary's keys;
        /// GetItemAnimation reads from it and Dispose destroys the objects.
        /// </summary>
        private Dictionary<string, UnityEngine.Animation> itemAnimDic = new Dictionary<string, UnityEngine.Animation>();
        
        /// <summary>
        /// Stays false until audio time reaches the first entry's DanceTime; after that UpdateState
        /// only steps to later entries.
        /// </summary>
        private bool isDancing = false;

        private Dance.MusicTool.MusicData currMusicData;
        private List<DanceBeatAnim> AnimList = new List<DanceBeatAnim>();
        private float danceStartTime;
        private float danceEndTime;
        public AudioSource playSource;
        /// <summary>
        /// Advanced only while it is below animCount - 1, so it never moves past the last entry.
        /// </summary>
        private int animIndex;
        private int animCount;

		private eDanceGameMode danceMode = eDanceGameMode.Bubble;
          
		public DanceAnimController()
		{
			teamType = ERoomTeamType.ERoomTeamType_None;
			isSecDancer = false;
		}

		public DanceAnimController(ERoomTeamType _teamType, bool _isSecDancer, eDanceGameMode _danceMode)
		{
			teamType = _teamType;
			isSecDancer = _isSecDancer;
			danceMode = _danceMode;
		}

        /// <summary>
        /// Music times are taken as milliseconds and stored as seconds: FirstBeatTime 1500 becomes
        /// danceStartTime 1.5.
        /// </summary>
        public void SetMusic(Dance.MusicTool.MusicData _musicData,AudioSource _playSource)
        {
            currMusicData = _musicData;
            bpm = currMusicData.BPM;

            danceStartTime = currMusicData.FirstBeatTime/1000f;
            danceEndTime = currMusicData.LastBeatTime/1000f;
			playSource = _playSource;
        }

        /// <summary>
        /// Returns to the waiting state, so entry 0 starts again once audio time reaches its
        /// DanceTime.
        /// </summary>
        public void BeginDance()
        {
            isDancing = false;
            animIndex = 0;
            dancer.PlayDanceIdleAnim();
        }

        /// <summary>
        /// getBeatTime reads bpm and danceStartTime, so SetMusic must run before this method.
        /// </summary>
        public void InitBeatAnim(List<DanceBeatAnim> list)
        {
            AnimList.Clear();

                AnimList.AddRange(list);
            animIndex = 0;

            animCount = AnimList.Count;

            for (int i = 0; i < AnimList.Count; i++)
            {
                AnimList[i].DanceTime = getBeatTime(AnimList[i].DanceBeat);
            }

        }

        /// <summary>
        /// SetMusic comes before InitBeatAnim because beat times depend on the stored bpm and start
        /// time.
        /// </summary>
        public void InitController(IDancerController character,Dance.MusicTool.MusicData _musicData,AudioSource _playSource,
                               IDictionary<string,DanceAnimData> daDatas, Dictionary<string,Common.ModelAssetItem> itemDic)
        {
            dancer = character;
            dancer.PlayDanceIdleAnim();
		    animPlayer = character.gameObject.GetComponent<UnityEngine.Animation>();

            SetMusic(_musicData, _playSource);
			// A couple dancer uses the duet list only when it has entries and the mode is not
			// Audition, Dynamic or BurstAu; every other case uses the regular list.
			if ( teamType == ERoomTeamType.ERoomTeamType_Couple
				&& _musicData.DueDanceAnimList != null
				&& _musicData.DueDanceAnimList.Count != 0
				&& danceMode!= eDanceGameMode.Audition
                && danceMode!= eDanceGameMode.Dynamic
				&& danceMode!= eDanceGameMode.BurstAu ) 
			{
				InitBeatAnim(_musicData.DueDanceAnimList);
			} 
			else
			{
				InitBeatAnim(_musicData.DanceAnimList);
			}
			
            var enumerator = daDatas.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if (!DataDics.ContainsKey(enumerator.Current.Key))
                {
                    DataDics.Add(enumerator.Current.Key, enumerator.Current.Value);
                }
            }

            // Each item prefab is placed under the dancer at identity local position, rotation and
            // scale, hidden, and moved to the dancer's layer.
            if (itemDic != null)
            {
                var dicEnumerator = itemDic.GetEnumerator();
                while (dicEnumerator.MoveNext())
                {
                    GameObject itemGo = UnityEngine.Object.Instantiate(dicEnumerator.Current.Value.Prefab) as GameObject;
                    itemGo.transform.parent = dancer.transform;
                    itemGo.transform.localPosition = Vector3.zero;
                    itemGo.transform.localRotation = Quaternion.identity;
                    itemGo.transform.localScale = Vector3.one;
                    itemAnimDic[dicEnumerator.Current.Key] = itemGo.GetComponent<Animation>();
                    itemGo.gameObject.SetActive(false);
                    CommonFunc.SetLayer(itemGo, dancer.gameObject.layer);
                }                
            }
        }
		
        /// <summary>
        /// A secondary dancer in a couple room plays DueDanceAnim when it is non-empty; otherwise
        /// DanceAnim is played. The chosen name must be a key in DataDics, or the indexer throws.
        /// </summary>
        private void ChangeNextDanceAnim()
        {            
			currentAnimName = ( teamType == ERoomTeamType.ERoomTeamType_Couple && isSecDancer && !string.IsNullOrEmpty (AnimList [animIndex].DueDanceAnim) ? AnimList [animIndex].DueDanceAnim : AnimList [animIndex].DanceAnim );

			dancer.PlayDanceAnim(DataDics[currentAnimName], AnimList[animIndex].DanceTime, currMusicData.BPM, playSource, this);
        }

        /// <summary>
        /// Looks up the item name from the music animation item config for animName and appends
        /// "_baby" when isBaby is set. Returns null when there is no config or no spawned item of
        /// that name.
        /// </summary>
        public UnityEngine.Animation GetItemAnimation(string animName, bool isBaby = false)
        {
            Item_t_music_anim_item itemInfo = Config_t_music_anim_item.Singleton.GetConfig(animName);
            if (itemInfo != null)
            {
                string itemName = itemInfo.f_ItemName;

                if (isBaby)
                {
                    itemName = itemInfo.f_ItemName + "_baby";
                }

                if (itemAnimDic.ContainsKey(itemName))
                {
                    return itemAnimDic[itemName];
                }

            }
            return null;
        }

        public bool isPlayingShowTimeAnim { get; private set; }
        private float audioTime;
        private List<DanceBeatAnim> ShowTimeAnimList = new List<DanceBeatAnim>();
        private bool needShowTimeAnim = false;
        private int curShowTimeIndex = 0;
		private bool isSecDancer;
		private ERoomTeamType teamType;
        /// <summary>
        /// Steps at most one entry per call: with entries at 2.0 s and 3.0 s, audio at 2.1 s starts
        /// entry 0, and at 3.0 s the index moves to 1. A large jump in audio time is caught up over
        /// several calls. Nothing moves while a show-time animation is playing.
        /// </summary>
        public void UpdateState()
        {
            if (playSource == null)
            {
                return;
            }

			audioTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
           

            if (!isPlayingShowTimeAnim )
            {
                if (!isDancing)
                {
                    if (audioTime >= AnimList[animIndex].DanceTime)
                    {
                        isDancing = true;
                        ChangeNextDanceAnim();
                    }
                }
                else
                {
                    if (animIndex < animCount - 1
                        && audioTime >= AnimList[animIndex + 1].DanceTime)
                    {
                        animIndex++;

                        ChangeNextDanceAnim();
                    }
                    
                }

                // Show-time entries fire in list order. SuspendToDueDance sets
                // isPlayingShowTimeAnim, which halts the regular list until ReturnToDanceAnim
                // runs.
                if (needShowTimeAnim && audioTime >= ShowTimeAnimList[curShowTimeIndex].DanceTime)
                {
                    SuspendToDueDance();
                }
            }
        }

        public void SetIdleState()
        {
            dancer.PlayDanceIdleAnim();
        }

        /// <summary>
        /// Moves to the next entry without checking audio time; at the last entry it falls back to
        /// idle.
        /// </summary>
        public void ChangeNextAnim()
        {
            if (animIndex < animCount - 1)
            {
                animIndex++;
                ChangeNextDanceAnim();
            }
            else
            {
                dancer.PlayDanceIdleAnim();
            }
        }

        public void SuspendToDanceMiss()
        {
            dancer.PlayDanceMissAnim(this);
        }

        /// <summary>
        /// Keeps a reference to the list itself. UpdateState triggers entries by their existing
        /// DanceTime, which this method does not compute.
        /// </summary>
        public void SetShowTimeAnimData(List<DanceBeatAnim> list)
        {
            curShowTimeIndex = 0;
            needShowTimeAnim = true;
            ShowTimeAnimList  =  list;
        }

        /// <summary>
        /// Plays the current show-time entry and advances curShowTimeIndex; after the last entry
        /// needShowTimeAnim is cleared so UpdateState stops checking the list.
        /// </summary>
        public void SuspendToDueDance()
        {
            isPlayingShowTimeAnim = true;

			string aName = (  teamType == ERoomTeamType.ERoomTeamType_Couple
						&& isSecDancer && !string.IsNullOrEmpty (ShowTimeAnimList [curShowTimeIndex].DueDanceAnim) ? ShowTimeAnimList [curShowTimeIndex].DueDanceAnim : ShowTimeAnimList [curShowTimeIndex].DanceAnim );

			dancer.PlayDanceAnim(DataDics[aName], ShowTimeAnimList[curShowTimeIndex].DanceTime, currMusicData.BPM, playSource, this);

            curShowTimeIndex++;

            if (curShowTimeIndex >= ShowTimeAnimList.Count)
            {
                needShowTimeAnim = false;
            }
        }

        /// <summary>
        /// Searches forward from animIndex for the first entry i whose successor has not started
        /// yet (currTime &lt; AnimList[i+1].DanceTime) and plays entry i. Example: times 1, 2 and 3
        /// s, animIndex 0 and currTime 2.5 give i = 1. If no entry fits, the last entry replays
        /// when animIndex already points at it and currTime is before danceEndTime; otherwise the
        /// dancer goes idle.
        /// </summary>
        public void ReturnToDanceAnim()
        {
            isPlayingShowTimeAnim = false;

            float currTime = AudioManager.GetAudioTime(eAudioChannel.BGM);

            bool isFindAnim = false;

            for (int i = animIndex; i < animCount - 1; i++)
            {
                if (currTime < AnimList[i + 1].DanceTime)
                {
                    animIndex = i;

                    ChangeNextDanceAnim();

                    isFindAnim = true;

                    break;
                }
            }

            if (!isFindAnim)
            {
                if (animIndex == animCount - 1
                    && currTime < danceEndTime)
                {
                    ChangeNextDanceAnim();

                    isFindAnim = true;
                }
                else
                {
                    dancer.PlayDanceIdleAnim();
                }
            }
        }

        /// <summary>
        /// Beats are numbered from 1, and smaller values are raised to 1. Each beat lasts 60 / bpm
        /// seconds: bpm 120, start 1.5 s and beat 5 give 1.5 + 4 / 120 * 60 = 3.5 s.
        /// </summary>
        private float getBeatTime(int Beat)
        {
            if (Beat < 1)
            {
                Beat = 1;
            }

            return danceStartTime + (Beat - 1) / bpm * 60;

        }

        /// <summary>
        /// Null entries are skipped, for example items whose object had no Animation component.
        /// </summary>
        public void Dispose()
        {
            var dicEnumrator = itemAnimDic.GetEnumerator();
            while (dicEnumrator.MoveNext())
            {
                if (dicEnumrator.Current.Value != null)
                {
                    UnityEngine.Object.Destroy(dicEnumrator.Current.Value.gameObject);
                }
            }
            itemAnimDic.Clear();
        }	
    }

    /// <summary>
    /// Maps key beats of one animation to frame numbers. The clip is referenced by GUID, and
    /// AnimClip is a runtime-only field that is not serialized.
    /// </summary>
    public class DanceAnimData :ScriptableObject
    {
        //每个动作的名称
        public string AnimName;

        //整曲动作的总拍数
        public int BeatCount;

        //整个动作的总帧数
        public int FrameCount;

        //关键节拍信息
        public List<KeyBeatFrame> KeyBeatFrames = new List<KeyBeatFrame>();

        public string AnimClipGUID;
        [NonSerialized]
        public AnimationClip AnimClip;

        public void Reset()
        {
            AnimName = string.Empty;
            BeatCount = 0;
            FrameCount = 0;
            KeyBeatFrames.Clear();

            AnimClipGUID = string.Empty;
            AnimClip = null;
        }

        /// <summary>
        /// Deep-copies the key beat frames and sorts them by beat. AnimClip is not copied, so it
        /// stays null on the clone.
        /// </summary>
        public DanceAnimData Clone()
        {
            DanceAnimData data = CreateInstance<DanceAnimData>();
            data.AnimName = AnimName;
            data.BeatCount = BeatCount;
            data.FrameCount = FrameCount;

            for (int i = 0; i < KeyBeatFrames.Count; i++)
            {
                KeyBeatFrame frame = KeyBeatFrames[i].Clone();

                data.KeyBeatFrames.Add(frame);
            }

            KeyBeatFrameComparer comparer = new KeyBeatFrameComparer();
            data.KeyBeatFrames.Sort(comparer);
            data.AnimClipGUID = AnimClipGUID;
            return data;
        }

        /// <summary>
        /// Spreads beats evenly: beat b maps to frame (int)(b * FrameCount / BeatCount), so 120
        /// frames over 4 beats give 30, 60, 90 and 120. Does nothing, and keeps the existing table,
        /// unless both counts are positive and AnimName is non-empty.
        /// </summary>
        public void AutoKeyBeat()
        {
            if (BeatCount > 0 && FrameCount > 0 && !string.IsNullOrEmpty(AnimName))
            {
                KeyBeatFrames.Clear();

                float fbeatf = FrameCount / (float)BeatCount;

                for (int i = 0; i < BeatCount; i++)
                {
                    int b = i + 1;

                    int f = (int) (b * fbeatf);

                    f = Mathf.Clamp(f, 0, FrameCount);

					KeyBeatFrames.Add(new KeyBeatFrame(b, f));
                    
                }
            }
        }
    }

    [Serializable]
    public class KeyBeatFrame
    {
        public int Beat;
        public int Frame;

		public KeyBeatFrame(int beat, int frame)
		{
            Beat = beat;
            Frame = frame;
        }

        public KeyBeatFrame Clone()
        {
            return new KeyBeatFrame(Beat, Frame);
        }
    }

    /// <summary>
    /// Sorts by ascending beat; Clone uses it.
    /// </summary>
    public class KeyBeatFrameComparer : IComparer<KeyBeatFrame>
    {
        public int Compare(KeyBeatFrame a, KeyBeatFrame b)
        {
            return a.Beat.CompareTo(b.Beat);
        }
    }
}
