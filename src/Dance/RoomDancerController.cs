/*
 * Runs a room dance session. BeginDance releases the previous song's assets. It then starts a
 * coroutine that loads, one stage after another, the song's config data, its audio, the per-move
 * dance data with player and baby prop models, and finally the player and baby animation clips.
 * Each stage sets a flag from its load callbacks that the coroutine polls every frame, and stages
 * that load many assets count completions first. Once isReadyAllRes is true, each registered
 * dancer gets clips and data, and dancers added later are set up when they join. PlayDancingMusic
 * starts the song, Update polls the audio source to fire the completion callback, and
 * ClearMusicAsset releases the loaded assets.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using Dance.DanceAnim;
using Dance.MusicTool;
using UnityEngine;

namespace Dance
{
    public class RoomDancerController
    {

        #region 舞蹈动作+音乐

        /// <summary>
        /// Config id of the song being loaded or played; set by BeginDance and read by
        /// LoadMusicData.
        /// </summary>
        private uint nowMusicID;
        /// <summary>
        /// True only between the end of LoadAsset and the next clear; it gates dancer setup in
        /// AddDancer and all work in Update.
        /// </summary>
        private bool isReadyAllRes = false;


        /// <summary>
        /// Per-move data keyed by move name. The asset dictionaries hold loaded items that
        /// ClearMusicAsset destroys, while the data and clip dictionaries hold what dancers are
        /// given.
        /// </summary>
        private Dictionary<string, DanceAnimAssetItem> animDataAssetDic = new Dictionary<string, DanceAnimAssetItem>();
        private Dictionary<string, DanceAnimData> animDataDic = new Dictionary<string, DanceAnimData>();
        /// <summary>
        /// Prop models per move config, keyed by item name; the baby set uses the same name with a
        /// _baby suffix.
        /// </summary>
        private Dictionary<string, ModelAssetItem> playerAnimItemAssetDic = new Dictionary<string, ModelAssetItem>();
        private Dictionary<string, ModelAssetItem> babyAnimItemAssetDic = new Dictionary<string, ModelAssetItem>();
        /// <summary>
        /// Clip assets and loaded clips keyed by AnimName, one set from the dance folder for
        /// players and one from the baby dance folder.
        /// </summary>
        private Dictionary<string, AnimAssetItem> animClipAssetDic = new Dictionary<string, AnimAssetItem>();
        private Dictionary<string, AnimationClip> animClipDic = new Dictionary<string, AnimationClip>();
        private Dictionary<string, AnimAssetItem> babyAnimClipAssetDic = new Dictionary<string, AnimAssetItem>();
        private Dictionary<string, AnimationClip> babyAnimClipDic = new Dictionary<string, AnimationClip>();

        /// <summary>
        /// BGM channel source captured in BeginDance; Update watches isPlaying on it to detect the
        /// end of the song, and each dancer receives it in InitDanceAnim.
        /// </summary>
        private AudioSource bgmAudio;
        /// <summary>
        /// Invoked by Update when the song stops while Dancing; cleared by CleanData and Destroy.
        /// </summary>
        private System.Action bgmCompleteCallback;
        public bool Dancing { get; private set; }


        /// <summary>
        /// 开始跳舞
        /// </summary>
        public void BeginDance(uint musicID, System.Action completeCallback, System.Action loadedCallback)
        {
            bgmCompleteCallback = completeCallback;
            // Turns the regular background music state off for the session; EndDance turns it back
            // on.
            Common.AppInterface.BGMModule.GetBGM().SetDataState(false);
            // Releases the previous song's assets before nowMusicID is replaced, so a second
            // BeginDance starts from empty dictionaries.
            ClearMusicAsset();
            nowMusicID = musicID;
            bgmAudio = AudioManager.GetAudioSource(eAudioChannel.BGM);
            // Loading runs as a coroutine on a shared MonoBehaviour, as this class is not one;
            // loadedCallback fires only after every stage finishes.
            GameDefine.Mono.StartCoroutine(LoadAsset(loadedCallback));
        }

        /// <summary>
        /// 结束跳舞
        /// </summary>
        public void EndDance()
        {
            Dancing = false;
            Common.AppInterface.BGMModule.GetBGM().SetDataState(true);
            // Starts a random regular song once background music is switched back on.
            ClientData.ClientMusicPlayer.Singleton.RandomSongAndPlay(null);
            isReadyAllRes = false;
            ClearMusicAsset();
        }

        /// <summary>
        /// Stages run in this order because each needs the one before: audio and dance data read
        /// musicData, and the clip stage needs the AnimName values from the dance data. Each stage
        /// clears its flag, calls the loader and yields one frame at a time until a callback sets
        /// the flag, so a stage whose callbacks never arrive keeps the coroutine waiting.
        /// </summary>
        private IEnumerator LoadAsset(System.Action loadedCallback)
        {
            isReadyAllRes = false;

            //加载音乐json
            isLoadMusicData = false;
            LoadMusicData();
            while (!isLoadMusicData)
            {
                yield return null;
            }
            //加载音乐音频
            isLoadAudio = false;
            LoadAudio();
            while (!isLoadAudio)
            {
                yield return null;
            }

            //DanceAnim-json
            isLoadDanceAnimData = false;
            LoadDanceAnimData();
            while (!isLoadDanceAnimData)
            {
                yield return null;
            }
            //加载Anim-bundle
            isLoadAnimationFinish = false;
            LoadAnimation();
            while (!isLoadAnimationFinish)
            {
                yield return null;
            }

            // The flag is set before current dancers are set up; AddDancer checks the same flag
            // for dancers that join later.
            isReadyAllRes = true;

            for (int i = 0; i < listDancers.Count; i++)
            {
                OneDancerBeginDance(listDancers[i]);
            }

            if (loadedCallback != null) { loadedCallback(); }
        }

        #region 预加载全曲动作+播放音乐
        //调用此接口会等所有准备材料加载完
        public void PlayDancingMusic()
        {
            // Reads musicData, so it must follow a completed load; setting Dancing then lets
            // Update watch for the end of the song.
            Common.AudioManager.PlayAudio(musicData.Name, eAudioChannel.BGM);
            Dancing = true;
        }

        #region 加载音乐数据[json，mp3]
        private void LoadMusicData()
        {
            // With no config row for the id, the flag is never set and LoadAsset keeps yielding.
            Item_t_music item = Config_t_music.Singleton.GetConfigById(nowMusicID);
            if (item != null)
            {
                // Drops the last four characters of the configured node file name; a name shorter
                // than four characters makes Substring throw.
                musicDataAsset = new MusicDataAssetItem(item.f_NodeFile.Substring(0, item.f_NodeFile.Length - 4));
                musicDataAsset.Load(() =>
                {
                    // musicData holds a clone rather than the asset item's own data object.
                    var data = musicDataAsset.AssetData.Clone();
                    musicData = data;
                    this.isLoadMusicData = true;
                });
            }
        }
        private bool isLoadMusicData;
        private MusicDataAssetItem musicDataAsset;
        private MusicData musicData;

        private void LoadAudio()
        {
            AudioManager.Dispose();
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Music, musicData.Name, () =>
            {
                this.isLoadAudio = true;
            });
        }
        private bool isLoadAudio;
        #endregion

        #region 加载动作需要的素材[json，舞者anim，飞行anim]
        private void LoadDanceAnimData()
        {
            // Only the move-data dictionary is cleared here; the two prop model dictionaries were
            // emptied by ClearMusicAsset in BeginDance.
            this.animDataAssetDic.Clear();
            for (int i = 0, imax = musicData.DanceAnimList.Count; i < imax; ++i)
            {
                // A move repeated in the song's list is loaded once: with moves A, B, A only A and
                // B get entries.
                if (!this.animDataAssetDic.ContainsKey(musicData.DanceAnimList[i].DanceAnim))
                {
                    var danceAnimItem = new DanceAnimAssetItem(musicData.DanceAnimList[i].DanceAnim);
                    this.animDataAssetDic.Add(musicData.DanceAnimList[i].DanceAnim, danceAnimItem);

                    var animItemData = Config_t_music_anim_item.Singleton.GetConfig(musicData.DanceAnimList[i].DanceAnim);
                    if (animItemData != null)
                    {
                        var animItemAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, animItemData.f_ItemName);
                        this.playerAnimItemAssetDic[animItemData.f_ItemName] = animItemAsset;

                        // The baby prop model is loaded from the same folder under the player item
                        // name plus _baby.
                        var babyAnimItemName = animItemData.f_ItemName + "_baby";
                        var babyAnimItemAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, babyAnimItemName);
                        this.babyAnimItemAssetDic[babyAnimItemName] = babyAnimItemAsset;
                    }
                }
            }

            // Total completions expected across all three dictionaries, e.g. 2 moves that both
            // have a prop config give 2 + 2 + 2 = 6; a move without a prop config adds only to the
            // first count. With a total of zero no callback runs and the stage does not finish.
            this.animDataCount = this.animDataAssetDic.Count + this.playerAnimItemAssetDic.Count + this.babyAnimItemAssetDic.Count;
            // Reset before any load starts, so callbacks that fire during the loops below still
            // count toward this stage.
            this.animLoadCount = 0;
            var animItor = this.animDataAssetDic.GetEnumerator();
            while (animItor.MoveNext())
            {
                animItor.Current.Value.Load(this.LoadDanceAnimDataFinish);
            }
            var playerAnimModelItor = this.playerAnimItemAssetDic.GetEnumerator();
            while (playerAnimModelItor.MoveNext())
            {
                playerAnimModelItor.Current.Value.Load(this.LoadDanceAnimDataFinish);
            }
            var babyAnimModelItor = this.babyAnimItemAssetDic.GetEnumerator();
            while (babyAnimModelItor.MoveNext())
            {
                babyAnimModelItor.Current.Value.Load(this.LoadDanceAnimDataFinish);
            }
        }
        /// <summary>
        /// Shared completion callback for move data and both prop model sets; only the last
        /// completion does work, when every move's data is available.
        /// </summary>
        private void LoadDanceAnimDataFinish()
        {
            this.animLoadCount++;
            if (this.animLoadCount.Equals(this.animDataCount))
            {
                this.animClipAssetDic.Clear();
                this.animClipDic.Clear();

                var itor = this.animDataAssetDic.GetEnumerator();
                while (itor.MoveNext())
                {
                    // Each move's data is cloned into animDataDic, and its AnimName queues one
                    // player clip and one baby clip; moves that share an AnimName share one clip
                    // entry.
                    var data = itor.Current.Value.AssetData.Clone();
                    if (!this.animDataDic.ContainsKey(itor.Current.Key))
                    {
                        this.animDataDic.Add(itor.Current.Key, data);
                    }
                    var clip = new AnimAssetItem(AnimAssetHelp.SubFolder_Dance, data.AnimName, true);
                    if (!this.animClipAssetDic.ContainsKey(data.AnimName))
                    {
                        this.animClipAssetDic.Add(data.AnimName, clip);
                    }

                    var babyClip = new AnimAssetItem(AnimAssetHelp.SubFolder_BabyDance, data.AnimName, true);
                    if (!this.babyAnimClipAssetDic.ContainsKey(data.AnimName))
                    {
                        this.babyAnimClipAssetDic.Add(data.AnimName, babyClip);
                    }
                }
                this.isLoadDanceAnimData = true;
            }
        }
        private bool isLoadDanceAnimData;
        private int animDataCount;
        private int animLoadCount;

        /// <summary>
        /// Starts loading every player and baby clip queued by LoadDanceAnimDataFinish, with both
        /// sets counted toward one total.
        /// </summary>
        private void LoadAnimation()
        {
            this.clipLoadCount = 0;
            this.animClipCount = this.animClipAssetDic.Count + this.babyAnimClipAssetDic.Count;
            var itor = this.animClipAssetDic.GetEnumerator();
            while (itor.MoveNext())
            {
                itor.Current.Value.Load(this.LoadAnimationFinish);
            }
            var babyAnimItor = this.babyAnimClipAssetDic.GetEnumerator();
            while (babyAnimItor.MoveNext())
            {
                babyAnimItor.Current.Value.Load(this.LoadAnimationFinish);
            }
        }
        /// <summary>
        /// On the last completion, copies each loaded AnimClip into the dictionaries that
        /// OneDancerBeginDance hands to dancers, keyed by AnimName.
        /// </summary>
        private void LoadAnimationFinish()
        {
            this.clipLoadCount++;
            if (this.clipLoadCount == this.animClipCount)
            {
                this.animClipDic.Clear();
                var itor = this.animClipAssetDic.GetEnumerator();
                while (itor.MoveNext())
                {
                    var clip = itor.Current.Value.AnimClip;
                    this.animClipDic.Add(itor.Current.Key, clip);
                }

                //babyClip
                var babyAnimItor = this.babyAnimClipAssetDic.GetEnumerator();
                while (babyAnimItor.MoveNext())
                {
                    var clip = babyAnimItor.Current.Value.AnimClip;
                    this.babyAnimClipDic.Add(babyAnimItor.Current.Key, clip);
                }

                this.isLoadAnimationFinish = true;
            }
        }

        private bool isLoadAnimationFinish;
        private int animClipCount;
        private int clipLoadCount;
        #endregion

        #endregion

        #region 释放材料
        /// <summary>
        /// 只是释放音乐材料
        /// </summary>
        public void ClearMusicAsset()
        {
            // Clips are removed from every dancer first, because their names come from
            // animDataDic, which is cleared further down.
            var itor = this.animDataDic.GetEnumerator();
            while (itor.MoveNext())
            {
                for (int i = 0; i < this.listDancers.Count; i++)
                {
                    this.listDancers[i].DancerAnim.RemoveClip(itor.Current.Value.AnimName);
                }
            }
            // Dancers are disposed but stay in listDancers and dicDancers, and the next completed
            // load sets them up again.
            for (int i = 0; i < this.listDancers.Count; i++)
            {
                this.listDancers[i].Dispose();
            }
            this.isReadyAllRes = false;
            this.musicData = null;

            // The null check lets this run on a fresh controller or twice in a row, as BeginDance
            // and EndDance both call it.
            if (this.musicDataAsset != null)
            {
                this.musicDataAsset.Destroy();
                this.musicDataAsset = null;
            }

            // Each asset dictionary has Destroy called on every item before it is cleared.
            this.animDataDic.Clear();
            var itor1 = this.animDataAssetDic.GetEnumerator();
            while (itor1.MoveNext())
            {
                itor1.Current.Value.Destroy();
            }
            this.animDataAssetDic.Clear();

            this.animClipDic.Clear();
            var itor2 = this.animClipAssetDic.GetEnumerator();
            while (itor2.MoveNext())
            {
                itor2.Current.Value.Destroy();
            }
            this.animClipAssetDic.Clear();

            this.babyAnimClipDic.Clear();
            var babyAnimItor = this.babyAnimClipAssetDic.GetEnumerator();
            while (babyAnimItor.MoveNext())
            {
                babyAnimItor.Current.Value.Destroy();
            }
            this.babyAnimClipAssetDic.Clear();

            var playerAnimModelItor = this.playerAnimItemAssetDic.GetEnumerator();
            while (playerAnimModelItor.MoveNext())
            {
                playerAnimModelItor.Current.Value.Destroy();
            }
            this.playerAnimItemAssetDic.Clear();

            var babyAnimModelItor = this.babyAnimItemAssetDic.GetEnumerator();
            while (babyAnimModelItor.MoveNext())
            {
                babyAnimModelItor.Current.Value.Destroy();
            }
            this.babyAnimItemAssetDic.Clear();
        }
        #endregion

        #endregion

        #region 舞者切换

        /// <summary>
        /// Baby-view dancers get the clips from the baby dance folder and the _baby prop models,
        /// other dancers the player sets. Both get the shared animDataDic and the song's audio
        /// source, then start in the dance idle pose.
        /// </summary>
        private void OneDancerBeginDance(RoomDancer dancer)
        {
            if (dancer.IsBabyView)
            {
                var itor = this.babyAnimClipDic.GetEnumerator();
                while (itor.MoveNext())
                {
                    dancer.DancerAnim.AddClip(itor.Current.Value, itor.Current.Key);
                }
                dancer.InitDanceAnim(musicData, bgmAudio, this.animDataDic, babyAnimItemAssetDic);
                dancer.dancer.PlayDanceIdleAnim();
            }
            else
            {
                var itor = this.animClipDic.GetEnumerator();
                while (itor.MoveNext())
                {
                    dancer.DancerAnim.AddClip(itor.Current.Value, itor.Current.Key);
                }
                dancer.InitDanceAnim(musicData, bgmAudio, this.animDataDic, playerAnimItemAssetDic);
                dancer.dancer.PlayDanceIdleAnim();
            }
        }

        /// <summary>
        /// Dancers by role id for lookup, plus a list in insertion order for iteration; the add and
        /// remove methods update both.
        /// </summary>
        private Dictionary<uint, RoomDancer> dicDancers = new Dictionary<uint, RoomDancer>();
        public List<RoomDancer> listDancers = new List<RoomDancer>();

        public RoomDancer GetDancer(uint roleId)
        {
            if (dicDancers.ContainsKey(roleId))
            {
                return dicDancers[roleId];
            }
            return null;
        }
        /// <summary>
        /// A role id already registered is ignored. A new dancer starts in dance idle and, if a
        /// song is already loaded, is set up for it at once.
        /// </summary>
        public void AddDancer(uint roleId, Room.RoomPlayer player)
        {
            if (dicDancers.ContainsKey(roleId) == false)
            {
                RoomDancer dancer = new RoomDancer(roleId, player);
                dicDancers[roleId] = dancer;
                listDancers.Add(dancer);
                dancer.dancer.PlayDanceIdleAnim();
                if (isReadyAllRes)
                {
                    OneDancerBeginDance(dancer);
                }
            }
        }
        /// <summary>
        /// Takes the baby out of its ride state for the dance; RemoveOneDancer restores it when the
        /// owner is in baby view.
        /// </summary>
        public void AddDancer(uint roleId, Room.RoomBabyInfo baby)
        {
            RoomDancer dancer = new RoomDancer(roleId, baby);
            dicDancers[roleId] = dancer;
            listDancers.Add(dancer);
            baby.baby.ChangeRideState(false);
            dancer.dancer.PlayDanceIdleAnim();
            if (isReadyAllRes)
            {
                OneDancerBeginDance(dancer);
            }
        }
        public void AllDancerPlayIdle()
        {
            for (int i = 0; i < listDancers.Count; i++)
            {
                listDancers[i].dancer.PlayDanceIdleAnim();
            }
        }
        /// <summary>
        /// Undoes AddDancer: strips this song's clips, disposes the dancer, then returns the room
        /// player to its usual state. A baby-view player gets the baby view reattached and riding
        /// again; a player whose move type is Fly resumes flying, and any other plays the normal
        /// idle.
        /// </summary>
        public void RemoveOneDancer(uint roleId)
        {
            if (dicDancers.ContainsKey(roleId) == false)
            {
                return;
            }
            var itor = this.animDataDic.GetEnumerator();
            while (itor.MoveNext())
            {
                dicDancers[roleId].DancerAnim.RemoveClip(itor.Current.Value.AnimName);
            }
            dicDancers[roleId].Dispose();
            var p = dicDancers[roleId].GetRoomPlayer;
            if (p != null)
            {
                if (p.player != null)
                {
                    if (p.roomPlayer.IsBabyView)
                    {
                        dicDancers[roleId].dancerBaby.baby.UsingBabyView(dicDancers[roleId].dancerBaby.owner.player);
                        dicDancers[roleId].dancerBaby.baby.ChangeRideState(true);
                    }
                    if (p.roomPlayer.moveType == ClientData.RoomRoleMoveType.Fly)
                    {
                        p.player.Fly();
                    }
                    else
                    {
                        p.player.PlayIdleAnim();
                    }
                }
            }
            // The dictionary entry is removed last because every step above reads through it.
            listDancers.Remove(dicDancers[roleId]);
            dicDancers.Remove(roleId);
        }

        public void RemoveAllDancer()
        {
            // Keys are copied first because RemoveOneDancer removes from dicDancers, and changing
            // a Dictionary while enumerating it throws.
            List<uint> keys = new List<uint>(this.dicDancers.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                this.RemoveOneDancer(keys[i]);
            }
            this.listDancers.Clear();
            this.dicDancers.Clear();
        }

        #endregion

        #region 控制
        /// <summary>
        /// Does nothing until all resources are loaded. While Dancing, a stopped BGM source ends
        /// the dance: Dancing goes false before the callback, so the callback is not repeated next
        /// frame.
        /// </summary>
        public void Update()
        {
            if (isReadyAllRes)
            {
                if (Dancing)
                {
                    if (bgmAudio.isPlaying == false)
                    {
                        Dancing = false;
                        if (bgmCompleteCallback != null) { bgmCompleteCallback(); }
                    }
                }

                for (int i = 0; i < listDancers.Count; i++)
                {
                    listDancers[i].Update();
                }
            }
        }

        /// <summary>
        /// Full reset: ends the dance, which restores regular music, drops the callback and
        /// unregisters every dancer.
        /// </summary>
        public void CleanData()
        {
            EndDance();
            bgmCompleteCallback = null;
            RemoveAllDancer();
        }

        /// <summary>
        /// Releases assets and dancers without calling EndDance, so regular music is not restarted
        /// here.
        /// </summary>
        public void Destroy()
        {
            ClearMusicAsset();
            RemoveAllDancer();
            bgmCompleteCallback = null;
        }
        #endregion
    }
}
