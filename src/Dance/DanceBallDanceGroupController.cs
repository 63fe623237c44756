/*
 * Keeps the dancer controllers of a dance-ball room in groups, one group per byte position, and
 * passes begin, per-frame update, music and end calls on to them. It also loads and caches the
 * assets for each music ID in three stages. In the first stage, GetAsset reads musicDatasLoadEnum
 * and either calls back at once, waits for a load already running, or starts the LoadAsset
 * coroutine. That coroutine marks the ID as loading and runs LoadMusicData, then
 * LoadDanceAnimData, then LoadAnimation. Between stages it polls each frame until the previous
 * stage has put its results into the shared all* dictionaries. Each stage writes its results only
 * once its callback counter reaches the expected total, and the last stage sets LoadComplete,
 * which lets every waiting coroutine finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using ClientData;
using System.Linq;
using Common;
using Dance.MusicTool;
using Dance.DanceAnim;

/// <summary>
/// 舞会舞蹈组模型动画控制器
/// <para>对所有的舞蹈角色进行管理</para>
/// </summary>
namespace Dance
{
    /// <summary>
    /// Groups are arrays of two slots. The player overload of AddDanceGroup fills slots from index
    /// 0 upward, and the NPC overload always writes slot 1, so any slot may be null and every loop
    /// over a group checks for that.
    /// </summary>
    public class DanceBallDanceGroupController
    {
        /// <summary>
        /// Backing field for Room. It stays null until the first successful lookup.
        /// </summary>
        private Room.DanceBallRoom room;
        private Room.DanceBallRoom Room
        {
            get
            {
                // The `as` cast yields null when the current room is not a DanceBallRoom. In that
                // case the field stays null and the lookup is tried again on the next access,
                // instead of caching a failure.
                if (room == null)
                {
                    room = (AppInterface.RoomModule.GetRoom()) as Room.DanceBallRoom;
                }

                return room;
            }
        }

        //组
        private Dictionary<byte, DanceBallRoomDancerController[]> danceGroups = new Dictionary<byte, DanceBallRoomDancerController[]>();
        /// <summary>
        /// Returns the live dictionary, not a copy, so callers that add or remove entries change
        /// the groups this class updates.
        /// </summary>
        public Dictionary<byte, DanceBallRoomDancerController[]> DanceGroups
        {
            get
            {
                return danceGroups;
            }
        }

        /// <summary>
        /// 用于检测数据加载情况
        /// </summary>
        public Dictionary<uint, eDanceBallAnimLoadEnum> musicDatasLoadEnum = new Dictionary<uint, eDanceBallAnimLoadEnum>();
        //缓存所有的舞曲动画数据Asset
        //舞曲资源
        public Dictionary<uint, MusicDataAssetItem> allMusicDataAsset = new Dictionary<uint, MusicDataAssetItem>();
        //缓存所有的舞曲动画数据
        //舞曲动画数据
        public Dictionary<uint, MusicData> allMusicData = new Dictionary<uint, MusicData>();
        //缓存主角所有的动画数据Asset  key:musicID
        public Dictionary<uint, Dictionary<string, DanceAnimAssetItem>> allAnimDataAssetDic_R = new Dictionary<uint, Dictionary<string, DanceAnimAssetItem>>();
        //缓存主角所有的动画数据  key:musicID
        public Dictionary<uint, Dictionary<string, DanceAnimData>> allAnimDataDic_R = new Dictionary<uint, Dictionary<string, DanceAnimData>>();
        //缓存王子/公主所有的动画数据Asset  key:musicID
        public Dictionary<uint, Dictionary<string, DanceAnimAssetItem>> allAnimDataAssetDic_L = new Dictionary<uint, Dictionary<string, DanceAnimAssetItem>>();
        //缓存王子/公主所有的动画数据  key:musicID 
        public Dictionary<uint, Dictionary<string, DanceAnimData>> allAnimDataDic_L = new Dictionary<uint, Dictionary<string, DanceAnimData>>();
        //缓存npc3个所有的动画数据Asset  key:musicID > key roleID
        public Dictionary<uint, Dictionary<uint, Dictionary<string, DanceAnimAssetItem>>> allAnimDataAssetDic_NPC = new Dictionary<uint, Dictionary<uint, Dictionary<string, DanceAnimAssetItem>>>();
        //缓存npc3个所有的动画数据  key:musicID > key roleID
        public Dictionary<uint, Dictionary<uint, Dictionary<string, DanceAnimData>>> allAnimDataDic_NPC = new Dictionary<uint, Dictionary<uint, Dictionary<string, DanceAnimData>>>();
        //缓存道具动画assetData列表（支持动态加载模型道具动画） key:musicID
        public Dictionary<uint, Dictionary<string, ModelAssetItem>> allPlayerAnimItemAssetDic = new Dictionary<uint, Dictionary<string, ModelAssetItem>>();
        //缓存主角所有的动画AnimationClip  key:musicID
        public Dictionary<uint, Dictionary<string, AnimAssetItem>> allAnimClipAssetDic_R = new Dictionary<uint, Dictionary<string, AnimAssetItem>>();
        //缓存主角所有的动画AnimationClip  key:musicID
        public Dictionary<uint, Dictionary<string, AnimationClip>> allAnimClipDic_R = new Dictionary<uint, Dictionary<string, AnimationClip>>();
        //缓存王子/公主所有的动画AnimationClip  key:musicID
        public Dictionary<uint, Dictionary<string, AnimAssetItem>> allAnimClipAssetDic_L = new Dictionary<uint, Dictionary<string, AnimAssetItem>>();
        //缓存王子/公主所有的动画AnimationClip  key:musicID
        public Dictionary<uint, Dictionary<string, AnimationClip>> allAnimClipDic_L = new Dictionary<uint, Dictionary<string, AnimationClip>>();
        //缓存npc3个所有的动画AnimationClip  key:musicID > key roleID
        public Dictionary<uint, Dictionary<uint, Dictionary<string, AnimAssetItem>>> allAnimClipAssetDic_NPC = new Dictionary<uint, Dictionary<uint, Dictionary<string, AnimAssetItem>>>();
        //缓存npc3个所有的动画AnimationClip  key:musicID > key roleID
        public Dictionary<uint, Dictionary<uint, Dictionary<string, AnimationClip>>> allAnimClipDic_NPC = new Dictionary<uint, Dictionary<uint, Dictionary<string, AnimationClip>>>();


        /// <summary>
        /// 暂时处理成修改角色数据
        /// </summary>
        /// <param name="oldID">Old I.</param>
        /// <param name="newID">New I.</param>
        public void ChangeUnderLineDancerRoleID(uint oldID, uint newID)
        {
            // Searches every group at every position, so one role ID that appears in several
            // groups is renamed in all of them.
            foreach (var gps in danceGroups)
            {
                var gpsCrls = gps.Value;
                for (int i = 0; i < gpsCrls.Length; i++)
                {
                    var item = gpsCrls[i];
                    // After the null check, the controller's RoleID and its Dancer's RoleID are
                    // always overwritten. The playerData and player copies are updated only when
                    // those objects exist.
                    if (item != null && item.RoleID == oldID)
                    {
                        item.RoleID = newID;
                        item.Dancer.RoleID = newID;
                        if (item.playerData != null)
                        {
                            item.playerData.roleId = newID;
                        }
                        if (item.player != null)
                        {
                            item.player.RoleId = newID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加NPC舞蹈组
        /// </summary>
        /// <param name="pos"></param>
        public void AddDanceGroup(byte pos, GameObject npcMode)
        {
            // Reuses an existing array for this position, so an NPC and a player added separately
            // end up in the same group.
            var user = ClientDanceBall.Singleton.DanceBallDancerAreaDir[pos];
            DanceBallRoomDancerController[] subGPs;
            if (danceGroups.ContainsKey(pos))
            {
                subGPs = danceGroups[pos];
            }
            else
            {
                // A new group always has exactly two slots, whatever the number of players at the
                // position.
                subGPs = new DanceBallRoomDancerController[2];
                danceGroups[pos] = subGPs;
            }
            foreach (var player in user.m_mapPlayer)
            {
                // Every NPC entry writes to slot 1. With several NPCs at one position, only the
                // last one the loop visits stays in the group, although AddDancer runs for each of
                // them.
                if (player.Value.m_bNpc)
                {
                    DanceBallRoomDancerController dac = new DanceBallRoomDancerController(pos, player.Value.m_nRoleID, this, npcMode, player.Value.isLeftAnim);
                    dac.AddDancer();
                    subGPs[1] = dac;
                }
            }
        }

        /// <summary>
        /// 添加玩家舞蹈组
        /// </summary>
        /// <param name="pos"></param>
        public void AddDanceGroup(byte pos)
        {
            // Players whose m_bNpc flag is set are skipped here because the other overload handles
            // them.
            var user = ClientDanceBall.Singleton.DanceBallDancerAreaDir[pos];
            DanceBallRoomDancerController[] subGPs;

            if (danceGroups.ContainsKey(pos))
            {
                subGPs = danceGroups[pos];
            }
            else
            {
                subGPs = new DanceBallRoomDancerController[2];
                danceGroups[pos] = subGPs;
            }
            // Counts only non-NPC entries, so the first player goes to slot 0 and the second to
            // slot 1. The array has no third slot.
            int i = 0;
            foreach (var player in user.m_mapPlayer)
            {
                if (!player.Value.m_bNpc)
                {
                    // Looks the room player up by role ID through the lazily cached Room. Its
                    // roomPlayer and the RoomPlayer itself are passed to the new controller.
                    Room.RoomPlayer p = Room.GetRoomPlayer(player.Value.m_nRoleID);
                    DanceBallRoomDancerController dac = new DanceBallRoomDancerController(p.roomPlayer, pos, this, player.Value.isLeftAnim);
                    dac.AddDancer(p);
                    subGPs[i] = dac;
                    i++;
                }
            }
        }

        /// <summary>
        /// 移除舞蹈组
        /// </summary>
        /// <param name="pos"></param>
        public void RemoveDanceGroup(byte pos)
        {
            // Calls EndDance before removing the group, so every controller in it is stopped while
            // it can still be reached through the dictionary.
            if (danceGroups.ContainsKey(pos))
            {
                EndDance(pos);
                danceGroups.Remove(pos);
            }
        }

        /// <summary>
        /// 自已开始跳舞
        /// </summary>
        /// <param name="musicID"></param>
        /// <param name="pos"></param>
        public void SelfBeginDance(uint musicID, byte pos, System.Action onComplete, System.Action onLoadCall)
        {
            // Throws if pos has no group, or if a slot is null, because the lambda reads the slot
            // without a null check. It picks the local player's own (self) controller.
            DanceBallRoomDancerController selfController = danceGroups[pos].FirstOrDefault(x => x.DancePlayerType == eDanceBallPlayerType.self && x.playerData.roleId == ClientPlayer.Singleton.RoleInfo.RoleID);
            // A null result means no slot passed the match, and then nothing starts.
            if (selfController != null)
            {
                selfController.BeginDance(musicID, onComplete, onLoadCall);
            }
        }

        /// <summary>
        /// 他人开始跳舞
        /// </summary>
        /// <param name="musicID"></param>
        public void BeginDance(uint musicID, byte pos, uint roleID, System.Action onLoadCall, int startTime = 0)
        {
            // Indexing throws KeyNotFoundException when no group exists at pos. Null slots are
            // only logged, so a half-filled group still starts its other dancer.
            DanceBallRoomDancerController[] gpsCrtList = danceGroups[pos];
            for (int i = 0; i < gpsCrtList.Length; i++)
            {
                if (gpsCrtList[i] == null)
                {
                    UnityEngine.Debug.Log("DancerCtrl is null");
                }
                else
                {
                    // Skips the local player's controller because SelfBeginDance starts that one
                    // with its own callbacks. Every other non-null controller gets the shared
                    // onLoadCall and startTime.
                    if (gpsCrtList[i].RoleID != ClientPlayer.Singleton.RoleInfo.RoleID)
                    {
                        gpsCrtList[i].OtherBeginDance(musicID, onLoadCall, startTime);
                    }
                }
            }
        }

        public void Update()
        {
            // Copying the values into an array first means a controller Update that adds or
            // removes groups does not break the iteration over the dictionary.
            var gpsCrtList = danceGroups.Values.ToArray();
            for (int i = 0; i < gpsCrtList.Length; i++)
            {
                for (int k = 0; k < gpsCrtList[i].Length; k++)
                {
                    var gps = gpsCrtList[i][k];
                    if (gps != null)
                    {
                        gps.Update();
                    }
                }
            }
        }

        /// <summary>
        /// 播放舞曲
        /// </summary>
        internal void PlayDancingMusic(byte pos)
        {
            if (!danceGroups.ContainsKey(pos))
            {
                return;
            }
            var cls = danceGroups[pos];
            // Controllers at the local player's own position use PlayDancingMusic, and controllers
            // at every other position use OtherPlayDancingMusic. Both slots are checked for null
            // on either path.
            if (pos == Room.SelfDancePos)
            {
                if (cls[0] != null)
                {
                    cls[0].PlayDancingMusic();
                }
                if (cls[1] != null)
                {
                    cls[1].PlayDancingMusic();
                }
            }
            else
            {
                if (cls[0] != null)
                {
                    //当前播放的时间要从第3段歌曲开始 专用
                    cls[0].OtherPlayDancingMusic();
                }
                if (cls[1] != null)
                {
                    cls[1].OtherPlayDancingMusic();
                }
            }
        }

        /// <summary>
        /// 结束跳舞
        /// </summary>
        public void EndDance(byte pos)
        {
            // Nothing happens for an unknown position. Otherwise each non-null controller in the
            // group gets EndDance, and the group stays in the dictionary.
            if (danceGroups.ContainsKey(pos))
            {
                DanceBallRoomDancerController[] cls = danceGroups[pos];
                foreach (var cl in cls)
                {
                    if (cl != null)
                    {
                        cl.EndDance();
                    }
                }
            }
        }


        //生命周期管理
        public void GetAsset(uint musicID, System.Action loadCall)
        {
            // Three cases follow. An ID that is still loading makes this call wait on a polling
            // coroutine. A completed ID calls back at once, on the same frame. An unknown ID, or
            // any other state value, starts a new load.
            if (musicDatasLoadEnum.ContainsKey(musicID))
            {
                //加载中，监听协程，等待加载完毕
                if (musicDatasLoadEnum[musicID] == eDanceBallAnimLoadEnum.isLoading)
                {
                    // The coroutines run on GameDefine.Mono, so they depend on that object staying
                    // active for as long as the wait lasts.
                    GameDefine.Mono.StartCoroutine(GetLoadingAsset(musicID, loadCall));
                }
                //已经加载完毕，直接返回
                else if (musicDatasLoadEnum[musicID] == eDanceBallAnimLoadEnum.LoadComplete)
                {
                    loadCall();
                }
                else //下面的情况：有id，但是id的状态不是loading也不是complete
                {
                    GameDefine.Mono.StartCoroutine(LoadAsset(musicID, loadCall));
                }
            }
            else
            {
                //重新加载
                GameDefine.Mono.StartCoroutine(LoadAsset(musicID, loadCall));
            }
        }
        /// <summary>
        /// 处理加载中的时候(等待加载完毕)
        /// </summary>
        /// <param name="musicID"></param>
        private IEnumerator GetLoadingAsset(uint musicID, System.Action loadCall)
        {
            // Polls once per frame until LoadAnimClipFinished sets LoadComplete. It reads the
            // entry by indexer, so the key must still exist, and Dispose clears it.
            while (musicDatasLoadEnum[musicID] != eDanceBallAnimLoadEnum.LoadComplete)
            {
                yield return null;
            }
            loadCall();
        }
        /// <summary>
        /// 加载资源
        /// </summary>
        /// <param name="musicID"></param>
        /// <param name="loadCall"></param>
        private IEnumerator LoadAsset(uint musicID, System.Action loadCall)
        {
            //加载状态,开始加载资源

            musicDatasLoadEnum[musicID] = eDanceBallAnimLoadEnum.isLoading;

            // The asset callback fills allMusicData. The loop below waits for that, because
            // LoadDanceAnimData reads allMusicData[musicID] by indexer.
            LoadMusicData(musicID);
            while (!allMusicData.ContainsKey(musicID))
            {
                yield return null;
            }

            LoadDanceAnimData(musicID);
            // LoadAnimFinished writes the R, L and NPC data dictionaries together only after every
            // group has loaded, so these checks wait for the whole stage. The item-model
            // dictionary is not checked.
            while (!allAnimDataAssetDic_R.ContainsKey(musicID)
                || !allAnimDataAssetDic_L.ContainsKey(musicID)
                || !allAnimDataAssetDic_NPC.ContainsKey(musicID))
            {
                yield return null;
            }
            // LoadAnimation reads the clip-asset dictionaries that LoadAnimFinished wrote in the
            // same step as the three checked above.
            LoadAnimation(musicID);
            // Waits for the final stage. Only LoadAnimClipFinished sets LoadComplete, so loadCall
            // runs after every clip dictionary is published.
            while (musicDatasLoadEnum[musicID] != eDanceBallAnimLoadEnum.LoadComplete)
            {
                yield return null;
            }
            loadCall();
        }


        private void LoadMusicData(uint musicID)
        {
            MusicDataAssetItem curMusicDataAsset;
            // When the ID has no config entry, nothing is loaded or stored, and the wait on
            // allMusicData in LoadAsset never ends.
            Item_t_music configSong = Config_t_music.Singleton.GetConfigById(musicID);
            if (configSong != null)
            {
                // Drops the last four characters of f_NodeFile before using the name. For example,
                // a 12-character value becomes its first 8 characters. A value shorter than four
                // characters makes Substring throw.
                curMusicDataAsset = new MusicDataAssetItem(configSong.f_NodeFile.Substring(0, configSong.f_NodeFile.Length - 4));
                curMusicDataAsset.Load(() =>
                {
                    // The clone is what gets cached and read by later stages, not the asset's own
                    // AssetData.
                    MusicData copyData = curMusicDataAsset.AssetData.Clone();
                    allMusicData[musicID] = copyData;
                });
                // The asset item is stored right away, before its load callback fires, so Dispose
                // can destroy it even when a load is still running.
                allMusicDataAsset[musicID] = curMusicDataAsset;
            }
        }

        private void LoadDanceAnimData(uint musicID)
        {
            // Requires the music data from the first stage. LoadAsset guarantees this by waiting
            // on allMusicData before calling here.
            MusicData tempMusicData = allMusicData[musicID];

            // These local dictionaries are filled and loaded first. LoadAnimFinished publishes
            // them into the shared fields only when every load has reported back.
            Dictionary<string, DanceAnimAssetItem> animDataAssetDic_R = new Dictionary<string, DanceAnimAssetItem>();
            Dictionary<string, DanceAnimAssetItem> animDataAssetDic_L = new Dictionary<string, DanceAnimAssetItem>();
            Dictionary<uint, Dictionary<string, DanceAnimAssetItem>> animDataAssetDic_NPC = new Dictionary<uint, Dictionary<string, DanceAnimAssetItem>>();
            Dictionary<string, ModelAssetItem> playerAnimItemAssetDic = new Dictionary<string, ModelAssetItem>();

            Dictionary<string, DanceAnimData> animDataDir_R = new Dictionary<string, DanceAnimData>();
            Dictionary<string, DanceAnimData> animDataDir_L = new Dictionary<string, DanceAnimData>();
            Dictionary<uint, Dictionary<string, DanceAnimData>> animDataDir_NPC = new Dictionary<uint, Dictionary<string, DanceAnimData>>();

            Dictionary<string, AnimAssetItem> animClipAssetDic_R = new Dictionary<string, AnimAssetItem>();
            Dictionary<string, AnimAssetItem> animClipAssetDic_L = new Dictionary<string, AnimAssetItem>();
            Dictionary<uint, Dictionary<string, AnimAssetItem>> animClipAssetDic_NPC = new Dictionary<uint, Dictionary<string, AnimAssetItem>>();

            // Creates one empty set of dictionaries for each NPC listed for the DanceBall scene. A
            // duplicate NPC ID in the list is added only once because of the ContainsKey checks.
            Item_t_scene configScene = Config_t_scene.Singleton.GetSceneByType(ClientData.SceneType.DanceBall);
            List<Item_t_world_npc> sceneNpcList = Config_t_world_npc.Singleton.GetWorldNpcListByScene(configScene.f_SceneID);
            foreach (var sceneNpc in sceneNpcList)
            {
                if (!animDataAssetDic_NPC.ContainsKey(sceneNpc.f_NpcID))
                {
                    animDataAssetDic_NPC.Add(sceneNpc.f_NpcID, new Dictionary<string, DanceAnimAssetItem>());
                }
                if (!animDataDir_NPC.ContainsKey(sceneNpc.f_NpcID))
                {
                    animDataDir_NPC.Add(sceneNpc.f_NpcID, new Dictionary<string, DanceAnimData>());
                }
                if (!animClipAssetDic_NPC.ContainsKey(sceneNpc.f_NpcID))
                {
                    animClipAssetDic_NPC.Add(sceneNpc.f_NpcID, new Dictionary<string, AnimAssetItem>());
                }
            }

            // Each entry gives two names. DueDanceAnim is the right-side (R) key and DanceAnim is
            // the left-side (L) key. Entries that repeat a name overwrite the same key, so each
            // set holds only unique names.
            int len = tempMusicData.DueDanceAnimList.Count;
            for (int i = 0; i < len; i++)
            {
                DanceAnimAssetItem danceAnimAsset_R = new DanceAnimAssetItem(tempMusicData.DueDanceAnimList[i].DueDanceAnim);
                DanceAnimAssetItem danceAnimAsset_L = new DanceAnimAssetItem(tempMusicData.DueDanceAnimList[i].DanceAnim);

                animDataAssetDic_R[tempMusicData.DueDanceAnimList[i].DueDanceAnim] = danceAnimAsset_R;
                animDataAssetDic_L[tempMusicData.DueDanceAnimList[i].DanceAnim] = danceAnimAsset_L;

                // The three NPC asset names are the entry's animation names with a fixed prefix
                // added. The NPC1 name uses DueDanceAnim, and the other two use DanceAnim.
                string danceAnimAsset_RY = string.Format("NP_{0}", tempMusicData.DueDanceAnimList[i].DueDanceAnim);
                string danceAnimAsset_LA = string.Format("GJ_{0}", tempMusicData.DueDanceAnimList[i].DanceAnim);
                string danceAnimAsset_LB = string.Format("YLN_{0}", tempMusicData.DueDanceAnimList[i].DanceAnim);

                LogManager.DebugLog(string.Format("musicID: {0}   ,nvpu: {1}   ,guanjia: {2}   ,xiong: {3}", musicID, danceAnimAsset_RY, danceAnimAsset_LA, danceAnimAsset_LB));

                DanceAnimAssetItem danceAnimAsset_NPC1 = new DanceAnimAssetItem(danceAnimAsset_RY);
                DanceAnimAssetItem danceAnimAsset_NPC2 = new DanceAnimAssetItem(danceAnimAsset_LA);
                DanceAnimAssetItem danceAnimAsset_NPC3 = new DanceAnimAssetItem(danceAnimAsset_LB);
                // The indexers require NPC IDs 601, 602 and 603 to be among the scene's NPCs added
                // above. Any other scene NPC keeps an empty dictionary, which adds zero to the
                // totals.
                animDataAssetDic_NPC[601][danceAnimAsset_RY] = danceAnimAsset_NPC1;
                animDataAssetDic_NPC[602][danceAnimAsset_LA] = danceAnimAsset_NPC2;
                animDataAssetDic_NPC[603][danceAnimAsset_LB] = danceAnimAsset_NPC3;

                // When an animation name has an item config, a model asset for that item is
                // queued. Keying by f_ItemName means two animations that use the same item queue
                // it only once.
                Item_t_music_anim_item animItemCfg_R = Config_t_music_anim_item.Singleton.GetConfig(tempMusicData.DueDanceAnimList[i].DueDanceAnim);
                Item_t_music_anim_item animItemCfg_L = Config_t_music_anim_item.Singleton.GetConfig(tempMusicData.DueDanceAnimList[i].DanceAnim);
                if (animItemCfg_R != null)
                {
                    var itemAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, animItemCfg_R.f_ItemName);
                    playerAnimItemAssetDic[animItemCfg_R.f_ItemName] = itemAsset;
                }
                if (animItemCfg_L != null)
                {
                    var itemAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, animItemCfg_L.f_ItemName);
                    playerAnimItemAssetDic[animItemCfg_L.f_ItemName] = itemAsset;
                }
            }

            //总共的数量
            int needCount = animDataAssetDic_R.Count + animDataAssetDic_L.Count;
            foreach (var gps in animDataAssetDic_NPC)
            {
                needCount += gps.Value.Count;
            }
            //当前加载的数量
            int loadCount = 0;

            // Each group reports once, with its own full count. The closures share the captured
            // loadCount, so LoadAnimFinished sees running totals such as 3, 6, 9, 12, 15 and
            // publishes only when the total equals needCount.
            LoadAnimAsset(animDataAssetDic_R, animDataDir_R, animClipAssetDic_R, (count) =>
            {
                loadCount = loadCount + count;
                LoadAnimFinished(musicID, needCount, loadCount, animDataAssetDic_R, animDataDir_R, animClipAssetDic_R, animDataAssetDic_L, animDataDir_L, animClipAssetDic_L, animDataAssetDic_NPC, animDataDir_NPC, animClipAssetDic_NPC);
            });
            LoadAnimAsset(animDataAssetDic_L, animDataDir_L, animClipAssetDic_L, (count) =>
            {
                loadCount = loadCount + count;
                LoadAnimFinished(musicID, needCount, loadCount, animDataAssetDic_R, animDataDir_R, animClipAssetDic_R, animDataAssetDic_L, animDataDir_L, animClipAssetDic_L, animDataAssetDic_NPC, animDataDir_NPC, animClipAssetDic_NPC);
            });
            foreach (var gps in animDataAssetDic_NPC)
            {
                LoadAnimAsset(gps.Value, animDataDir_NPC[gps.Key], animClipAssetDic_NPC[gps.Key], (count) =>
                {
                    loadCount = loadCount + count;
                    LoadAnimFinished(musicID, needCount, loadCount, animDataAssetDic_R, animDataDir_R, animClipAssetDic_R, animDataAssetDic_L, animDataDir_L, animClipAssetDic_L, animDataAssetDic_NPC, animDataDir_NPC, animClipAssetDic_NPC);
                });
            }

            // Item models load on their own track. The shared entry is set right away when there
            // are no items, or from whichever callback brings loadItemCount up to needItemCount.
            int needItemCount = playerAnimItemAssetDic.Count;
            int loadItemCount = 0;
            if (playerAnimItemAssetDic.Count == 0)
            {
                allPlayerAnimItemAssetDic[musicID] = playerAnimItemAssetDic;
                return;
            }
            foreach (var item in playerAnimItemAssetDic)
            {
                string key = item.Key;
                ModelAssetItem itemAsset = item.Value;
                itemAsset.Load(() =>
                {
                    loadItemCount++;
                    if (loadItemCount.Equals(needItemCount))
                    {
                        allPlayerAnimItemAssetDic[musicID] = playerAnimItemAssetDic;
                    }
                });
            }

        }
        /// <summary>
        /// Loads every data asset in one dictionary. Each callback clones the data into danceData
        /// and queues an AnimAssetItem named by the data's AnimName. act fires once, from the
        /// callback that brings the local counter up to the dictionary's size.
        /// </summary>
        private void LoadAnimAsset(Dictionary<string, DanceAnimAssetItem> danceAnimAsset,
            Dictionary<string, DanceAnimData> danceData,
            Dictionary<string, AnimAssetItem> animAsset,
            System.Action<int> act)
        {
            int loadCount = 0;
            foreach (var item in danceAnimAsset)
            {
                string key = item.Key;
                DanceAnimAssetItem curAsset = item.Value;
                curAsset.Load(() =>
                {
                    loadCount++;
                    var copyData = curAsset.AssetData.Clone();
                    danceData[key] = copyData;
                    // The clip-asset dictionary is keyed by AnimName rather than by the data key.
                    // Two data entries that name the same clip therefore share one slot, and the
                    // later callback replaces the earlier item.
                    var curAnimAsset = new AnimAssetItem(AnimAssetHelp.SubFolder_Dance, copyData.AnimName, true);
                    animAsset[copyData.AnimName] = curAnimAsset;
                    // The count is compared with the dictionary's size when the callback runs.
                    // This works because the dictionary is not changed once loading has started.
                    if (danceAnimAsset.Count.Equals(loadCount) && act != null)
                    {
                        act(loadCount);
                    }
                });
            }
        }
        /// <summary>
        /// Called once per finished group with the running total. Only the call where loadCount
        /// equals needCount writes anything, and it puts all nine local dictionaries into the
        /// shared fields under musicID together.
        /// </summary>
        private void LoadAnimFinished(uint musicID, int needCount, int loadCount,
            Dictionary<string, DanceAnimAssetItem> danceAnimAsset,
            Dictionary<string, DanceAnimData> danceData,
            Dictionary<string, AnimAssetItem> animAsset,
            Dictionary<string, DanceAnimAssetItem> danceAnimAsset_L,
            Dictionary<string, DanceAnimData> danceData_L,
            Dictionary<string, AnimAssetItem> animAsset_L,
            Dictionary<uint, Dictionary<string, DanceAnimAssetItem>> danceAnimAsset_NPC,
            Dictionary<uint, Dictionary<string, DanceAnimData>> danceData_Npc,
            Dictionary<uint, Dictionary<string, AnimAssetItem>> animAsset_Npc)
        {
            if (needCount.Equals(loadCount))
            {
                // Once these writes are done, the wait loop in LoadAsset stops, because all three
                // of its checked dictionaries then contain musicID.
                allAnimDataAssetDic_R[musicID] = danceAnimAsset;
                allAnimDataDic_R[musicID] = danceData;
                allAnimClipAssetDic_R[musicID] = animAsset;

                allAnimDataAssetDic_L[musicID] = danceAnimAsset_L;
                allAnimDataDic_L[musicID] = danceData_L;
                allAnimClipAssetDic_L[musicID] = animAsset_L;
                allAnimDataAssetDic_NPC[musicID] = danceAnimAsset_NPC;

                allAnimDataDic_NPC[musicID] = danceData_Npc;
                allAnimClipAssetDic_NPC[musicID] = animAsset_Npc;
                LogManager.DebugLog("LoadAnimFinished");
            }
        }

        /// <summary>
        /// Reads the clip-asset dictionaries by indexer, so it depends on LoadAnimFinished having
        /// run for this musicID.
        /// </summary>
        private void LoadAnimation(uint musicID)
        {
            var animAsset_R = allAnimClipAssetDic_R[musicID];
            var animAsset_L = allAnimClipAssetDic_L[musicID];
            var animAsset_Npc = allAnimClipAssetDic_NPC[musicID];

            Dictionary<string, AnimationClip> animClipDic_R = new Dictionary<string, AnimationClip>();
            Dictionary<string, AnimationClip> animClipDic_L = new Dictionary<string, AnimationClip>();
            Dictionary<uint, Dictionary<string, AnimationClip>> animClipDic_NPC = new Dictionary<uint, Dictionary<string, AnimationClip>>();

            foreach (var gps in animAsset_Npc)
            {
                // The keys match the NPC clip-asset dictionary, so the lookup of
                // animClipDic_NPC[item.Key] below always finds an entry.
                animClipDic_NPC.Add(gps.Key, new Dictionary<string, AnimationClip>());
            }

            // The expected total is the number of unique clip names per group, summed. Names were
            // already merged by AnimName, so this can be lower than the data-asset count of the
            // earlier stage.
            int animClipCount = animAsset_R.Count + animAsset_L.Count;
            foreach (var gps in animAsset_Npc.Values)
            {
                animClipCount += gps.Values.Count;
            }

            int clipLoadCount = 0;
            // This follows the same pattern as the data stage. Each LoadAnimClip call reports its
            // group size once, and the shared clipLoadCount adds them up until it equals
            // animClipCount.
            LoadAnimClip(animAsset_R, animClipDic_R, (count) =>
            {
                clipLoadCount = clipLoadCount + count;
                LoadAnimClipFinished(musicID, clipLoadCount, animClipCount, animClipDic_R, animClipDic_L, animClipDic_NPC);
            });
            LoadAnimClip(animAsset_L, animClipDic_L, (count) =>
            {
                clipLoadCount = clipLoadCount + count;
                LoadAnimClipFinished(musicID, clipLoadCount, animClipCount, animClipDic_R, animClipDic_L, animClipDic_NPC);
            });
            foreach (var item in animAsset_Npc)
            {
                LoadAnimClip(item.Value, animClipDic_NPC[item.Key], (count) =>
                {
                    clipLoadCount = clipLoadCount + count;
                    LoadAnimClipFinished(musicID, clipLoadCount, animClipCount, animClipDic_R, animClipDic_L, animClipDic_NPC);
                });
            }

        }
        /// <summary>
        /// Loads each clip asset and stores its AnimClip under the same AnimName key. act receives
        /// the group's count once, after the last clip in this dictionary has loaded.
        /// </summary>
        private void LoadAnimClip(Dictionary<string, AnimAssetItem> animAsset,
            Dictionary<string, AnimationClip> animClip,
            System.Action<int> act)
        {
            int clipLoadCount = 0;
            foreach (var item in animAsset)
            {
                string key = item.Key;
                AnimAssetItem curAsset = item.Value;
                curAsset.Load(() =>
                {
                    clipLoadCount++;
                    // Only a reference to the loaded AnimationClip is stored here. Unlike the data
                    // stage, nothing is cloned.
                    var copyData = curAsset.AnimClip;
                    animClip[key] = copyData;
                    if (animAsset.Count.Equals(clipLoadCount) && act != null)
                    {
                        act(clipLoadCount);
                    }
                });
            }
        }
        private void LoadAnimClipFinished(uint musicID, int loadCount, int animClipCount,
            Dictionary<string, AnimationClip> animClipDic_R,
            Dictionary<string, AnimationClip> animClipDic_L,
            Dictionary<uint, Dictionary<string, AnimationClip>> animClipDic_NPC)
        {
            // Earlier calls with partial totals do nothing. The final call publishes all three
            // clip dictionaries.
            if (loadCount.Equals(animClipCount))
            {
                allAnimClipDic_R[musicID] = animClipDic_R;
                allAnimClipDic_L[musicID] = animClipDic_L;
                allAnimClipDic_NPC[musicID] = animClipDic_NPC;
                // The state is set after the clip dictionaries are published, so any coroutine
                // that sees LoadComplete can read allAnimClipDic_* for this ID.
                musicDatasLoadEnum[musicID] = eDanceBallAnimLoadEnum.LoadComplete;
                LogManager.DebugLog("LoadAnimClipFinished");
            }
        }

        /// <summary>
        /// Destroys cached asset items, clears both the per-music caches and their inner
        /// dictionaries, and finally drops every dance group. Clearing musicDatasLoadEnum first
        /// means a later GetAsset call starts a new load for every ID.
        /// </summary>
        public void Dispose()
        {
            musicDatasLoadEnum.Clear();
            //缓存所有的舞曲动画数据Asset
            foreach (var gps in allMusicDataAsset)
            {
                // Every music data asset is destroyed, including one whose load callback has not
                // fired yet.
                gps.Value.Destroy();
            }
            allMusicDataAsset.Clear();
            //缓存所有的舞曲动画数据
            allMusicData.Clear();
            //缓存主角所有的动画数据Asset  key:musicID
            foreach (var gps in allAnimDataAssetDic_R)
            {
                foreach (var item in gps.Value)
                {
                    // Null entries are skipped. The R data assets are destroyed, but their outer
                    // dictionary is not cleared here.
                    if (item.Value != null)
                    {
                        item.Value.Destroy();
                    }
                }
            }
            //缓存主角所有的动画数据  key:musicID
            foreach (var gps in allAnimDataDic_R)
            {
                // Clearing the inner dictionaries empties them even for other holders of a
                // reference to the same dictionary, such as code that took one out of
                // allAnimDataDic_R.
                gps.Value.Clear();
            }
            allAnimDataDic_R.Clear();
            //缓存王子/公主所有的动画数据Asset  key:musicID
            foreach (var gps in allAnimDataAssetDic_L)
            {
                foreach (var item in gps.Value)
                {
                    if (item.Value != null)
                    {
                        item.Value.Destroy();
                    }
                }
            }
            //缓存王子/公主所有的动画数据  key:musicID 
            foreach (var gps in allAnimDataDic_L)
            {
                gps.Value.Clear();
            }
            allAnimDataDic_L.Clear();

            //缓存道具动画assetData列表（支持动态加载模型道具动画） key:musicID
            foreach (var gps in allPlayerAnimItemAssetDic)
            {
                // The item model assets are destroyed per music ID. The outer dictionary keeps its
                // entries.
                foreach (var item in gps.Value)
                {
                    if (item.Value != null)
                    {
                        item.Value.Destroy();
                    }
                }
            }
            //缓存主角所有的动画AnimationClip  key:musicID
            foreach (var gps in allAnimClipAssetDic_R)
            {
                foreach (var item in gps.Value)
                {
                    if (item.Value != null)
                    {
                        item.Value.Destroy();
                    }
                }
                // Each inner clip-asset dictionary is emptied after its items are destroyed, and
                // then the outer dictionary is cleared.
                gps.Value.Clear();
            }
            allAnimClipAssetDic_R.Clear();
            //缓存王子/公主所有的动画AnimationClip  key:musicID
            foreach (var gps in allAnimClipAssetDic_L)
            {
                foreach (var item in gps.Value)
                {
                    if (item.Value != null)
                    {
                        item.Value.Destroy();
                    }
                }
                gps.Value.Clear();
            }
            allAnimClipAssetDic_L.Clear();
            // The AnimationClip dictionaries hold only references returned by the clip assets, so
            // they are cleared and not destroyed.
            foreach (var gps in allAnimClipDic_R)
            {
                gps.Value.Clear();
            }
            allAnimClipDic_R.Clear();

            //缓存王子/公主所有的动画AnimationClip  key:musicID
            foreach (var gps in allAnimClipDic_L)
            {
                gps.Value.Clear();
            }
            allAnimClipDic_L.Clear();

            // The NPC caches are nested three levels deep: music ID, then NPC ID, then asset name.
            // Each level is cleared from the inside out after the assets are destroyed.
            foreach (var gps in allAnimDataAssetDic_NPC)
            {
                foreach (var item1 in gps.Value)
                {
                    foreach (var item in item1.Value)
                    {
                        if (item.Value != null)
                        {
                            item.Value.Destroy();
                        }
                    }
                    item1.Value.Clear();
                }
                gps.Value.Clear();
            }
            allAnimDataAssetDic_NPC.Clear();
            // The NPC data dictionaries hold only cloned data, so they are emptied without calling
            // Destroy.
            foreach (var gps in allAnimDataDic_NPC)
            {
                foreach (var item1 in gps.Value)
                {
                    item1.Value.Clear();
                }
                gps.Value.Clear();
            }
            allAnimDataDic_NPC.Clear();

            foreach (var gps in allAnimClipAssetDic_NPC)
            {

                foreach (var item1 in gps.Value)
                {
                    foreach (var item in item1.Value)
                    {
                        if (item.Value != null)
                        {
                            item.Value.Destroy();
                        }
                    }
                    item1.Value.Clear();
                }
                gps.Value.Clear();
            }
            allAnimClipAssetDic_NPC.Clear();

            // The NPC clip dictionaries hold only clip references and are emptied level by level.
            foreach (var gps in allAnimClipDic_NPC)
            {
                foreach (var item1 in gps.Value)
                {
                    item1.Value.Clear();
                }
                gps.Value.Clear();
            }
            allAnimClipDic_NPC.Clear();

            // Only the group references are dropped. No controller method such as EndDance is
            // called at this point.
            danceGroups.Clear();
        }
    }

}
