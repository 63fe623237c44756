/*
 * Drives one dancer on the dance-ball floor: the local player, another player or an NPC. It takes
 * per-music move, clip and prop tables from a shared group controller, adds the clips to the
 * dancer's Animation component, and then plays moves on the music's beat timeline. The local
 * player goes BeginDance, then LoadAsset (assets, then audio), then PlayDancingMusic. Others go
 * OtherBeginDance, then LoadOtherAsset, with their start time shifted by server time. Update
 * advances the moves while Dancing is set. AddDancer must run before loading, because every later
 * step uses Dancer, and EndDance restores idle and releases this dancer's clips and props.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common;
using NewPlayer;
using Room;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Dance
{
    public class DanceBallRoomDancerController
    {
        /// <summary>
        /// These three tables start empty and are replaced in GetDataFromGroup by the group's own
        /// per-music dictionaries, so they usually share references with the group.
        /// </summary>
        Dictionary<string, DanceAnim.DanceAnimData> animDataDic = new Dictionary<string, DanceAnim.DanceAnimData>();
        Dictionary<string, AnimationClip> animClipDic = new Dictionary<string, AnimationClip>();
        Dictionary<string, ModelAssetItem> playerAnimItemAssetDic = new Dictionary<string, ModelAssetItem>();

        public Player player;
        public RoomPlayerData playerData;

        private bool isReadyAllRes = false;

        private AudioSource bgmAudio = null;
        private Action bgmCompleteCallback = null;
        private uint nowMusicID = 0;
        protected bool isLoadCharShadow = false;
        private bool isLeader = false;
        //初始化
        private byte posIndex = byte.MaxValue;
        private eDanceBallPlayerType dancePlayerType = eDanceBallPlayerType.none;

        public eDanceBallPlayerType DancePlayerType => dancePlayerType;


        //时间
        private float startTime;

        /// <summary>
        /// Server time at which the dance started; Update does nothing with moves while this is 0.
        /// </summary>
        private int musicTime = 0;

        private DanceBallDanceGroupController groupCtrl = null;

        //标志该角色是是玩家还是NPC
        private uint roleID;

        public uint RoleID { get => roleID; set => roleID = value; }

        private MusicTool.MusicData musicData = null;

        private GameObject npcObj;

        /// <summary>
        /// Selects the _L or _R animation tables and, per beat entry, DanceAnim (left) or
        /// DueDanceAnim (right).
        /// </summary>
        private bool isLeftAnim;

        //一些标志
        private bool isLoadAudio = false;
        private bool isClearAsset = false;

        public DanceBallRoomDancer Dancer = null;

        /// <summary>
        /// 开始舞蹈，调用此方法
        /// </summary>
        public void BeginDance(uint musicID, Action completeCallback, Action loadedCallback)
        {
            bgmCompleteCallback = completeCallback;
            // Only the local player's path turns the BGM module's data state off, and EndDance
            // turns it back on for the same case.
            AppInterface.BGMModule.GetBGM().SetDataState(false);
            nowMusicID = musicID;
            bgmAudio = AudioManager.GetAudioSource(eAudioChannel.BGM);

            GameDefine.Mono.StartCoroutine(LoadAsset(loadedCallback));
        }

        public void OtherBeginDance(uint musicID, Action loadedCallback,int _startTime)
        {
            nowMusicID = musicID;
            musicTime = _startTime;
            // Puts startTime in the past by the time already elapsed on the server, so Time.time -
            // startTime is the dance's progress. For example, server time 1000 and start 990 give
            // serverT 10 and startTime = Time.time - 10. The difference is subtracted straight
            // from Time.time seconds.
            var serverT = ClientPlayer.Singleton.SavedServerTime - _startTime;
            startTime = Time.time - serverT;
            GameDefine.Mono.StartCoroutine(LoadOtherAsset(loadedCallback));
        }

        public bool Dancing { get; private set; }

        public void EndDance()
        {
            Dancing = false;
                // Both DancePlayerType and dancePlayerType read the same field.
                if(DancePlayerType==eDanceBallPlayerType.self)
            {
                AppInterface.BGMModule.GetBGM().SetDataState(true);
            }
             
            isReadyAllRes = false;
            if(dancePlayerType==eDanceBallPlayerType.npc)
            {
                Dancer.NpcAni.Play("idle");
            }
            else
            {
                // Unity's overloaded bool check on the component skips the idle call when the
                // player's Animation has already been destroyed.
                if (Dancer.DancerAnim)
                    Dancer.DancerAnim.Play("daiji");
            }
            
            ClearAsset();
        }

        /// <summary>
        /// 资源加载完成并准备开始跳舞
        /// </summary>
        /// <returns></returns>
        IEnumerator LoadOtherAsset(Action loadedCallback)
        {
            isReadyAllRes = false;
            //加载动作
            groupCtrl.GetAsset(nowMusicID, delegate ()
            {
                isReadyAllRes = true;
            });
            // Busy-waits one frame at a time on the flag set by the group's callback; the loop
            // never ends if that callback never fires.
            while (!isReadyAllRes)
            {
                yield return null;
            }
            GetDataFromGroup();
            OtherDancerBeginDance(Dancer);
            // Other dancers load no audio and are left in idle; the beat timeline starts once
            // OtherPlayDancingMusic sets Dancing.
            loadedCallback();
        }

        IEnumerator LoadAsset(Action loadedCallback)
        {
            isReadyAllRes = false;
            //加载动作
            groupCtrl.GetAsset(nowMusicID,delegate()
            {
                isReadyAllRes = true;
            });
            while (!isReadyAllRes)
            {
                yield return null;
            }
            GetDataFromGroup();
            // The flag is reset before LoadAudio because the preload callback may set it, and the
            // wait below then falls through at once.
            isLoadAudio = false;
            //加载音频
            LoadAudio();
            while (!isLoadAudio)
            {
                yield return null;
            }
            OneDancerBeginDance(Dancer);
            loadedCallback();
        }

        void GetDataFromGroup()
        {
            var areaDic = ClientDanceBall.Singleton.DanceBallDancerAreaDir;
            var area = areaDic[posIndex];

            // Every lookup here indexes by nowMusicID, and NPCs also by roleID, so it throws
            // KeyNotFoundException unless the group loaded this music first.
            musicData = groupCtrl.allMusicData[nowMusicID];
            playerAnimItemAssetDic = groupCtrl.allPlayerAnimItemAssetDic[nowMusicID];
            if (dancePlayerType==eDanceBallPlayerType.npc)
            {
                animDataDic = groupCtrl.allAnimDataDic_NPC[nowMusicID][roleID];
                animClipDic = groupCtrl.allAnimClipDic_NPC[nowMusicID][roleID];
            }
            else
            {
                if (isLeftAnim)
                {
                    animDataDic = groupCtrl.allAnimDataDic_L[nowMusicID];
                    animClipDic = groupCtrl.allAnimClipDic_L[nowMusicID];
                }
                else
                {
                    animDataDic = groupCtrl.allAnimDataDic_R[nowMusicID];
                    animClipDic = groupCtrl.allAnimClipDic_R[nowMusicID];
                }
               
            }
            
        }

        /// <summary>
        /// 播放音乐和开始舞蹈
        /// </summary>
        public void PlayDancingMusic()
        {
            if (Dancing)
                return;
            // Marks the start as now in both clocks, so the local player's move times are measured
            // from the moment this call runs.
            musicTime = ClientPlayer.Singleton.SavedServerTime;
            startTime = Time.time;
            //播放音乐
            if (dancePlayerType==eDanceBallPlayerType.self)
            {
                AudioManager.PlayAudio(musicData.Name, eAudioChannel.BGM);
            }
            Dancing = true;
        }

        public void OtherPlayDancingMusic()
        {
            
            Dancing = true;
        }

        #region 角色动画控制
        //道具
        //道具的动画管理
        Dictionary<string, Animation> itemAnimDic = new Dictionary<string, Animation>();

        List<MusicTool.DanceBeatAnim> AnimList = new List<MusicTool.DanceBeatAnim>();
        private int animIndex = 0;     //当前舞蹈动作的索引
        private int animCount = 0;      //动作的总数
        private float bpm = 60;     //音乐的速度
        private float danceStartTime = 0, danceEndTime = 0;   //一段音乐开始舞蹈的时间，一段音乐舞蹈结束的时间
        private bool isAnimDancing = false;    //是否正在舞蹈
        private string currentAnimName;//存储角色当前播放的动作
       public DanceBallRoomDancerController(RoomPlayerData data, byte posID, DanceBallDanceGroupController _groupCtrl,bool isLeftAnim)
        {
            playerData = data;
            roleID = data.roleId;
            posIndex = posID;
            groupCtrl = _groupCtrl;
            // A player is "self" only when the role ID equals the logged-in role; every other
            // player is "other".
            dancePlayerType = data.roleId==ClientPlayer.Singleton.RoleInfo.RoleID? eDanceBallPlayerType.self: eDanceBallPlayerType.other;

            var areaDic = ClientDanceBall.Singleton.DanceBallDancerAreaDir;
            DancePartyDanceTeam area = areaDic[posIndex];
            // The team's player map is keyed by role ID for players, while the NPC constructor
            // reads entry 0.
            isLeader = area.m_mapPlayer[roleID].m_bLeader;
            isClearAsset = false;
            this.isLeftAnim = isLeftAnim;
        }

        public DanceBallRoomDancerController(byte posID, uint npcID, DanceBallDanceGroupController _groupCtrl,GameObject npcMode, bool isLeftAnim)
        {
            posIndex = posID;
            dancePlayerType = eDanceBallPlayerType.npc;
            groupCtrl = _groupCtrl;
            npcObj = npcMode;
            roleID = npcID;
            var areaDic = ClientDanceBall.Singleton.DanceBallDancerAreaDir;
            DancePartyDanceTeam area = areaDic[posIndex];
            isLeader = area.m_mapPlayer[0].m_bLeader;
            isClearAsset = false;
            this.isLeftAnim = isLeftAnim;
        }

        void LoadAudio()
        {
            // Disposes the audio manager's existing audio before preloading this music into the
            // music subfolder.
            AudioManager.Dispose();
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Music, musicData.Name, delegate ()
            {
                isLoadAudio = true;
            });
        }
        
        public void ClearAsset()
        {
            // The guard makes repeat calls no-ops, for example EndDance followed by a direct
            // ClearAsset.
            if (isClearAsset)
                return;
            isClearAsset = true;

            var enumotor = animDataDic.GetEnumerator();
            while (enumotor.MoveNext())
            {
                if(dancePlayerType==eDanceBallPlayerType.npc)
                {
                    // Clips are removed by each move's AnimName, while they were added under the
                    // clip dictionary's keys.
                    Dancer.NpcAni.RemoveClip(enumotor.Current.Value.AnimName);
                }
                else
                {
                    Dancer.DancerAnim.RemoveClip(enumotor.Current.Value.AnimName);
                }
            }
            // Dancer must be non-null here; it is disposed before the dictionaries below are
            // reset.
            Dancer.Dispose();
            isReadyAllRes = false;
            musicData = null;
            // The group's table for this music stays filled for the other dancers using it.
            animDataDic = new Dictionary<string, DanceAnim.DanceAnimData>();

            var itera2 = itemAnimDic.GetEnumerator();
            while (itera2.MoveNext())
            {
                // Only this dancer's prop copies are destroyed. The prop assets stay in the
                // group's dictionary for the other dancers using the same music.
                if (itera2.Current.Value)
                    UnityEngine.Object.Destroy(itera2.Current.Value.gameObject);
            }
            itemAnimDic.Clear();
            // Replaced rather than cleared, because the old reference is the group's shared
            // per-music dictionary.
            playerAnimItemAssetDic = new Dictionary<string, ModelAssetItem>();
        }
        
        private void OneDancerBeginDance(DanceBallRoomDancer dancer)
        {
            var enumo = animClipDic.GetEnumerator();
            while (enumo.MoveNext())
            {
                // A missing clip is logged and skipped, so a move that uses that name later fails
                // to play instead of this loop failing.
                if (enumo.Current.Value == null)
                {
                    Debug.LogError("AnimationClipNull" + enumo.Current.Key);
                    continue;
                }
                dancer.DancerAnim.AddClip(enumo.Current.Value, enumo.Current.Key);
            }

            // The local player's path starts no idle, because PlayDancingMusic follows the load
            // right away.
            InitOtherDancerAnimationCtrl();

        }

        private void OtherDancerBeginDance(DanceBallRoomDancer dancer)
        {
            var enumo = animClipDic.GetEnumerator();
            while (enumo.MoveNext())
            {
                if (enumo.Current.Value == null)
                {
                    Debug.LogError("AnimationClipNull" + enumo.Current.Key);
                    continue;
                }
                if (dancePlayerType==eDanceBallPlayerType.npc)
                {
                    dancer.NpcAni.AddClip(enumo.Current.Value, enumo.Current.Key);
                }
                else
                {
                    dancer.DancerAnim.AddClip(enumo.Current.Value, enumo.Current.Key);
                }
            }

            InitOtherDancerAnimationCtrl();
            if (dancePlayerType == eDanceBallPlayerType.npc)
            {
                // NPCs use an "idle" clip and players a "daiji" clip as their waiting pose until
                // the first beat.
                dancer.NpcAni.Play("idle");
            }
            else
            {
                dancer.DancerAnim.Play("daiji");
            }            
        }

        public void AddDancer(RoomPlayer player)
        {
            Dancer = new DanceBallRoomDancer(player.roleId, player);
            // The RoomPlayer overload shows the idle dance pose at once; the NPC overload wraps
            // the object passed to the NPC constructor.
            Dancer.dancer.PlayDanceIdleAnim();
        }
        public void AddDancer()
        {
            Dancer = new DanceBallRoomDancer(npcObj);
        }

        /// <summary>
        /// 每帧刷新
        /// </summary>
        public void Update()
        {
            if (!Dancing)
                return;

            if (isReadyAllRes)
            {
                // bgmAudio is only set in BeginDance, so only the local player ends by the BGM
                // stopping. The callback runs once because Dancing is cleared first, but this
                // frame still goes on to AutoPlayDanceMusic.
                if (bgmAudio && Dancing && !bgmAudio.isPlaying)
                {
                    Dancing = false;
                    if (bgmCompleteCallback != null)
                    {
                        bgmCompleteCallback();
                    }
                }

                if (musicTime == 0)
                    return;

                AutoPlayDanceMusic();
            }
        }

        void InitOtherDancerAnimationCtrl()
        {
            //设置音乐速度，用来设定动作之间的过渡速度
            bpm = musicData.BPM;
            // Beat times come in milliseconds and are turned into seconds, the unit of Time.time -
            // startTime in AutoPlayDanceMusic.
            danceStartTime = musicData.FirstBeatTime / 1000.0f;
            danceEndTime = musicData.LastBeatTime / 1000.0f;
            InitBeatAnim(musicData.DueDanceAnimList);

            //初始化道具
            if (playerAnimItemAssetDic != null)
            {
                var enumo2 = playerAnimItemAssetDic.GetEnumerator();
                while (enumo2.MoveNext())
                {
                    // Each prop prefab is copied under the player's transform with its local
                    // transform reset, kept hidden, and put on the player's layer so it renders
                    // with the character.
                    var go = UnityEngine.Object.Instantiate(enumo2.Current.Value.Prefab) as GameObject;
                    go.transform.parent = Dancer.player.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localScale = Vector3.one;
                    itemAnimDic[enumo2.Current.Key] = go.GetComponent<Animation>();                    
                    go.gameObject.SetActive(false);
                    CommonFunc.SetLayer(go, Dancer.player.gameObject.layer);
                }
            }
        }

        /// <summary>
        /// Copies the list and overwrites each entry's DanceTime in place, so the entries shared
        /// with musicData carry times for this dancer's bpm and first beat.
        /// </summary>
        public void InitBeatAnim(List<MusicTool.DanceBeatAnim> list)
        {
            AnimList.Clear();
            AnimList.AddRange(list);

            animIndex = 0;
            animCount = AnimList.Count;

            for (int j = 0; j < AnimList.Count; j++)
            {
                AnimList[j].DanceTime = getBeatTime(AnimList[j].DanceBeat);
            }
        }

        private float getBeatTime(int Beat)
        {
            // Beats count from 1; anything lower is treated as the first beat.
            if (Beat < 1)
            {
                Beat = 1;
            }
            // Example: FirstBeatTime 2000 gives danceStartTime 2, and at bpm 120 beat 5 is 2 + 4 /
            // 120 * 60 = 4 seconds. bpm is a float, so the division is not integer division.
            return danceStartTime + (Beat - 1) / bpm * 60;
        }

        void AutoPlayDanceMusic()
        {
            float time = Time.time - startTime;
            // The first move waits for the first entry's time. After that, at most one entry is
            // advanced per call, and the last move keeps playing once animIndex reaches animCount
            // - 1.
            if (!isAnimDancing)
            {
                if (time >= AnimList[animIndex].DanceTime)
                {
                    isAnimDancing = true;
                    ChangeNextDanceAnim();
                }
            }
            else
            {
                if (animIndex < animCount - 1 && time >= AnimList[animIndex + 1].DanceTime)
                {
                    animIndex++;
                    ChangeNextDanceAnim();
                }
            }
        }

        void ChangeNextDanceAnim()
        {
            currentAnimName = isLeftAnim ? AnimList[animIndex].DanceAnim : AnimList[animIndex].DueDanceAnim;
            PlayDanceOnceAnim(currentAnimName);
        }

        /// <summary>
        /// 播放动作
        /// </summary>
        /// <param name="animName"></param>
        public void PlayDanceOnceAnim(string animName)
        {
            if (dancePlayerType==eDanceBallPlayerType.npc)
            {
                // NPC clip keys only contain the move name, so the first key holding it is used;
                // with no match animName becomes null.
                animName = animClipDic.Keys.FirstOrDefault(x => x.Contains(animName));
                if (Dancer.NpcAni.IsPlaying(animName))
                {
                    // Rewinding a clip that is already playing makes a repeated move start again
                    // instead of carrying on from its middle.
                    Dancer.NpcAni[animName].time = 0;
                }
            }
            else
            {
                if (Dancer.DancerAnim.IsPlaying(animName))
                {
                    Dancer.DancerAnim[animName].time = 0;
                }
            }
            
            // A fade of 0 picks the CrossFade overload with Unity's default fade length.
            CharacterCrossAnim(animName, 0);
        }

        /// <summary>
        /// 切换下个动作
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="fadeLength"></param>
        public void CharacterCrossAnim(string animName,float fadeLength=0)
        {
            float curBeat = 0;
            bool m_bAdaptAnimation = false;//该动作是否动态适应音乐
            //如果当前是最后一个动作，那么判断音乐有没有播放完毕，没有播放完则当输入最后一个动作后，会保持最后动作的播放直到音乐播放完毕
            if (animIndex < AnimList.Count - 1)
            {
                // Length in seconds of this move's slot. For example, beats 5 and 9 at bpm 120
                // give 4 / 120 * 60 = 2 seconds.
                curBeat = (AnimList[animIndex + 1].DanceBeat - AnimList[animIndex].DanceBeat) / bpm * 60;
                m_bAdaptAnimation = true;
            }
            else
            {
                var room = AppInterface.RoomModule.GetRoom() as DanceBallRoom;  // 判断玩家是否在舞台
                if (room != null && room.SelfDancePos == posIndex)
                {
                    // The BGM dancer takes the music's remaining time from the playing clip, less
                    // 2.
                    curBeat = AudioManager.GetAudioSource(eAudioChannel.BGM).clip.length - AudioManager.GetAudioTime(eAudioChannel.BGM) - 2;
                    m_bAdaptAnimation = true;
                }
                else if (musicData!=null)
                {
                    var danceTime = Time.time- startTime;
                    // Other dancers estimate the remaining time from musicData.Duration and their
                    // own elapsed time, less 2.
                    curBeat = musicData.Duration - danceTime- 2;
                    m_bAdaptAnimation = true;
                }
            }

            if (dancePlayerType==eDanceBallPlayerType.npc)
            {
                if(fadeLength==0)
                {
                    Dancer.NpcAni.CrossFade(animName);
                }
                else
                {
                    Dancer.NpcAni.CrossFade(animName, fadeLength);
                }
                
                // Speed is set so the clip fills its slot. For example, a 4-second clip in a
                // 2-second slot plays at speed 2, and when no slot could be worked out it plays at
                // speed 1.
                Dancer.NpcAni[animName].speed = m_bAdaptAnimation ? Dancer.NpcAni[animName].clip.length / curBeat : 1;


            }
            else
            {
                if (fadeLength == 0)
                {
                    Dancer.DancerAnim.CrossFade(animName);
                }
                else
                {
                    Dancer.DancerAnim.CrossFade(animName, fadeLength);
                }
                Dancer.DancerAnim[animName].speed = m_bAdaptAnimation ? Dancer.DancerAnim[animName].clip.length / curBeat : 1;
            }
        }
        #endregion
    }
}
