/*
 * Runs a scripted ceremony scene from a room's player list. Load fixes the order of positions 0
 * and 1, builds twelve characters (a player where a position is filled, a config NPC where it is
 * not) and starts the LoadScene coroutine. LoadScene loads the audio, the character models and the
 * scene, then wires the Timeline directors, the event hub, the ring and the name billboards.
 * Playback waits for the "FinishLoading" message. After that, Update mirrors timeline clips onto
 * the character animators, and named timeline events move the stages along and broadcast UI
 * messages. Destroy undoes the setup and unloads the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ClientData;
using Common;
using static GameDefine;
using Modules.UI;
using Common.Messenger;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using JallaRa.Network.Utility;
using YooAsset;
using TrackAsset = UnityEngine.Timeline.TrackAsset;
using UYooAsset;

namespace WeddingSite
{
    public class WeddingSiteControl
    {
        /// <summary>
        /// Replaced by reference in Load, so rolePos changes made there land on the caller's
        /// objects. The two lookups below scan this list linearly and return the first match.
        /// </summary>
        private List<RoomPlayerData> playerDataList = new List<RoomPlayerData>();
        /// <summary>
        /// The index in this array is also the slot in characterList and the rolePos of a player.
        /// Timeline stream and track names are matched against these entries, so reordering them
        /// rebinds characters.
        /// </summary>
        private static string[] PlayerTagName = new string[12] { "xinniang", "xinlang", "banniang", "banlang", "player1", "player2", "player3", "player4", "player5", "player6", "player7", "player8" };

        /// <summary>
        /// Stays null when position 0 wears no item of the ring type. Destroy then skips it.
        /// </summary>
        private ModelAssetItem ringAsset;
        private GameObject ringObj;
        /// <summary>
        /// Holds billboards only for slots filled by real players, so its count can be below twelve
        /// and it is not indexed by slot.
        /// </summary>
        private List<GameObject> topUIList = new List<GameObject>();
        private MarryAnimEvent animEvent;
        /// <summary>
        /// Controllers taken from the scene objects SahuaCtrl and SahuaCtrlNv. At ChangeStepOnePos
        /// they are assigned to slots 4 and up according to SexType.
        /// </summary>
        private RuntimeAnimatorController sahuaAnimCtrl;
        private RuntimeAnimatorController sahuaAnimCtrlNv;
        /// <summary>
        /// The four directors below are read from dicPlayable by exact root object name. The
        /// dictionary indexer throws KeyNotFoundException if any of those names is absent from the
        /// scene.
        /// </summary>
        private PlayableDirector mainPlayableDirector;
        private PlayableDirector playableDirector1;
        private PlayableDirector playableDirector2;
        private PlayableDirector playableDirector3;
        private Camera weddingCamera;

        private List<WeddingCharacter> characterList = new List<WeddingCharacter>();

        /// <summary>
        /// Keyed by director GameObject name. Filled only by SetCharacterRefresh, so the plain
        /// "Timeline" director has no entry here.
        /// </summary>
        private Dictionary<string, WeddingSiteTimeline> dicTimeline = new Dictionary<string, WeddingSiteTimeline>();
        private Dictionary<string, PlayableDirector> dicPlayable = new Dictionary<string, PlayableDirector>();
        /// <summary>
        /// Set only when a Timeline2 root exists, and null if the bone path is missing. It anchors
        /// the ask dialog.
        /// </summary>
        private Transform muShiTopTrans;
        private GameObject weddingTopUIRoot;

        /// <summary>
        /// Event names raised by the scene's MarryAnimEvent. OnMarryEventTigger compares incoming
        /// names against these, case-sensitively and ordinally.
        /// </summary>
        private static string ChangeStepOne = "ChangeStepOne";
        private static string StepOneShowPlayer = "StepOneShowPlayer";
        private static string ChangeStepOnePos = "ChangeStepOnePos";
        private static string BeginSaHua1 = "BeginSaHua1";
        private static string ChangeStepTwo = "ChangeStepTwo";
        private static string SetRingActive = "SetRingActive";
        private static string ShowMuShiAskXinLang = "ShowMuShiAskXinLang";
        private static string OnXinLangShowYesIDo = "OnXinLangShowYesIDo";
        private static string ShowMuShiAskXinNiang = "ShowMuShiAskXinNiang";
        private static string OnXinNiangShowYesIDo = "OnXinNiangShowYesIDo";
        private static string ShowMushiEnd = "ShowMushiEnd";
        private static string ChangeStepThree = "ChangeStepThree";
        private static string MarryFinish = "MarryFinish";
        private static string ChangeXinlangScale = "ChangeXinlangScale";
        private static string PhotoGraph = "PhotoGraph";

        /// <summary>
        /// Used with slot numbers 0 to 11. It returns null for an empty slot, which InitCharacter
        /// treats as an NPC slot.
        /// </summary>
        private RoomPlayerData GetPlayerDataByPosition(int pos) //0 新娘 1 新郎
        {
            for (int i = 0; i < playerDataList.Count; i++)
            {
                if (playerDataList[i].rolePos == pos)
                {
                    return playerDataList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the entry for a role id, such as the local player. It returns null when that role
        /// is not in the room.
        /// </summary>
        private RoomPlayerData GetPlayerDataByRoleID(UInt32 roleID)
        {
            for (int i = 0; i < playerDataList.Count; i++)
            {
                if (playerDataList[i].roleId == roleID)
                {
                    return playerDataList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the matching index together with isIn true. On no match it returns -1 with isIn
        /// false, so callers must check isIn before using the index. Matching is exact and
        /// case-sensitive: "Player1" returns -1.
        /// </summary>
        public static int IsInPlayerTagName(string name, out bool isIn)
        {
            isIn = false;
            for (int i = 0; i < PlayerTagName.Length; i++)
            {
                if (PlayerTagName[i].Equals(name))
                {
                    isIn = true;
                    return i;
                }
            }
            return -1;
        }

      
        /// <summary>
        /// RemoveMessage detaches the same three pairs. Destroy calls it first, so late messages do
        /// not reach the torn-down state.
        /// </summary>
        private void RegisterMessage()
        {
           Messenger.AddListener("FinishLoading", OnHideLoading);
            Messenger.AddListener("OnPlaySelfPlayerSaHua", OnPlaySelfSaHua);
          Messenger.AddListener("WeddingReturnToRoom", EndWedding);
        }

        private void RemoveMessage()
        {
           Messenger.RemoveListener("FinishLoading", OnHideLoading);
            Messenger.RemoveListener("OnPlaySelfPlayerSaHua", OnPlaySelfSaHua);
       Messenger.RemoveListener("WeddingReturnToRoom", EndWedding);
        }

        /// <summary>
        /// Positions 0 and 1 must both be present in playerList, because their sextype fields are
        /// read without a null check.
        /// </summary>
        public void Load(List<RoomPlayerData> playerList)
        {
            playerDataList = playerList;

            var girl = GetPlayerDataByPosition(0);
            var boy = GetPlayerDataByPosition(1);

            // Swaps the pair only when their sexes differ and position 0 is male. For example, a
            // male at 0 and a female at 1 end up as the female at 0 and the male at 1. A same-sex
            // pair keeps its order.
            if (girl.sextype != boy.sextype)
            {
                if (girl.sextype == Sex_Type.Sex_Male)
                {
                    girl.rolePos = 1;
                    boy.rolePos = 0;
                }
            }

            // The BGM module's data state is switched off for the scene and switched back on at
            // the end of Destroy.
            AppInterface.BGMModule.GetBGM().SetDataState(false);
            AudioManager.Dispose();

            RegisterMessage();

            // The loading window advances 10, 30, 70, 100 as LoadScene passes each stage.
            UIMessageMgr.ShowLoadingWnd(10);
            UIManager.CleanAllWnd();
            AppInterface.GUIModule.DestroyWorldMap();
            YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.RawFileRead);
            Resources.UnloadUnusedAssets();

            // Must run before LoadScene, which reads characterList.Count and indexes slots by
            // position.
            InitCharacter();

            Mono.StartCoroutine(LoadScene());
        }

        /// <summary>
        /// Builds exactly twelve characters in slot order. A filled slot uses the player's
        /// equipment and model. An empty slot i uses NPC config row i-2, so slot 5 without a player
        /// takes npcList[3]. Slots 0 and 1 are always expected to be players, since row i-2 would
        /// be negative for them.
        /// </summary>
        private void InitCharacter()
        {
            characterList.Clear();
            var npcList = Config_t_marry_npc.Singleton.listConfig;

            List<ClientItemData> asstList = new List<ClientItemData>();
            RoomPlayerData roomPlayerData = null;

            UInt32 modelIndex = 0;
            for (int i = 0; i < 12; i++)
            {

                asstList.Clear();
                roomPlayerData = GetPlayerDataByPosition(i);
                if (roomPlayerData != null)
                {
                    //玩家的
                    modelIndex = roomPlayerData.modelIndex;
                    List<UInt32> list = roomPlayerData.equipIdList;
                    // Default cloth items for the model index are merged into the equipment list
                    // before item creation.
                    list = CSingleton<ClientClothGroups>.Singleton.AppendDefaultClothGroup(list, (byte)modelIndex);

                    #region 本人需要做特殊处理
                    // For the local player, the currently equipped clothes replace the room data,
                    // so the local outfit is shown as it is now.
                    if (roomPlayerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        list =
                            CSingleton<ClientClothGroups>.Singleton.AppendDefaultClothGroup(
                                CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedClothByID(),
                                (byte)modelIndex);
                    }
                    #endregion


                    for (int j = 0; j < list.Count; j++)
                    {
                        asstList.Add(ClientItemData.CreateItem(list[j]));
                    }
                }
                else
                {
                    //NPC的
                    modelIndex = npcList[i - 2].f_Model;
                    // f_Fashion is a '|'-separated list of item ids. UInt32.Parse throws on any
                    // token that is not a number, including an empty one left by a doubled or
                    // trailing separator.
                    string[] asstStrList = npcList[i - 2].f_Fashion.Split('|');
                    for (int j = 0; j < asstStrList.Length; j++)
                    {
                        asstList.Add(ClientItemData.CreateItem(UInt32.Parse(asstStrList[j])));
                    }
                }

                WeddingCharacter temp = new WeddingCharacter(modelIndex, asstList);
                characterList.Add(temp);
            }
        }

        /// <summary>
        /// Music names are read from system config on every access. MarryMusic1 starts in
        /// OnHideLoading, and MarryMusic2 fades in at ChangeStepTwo.
        /// </summary>
        private String MarryMusic1 { get { return Config_t_system_config.Singleton.GetConfig(126u).f_value; } }
        private String MarryMusic2 { get { return Config_t_system_config.Singleton.GetConfig(127u).f_value; } }

        /// <summary>
        /// The stages run in sequence, each polled once per frame until its callbacks report done:
        /// audio, character models, scene, then scene wiring.
        /// </summary>
        IEnumerator LoadScene()
        {
            UIManager.ShowUISync(UIFlag.ui_wedding);

            // Each preload callback bumps the counter, and the loop waits until both have fired.
            int loadAudioCount = 0;
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Music, MarryMusic1, () => { loadAudioCount++; });
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Music, MarryMusic2, () => { loadAudioCount++; });
            while (loadAudioCount != 2)
            {
                yield return null;
            }

            // Each BeginLoad callback counts once. The wait ends when all twelve characters have
            // reported.
            int loadPlayerCount = 0; 
            int needLoaPlayerCount = characterList.Count;
            for (int i = 0; i < needLoaPlayerCount; i++)
            {
                characterList[i].BeginLoad(() => { loadPlayerCount++; });
            }
            while (loadPlayerCount != needLoaPlayerCount)
            {
                yield return null;
            }
            UIMessageMgr.ShowLoadingWnd(30);
            // Destroy re-enables this camera.
            GameObject.Find("DanceRoot/Main Camera").GetComponent<Camera>().enabled = false;

            var isLoadSceneFinished = false;
            // Completion is signalled through the callback, and the loop below polls the flag.
            SceneAssetHelp.LoadSceneSync(SceneAssetHelp.MarrySceneName, (SceneHandle ar) => { isLoadSceneFinished = true; });

            while (!isLoadSceneFinished)
            {
                yield return null;
            }
            UIMessageMgr.ShowLoadingWnd(70);

            Scene tempScene = SceneManager.GetSceneByName(SceneAssetHelp.MarrySceneName);
            var objs = tempScene.GetRootGameObjects();
            PlayableDirector temp = null;
            string objName = string.Empty;
            for (int i = 0; i < objs.Length; i++)
            {
                objName = objs[i].name;
                // Every root whose name starts with "Timeline" is registered, and Add throws on a
                // duplicate name. The exact "Timeline" root becomes the parent of all characters.
                // The other Timeline roots get character bindings and clip tables through
                // SetCharacterRefresh.
                if (objName.StartsWith("Timeline"))
                {
                    //时间轴
                    temp = objs[i].GetComponent<PlayableDirector>();
                    dicPlayable.Add(objs[i].name, temp);
                    if (objName.Equals("Timeline"))
                    {
                        Transform trans2 = objs[i].transform;
                        for (int j = 0; j < characterList.Count; j++)
                        {
                            characterList[j].SetParent(trans2);
                        }
                    }
                    else
                    {
                        SetCharacterRefresh(objs[i].GetComponent<PlayableDirector>());
                    }

                    if (objName.Equals("Timeline2"))
                    {
                        muShiTopTrans = objs[i].transform.Find("Other/mushi/Bip001");
                    }
                }
                else if (objName.Equals("AnimEvent"))
                {
                    //时间轴动画事件
                    animEvent = objs[i].GetComponent<MarryAnimEvent>();
                    // Routes every timeline animation event into OnMarryEventTigger.
                    animEvent.OnEventTigger = OnMarryEventTigger;
                }
                else if (objName.Equals("SahuaCtrl"))
                {
                    //动画Controller
                    Animator tempAnim = objs[i].GetComponent<Animator>();
                    sahuaAnimCtrl = tempAnim.runtimeAnimatorController;
                    // Kept as the template that PlayEffectSahua instantiates.
                    prefabSahua = objs[i].transform.Find("Effect_Sahua").gameObject;
                }
                else if (objName.Equals("SahuaCtrlNv"))
                {
                    //动画Controller
                    Animator tempAnim = objs[i].GetComponent<Animator>();
                    sahuaAnimCtrlNv = tempAnim.runtimeAnimatorController;
                }
                else if (objName.Equals("WeddingCamera"))
                {
                    //婚礼摄像机
                    weddingCamera = objs[i].GetComponent<Camera>();
                }
            }

            mainPlayableDirector = dicPlayable["Timeline"];
            playableDirector1 = dicPlayable["Timeline1"];
            playableDirector2 = dicPlayable["Timeline2"];
            playableDirector3 = dicPlayable["Timeline3"];

            //戒指
            characterList[0].SetRingObjActive(false);
            UInt32 ringItemId = 0;
            Item_t_item tempItem = null;
            // The first equipped item whose item config has f_Type2 equal to this value is taken
            // as the ring. ringItemId stays 0 when there is none.
            ushort ringPakType = 19;
            RoomPlayerData tempRoomPlayerData = GetPlayerDataByPosition(0);
            var girlEquipList = tempRoomPlayerData.equipIdList;

            // For the local player, the current equipment replaces the room list, matching
            // InitCharacter.
            if (tempRoomPlayerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                girlEquipList = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedClothByID();
            }

            for (var i = 0; i < girlEquipList.Count; i++)
            {
                tempItem = Config_t_item.Singleton.GetConfig(girlEquipList[i]);
                if (tempItem != null)
                {
                    if (tempItem.f_Type2 == ringPakType)
                    {
                        ringItemId = girlEquipList[i];
                        break;
                    }
                }
            }

            Item_t_equip itemData = Config_t_equip.Singleton.GetConfig(ringItemId);
            // When the equip config has no entry, ringAsset is null and the load below is skipped.
            ringAsset = itemData == null ? null : new ModelAssetItem(ModelAssetHelp.SubFolder_Equip, itemData.f_Model);
            // Once loaded, the ring is placed under Timeline2 with an identity local transform and
            // bound to that timeline's "ring" output. It stays inactive until the SetRingActive
            // event.
            ringAsset?.Load(() =>
            {
                ringObj = UnityEngine.Object.Instantiate(ringAsset.Prefab) as GameObject;
                ringObj.transform.parent = playableDirector2.transform;
                ringObj.transform.localPosition = Vector3.zero;
                ringObj.transform.localRotation = Quaternion.identity;
                ringObj.transform.localScale = Vector3.one;

                Animator tempAnim = null;
                tempAnim = ringObj.GetComponent<Animator>();
                if (tempAnim == null)
                {
                    tempAnim = ringObj.AddComponent<Animator>();
                }
                // AlwaysAnimate keeps the bound animator updating even when the ring is off
                // screen.
                tempAnim.cullingMode = AnimatorCullingMode.AlwaysAnimate;

                IEnumerator<PlayableBinding> ee = playableDirector2.playableAsset.outputs.GetEnumerator();
                while (ee.MoveNext())
                {
                    if (ee.Current.streamName.Equals("ring"))
                    {
                        // Only the first output named "ring" is bound. Without such an output, the
                        // ring is not animated by the timeline.
                        playableDirector2.SetGenericBinding(ee.Current.sourceObject, ringObj);
                        break;
                    }
                }

                ringObj.SetActive(false);
            });

            GameObject tempRoot = GameObject.Find("UI Root");
            // The bundle is unloaded right after instantiation, and the instance is destroyed in
            // Destroy.
            weddingTopUIRoot = UnityEngine.Object.Instantiate(CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("wedding3d_uiroot.u", "Wedding3D_UIRoot"));
            weddingTopUIRoot.transform.parent = tempRoot.transform;
            weddingTopUIRoot.transform.localPosition = Vector3.zero;
            weddingTopUIRoot.transform.localScale = Vector3.one;
            CSingleton<LoadLocalBundle>.Singleton.UnLoad("wedding3d_uiroot.u");

            // Loops over all twelve slots. Only player slots get a billboard, which follows the
            // character's BipHead, faces the wedding camera and shows the role name.
            for (int i = 0; i < needLoaPlayerCount; i++)
            {
                tempRoomPlayerData = GetPlayerDataByPosition(i);
                if (tempRoomPlayerData != null)
                {
                    var topItemObj = NGUITools.AddChild(weddingTopUIRoot, AppInterface.GUIModule.BillboardUI.PrefabWeddingTop);
                    FollowPosition followPos = topItemObj.GetComponent<FollowPosition>();
                    followPos.targetTrans = characterList[i].BipHead;
                    followPos.lookAtTrans = weddingCamera.transform;
                    followPos.offsetPos.y = 0.02f;

                    UILabel nameLabel = topItemObj.transform.Find("Root/_@Label_Name").GetComponent<UILabel>();
                    nameLabel.text = tempRoomPlayerData.roleName;

                    topUIList.Add(topItemObj);
                }
            }
          

            // Playback does not start here. It waits for the FinishLoading message handled by
            // OnHideLoading.
            UIMessageMgr.ShowLoadingWnd(100);
        }

        /// <summary>
        /// Starts the main timeline and the first music track on the BGM channel.
        /// </summary>
        private void OnHideLoading()
        {
            mainPlayableDirector.Play();
            AudioManager.PlayAudio(MarryMusic1, eAudioChannel.BGM);
        }

        /// <summary>
        /// Binds each timeline output whose stream name equals a tag entry to the character in that
        /// slot. It then builds a per-character list of clip windows from root tracks whose names
        /// match a tag, for CheckPlayableDirector to replay.
        /// </summary>
        private void SetCharacterRefresh(PlayableDirector pd)
        {
            if (pd == null)
            {
                return;
            }
            IEnumerator<PlayableBinding> ee = pd.playableAsset.outputs.GetEnumerator();
            while (ee.MoveNext())
            {
                for (int i = 0; i < PlayerTagName.Length; i++)
                {
                    if (ee.Current.streamName.Equals(PlayerTagName[i]))
                    {
                        pd.SetGenericBinding(ee.Current.sourceObject, characterList[i].gameObject);
                        // Stops at the first matching tag, so each output binds to at most one
                        // character.
                        break;
                    }
                }
            }

            string pdName = pd.name;

            if (!dicTimeline.ContainsKey(pdName))
            {
                dicTimeline[pdName] = new WeddingSiteTimeline();
                dicTimeline[pdName].Name = pdName;
                // The director's asset must be a TimelineAsset, because GetRootTracks is called on
                // this cast result below.
                dicTimeline[pdName].TlAsset = pd.playableAsset as TimelineAsset;
                dicTimeline[pdName].Director = pd;
            }

            IEnumerable<TrackAsset> tracks = dicTimeline[pdName].TlAsset.GetRootTracks();
            bool isIn = false;
            foreach (var track in tracks)
            {
                var find = IsInPlayerTagName(track.name, out isIn);
                if (isIn)
                {
                    var tl = new TimelineCharacterAnim();
                    tl.CharacterIndex = find;
                    foreach (var clip in track.GetClips())
                    {
                        tl.ListAnimClip.Add(new TimelineCharacterAnimClip(clip.displayName, clip.start, clip.end));
                    }

                    // Sorted by start time so CheckPlayableDirector visits each character's clips
                    // in playback order.
                    tl.ListAnimClip.Sort(new TimelineCharAnimClipComparer());

                    dicTimeline[pdName].ListCharacterAnim.Add(tl);
                }
            }
        }

        /// <summary>
        /// Cached timeline data: the director, its asset and the clip windows for each character.
        /// </summary>
        public class WeddingSiteTimeline
        {
            public string Name;
            public TimelineAsset TlAsset;
            public PlayableDirector Director;
            public List<TimelineCharacterAnim> ListCharacterAnim = new List<TimelineCharacterAnim>();
        }

        public class TimelineCharacterAnim
        {
            /// <summary>
            /// Same value as the PlayerTagName index, which is also the characterList slot.
            /// </summary>
            public int CharacterIndex;
            public string name;
            public List<TimelineCharacterAnimClip> ListAnimClip = new List<TimelineCharacterAnimClip>();
        }

        public class TimelineCharacterAnimClip
        {
            public string AnimName;
            public double BeginTime;
            public double EndTime;

            /// <summary>
            /// Remembers whether the clip's animation was started, so the start and stop calls fire
            /// once per entry and exit.
            /// </summary>
            public bool IsPlaying = false;

            public TimelineCharacterAnimClip(string name, double begin, double end)
            {
                AnimName = name;
                BeginTime = begin;
                EndTime = end;
            }

            /// <summary>
            /// The window is half-open. For a clip from 2.0 to 5.0, a time of 5.0 is outside and
            /// 2.0 is inside.
            /// </summary>
            public bool IsInRange(double nowTime)
            {
                if (nowTime >= BeginTime && nowTime < EndTime)
                {
                    return true;
                }
                return false;
            }
        }

        public sealed class TimelineCharAnimClipComparer : IComparer<TimelineCharacterAnimClip>
        {
            /// <summary>
            /// Orders clips by ascending start time. Equal start times compare as 0.
            /// </summary>
            public int Compare(TimelineCharacterAnimClip a, TimelineCharacterAnimClip b)
            {
                return a.BeginTime.CompareTo(b.BeginTime);
            }
        }

        /// <summary>
        /// Called each frame by the owner. Characters update before the timeline clip check.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < characterList.Count; i++)
            {
                characterList[i].Update();
            }

            CheckPlayableDirector();
        }
        private WeddingSiteTimeline tempTl = null;
        /// <summary>
        /// Works only while the main director is playing, and acts on the first of Timeline1,
        /// Timeline2, Timeline3 that is playing. Each clip is edge-detected: entering its window
        /// starts the named animation, and leaving it starts an empty name. Inside the window, the
        /// time elapsed in the clip is passed on each frame.
        /// </summary>
        private void CheckPlayableDirector()
        {
            if (mainPlayableDirector != null && mainPlayableDirector.state == PlayState.Playing)
            {
                tempTl = null;
                //hack NGUI事件会打断动画
                if (playableDirector1.state == PlayState.Playing)
                {
                    tempTl = dicTimeline["Timeline1"];
                }
                else if (playableDirector2.state == PlayState.Playing)
                {
                    tempTl = dicTimeline["Timeline2"];
                }
                else if (playableDirector3.state == PlayState.Playing)
                {
                    tempTl = dicTimeline["Timeline3"];
                }

                if (tempTl != null)
                {
                    for (int i = 0; i < tempTl.ListCharacterAnim.Count; i++)
                    {
                        for (int j = 0; j < tempTl.ListCharacterAnim[i].ListAnimClip.Count; j++)
                        {
                            // Clips run in start order. With A from 0 to 2 and B from 2 to 4 at
                            // time 2.0, A's exit sends an empty name before B's entry starts B in
                            // the same frame.
                            if (!tempTl.ListCharacterAnim[i].ListAnimClip[j].IsInRange(tempTl.Director.time))
                            {
                                if (tempTl.ListCharacterAnim[i].ListAnimClip[j].IsPlaying)
                                {
                                    tempTl.ListCharacterAnim[i].ListAnimClip[j].IsPlaying = false;
                                    characterList[tempTl.ListCharacterAnim[i].CharacterIndex].BeginPlayAnim(string.Empty);
                                }
                            }
                            else
                            {
                                if (!tempTl.ListCharacterAnim[i].ListAnimClip[j].IsPlaying)
                                {
                                    tempTl.ListCharacterAnim[i].ListAnimClip[j].IsPlaying = true;
                                    characterList[tempTl.ListCharacterAnim[i].CharacterIndex].BeginPlayAnim(tempTl.ListCharacterAnim[i].ListAnimClip[j].AnimName);
                                }

                                // Local clip time: a clip that starts at 3.0 with the director at
                                // 4.5 passes 1.5.
                                characterList[tempTl.ListCharacterAnim[i].CharacterIndex].UpdateAnimatorEmotion(tempTl.Director.time - tempTl.ListCharacterAnim[i].ListAnimClip[j].BeginTime);
                            }
                        }
                    }
                }
            }
        }

        private GameObject prefabSahua;
        /// <summary>
        /// Dispatches named timeline events, and names it does not know are ignored. ChangeStepOne
        /// hides all characters and billboards, and StepOneShowPlayer shows them again with
        /// ChangeBoyBoneScale applied.
        /// </summary>
        private void OnMarryEventTigger(string eventName)
        {
            if (eventName.Equals(ChangeStepOne))
            {
                for (int i = 0; i < characterList.Count; i++)
                {
                    characterList[i].gameObject.SetActive(false);
                }

                for (int i = 0; i < topUIList.Count; i++)
                {
                    topUIList[i].SetActive(false);
                }
            }
            else if (eventName.Equals(StepOneShowPlayer))
            {
                for (int i = 0; i < characterList.Count; i++)
                {
                    characterList[i].gameObject.SetActive(true);
                    characterList[i].ChangeBoyBoneScale();
                }

                for (int i = 0; i < topUIList.Count; i++)
                {
                    topUIList[i].SetActive(true);
                }
            }
            else if (eventName.Equals(ChangeStepOnePos))
            {
                // Clears Timeline1's "player" bindings so that timeline no longer drives those
                // characters. Slots 4 and up are then placed on StepOnePos anchors in order, so at
                // least eight anchors are needed. Each gets a controller chosen by sex, its own
                // speed from 0.7 to 1, and an IK look at slot 1.
                int tempIndex = 0;
                foreach (var output in playableDirector1.playableAsset.outputs)
                {
                    if (output.streamName.StartsWith("player"))
                    {
                        playableDirector1.SetGenericBinding(output.sourceObject, null);
                    }
                }

                for (int i = 4; i < characterList.Count; i++)
                {
                    characterList[i].SetParent(animEvent.StepOnePos[tempIndex++]);
                    characterList[i].animator.runtimeAnimatorController = characterList[i].SexType == Sex_Type.Sex_Male
                        ? sahuaAnimCtrl
                        : sahuaAnimCtrlNv;
                    characterList[i].animator.SetFloat("animSpeed", UnityEngine.Random.Range(0.7f, 1f));
                    characterList[i].BeginIKLookAt(characterList[1].gameObject);
                }
            }
            else if (eventName.Equals(BeginSaHua1))
            {
                // The value passed on is the button's cooldown. Only eligible local players
                // receive it, see OpenSaHuaBtn.
                OpenSaHuaBtn(12);
            }
            else if (eventName.Equals(ChangeStepTwo))
            {
                // Every character moves under Timeline2 first. The second loop then re-parents
                // slots 4 and up onto StepTwoPos anchors, so only slots 0 to 3 stay under the
                // director.
                Transform trans = playableDirector2.transform;
                for (int i = 0; i < characterList.Count; i++)
                {
                    characterList[i].SetParent(trans);
                }

                AudioManager.FadePlayBGMAudio(MarryMusic2);

                //设置婚礼人物位置
                int tempIndex = 0;
                for (int i = 4; i < characterList.Count; i++)
                {
                    characterList[i].SetParent(animEvent.StepTwoPos[tempIndex++]);
                }

                OpenSaHuaBtn(30);
            }
            else if (eventName.Equals(SetRingActive))
            {
                // ringObj is null when no ring was found or its load has not finished.
                if (ringObj != null)
                {
                    ringObj.SetActive(true);
                }

                for (int i = 4; i < characterList.Count; i++)
                {
                    characterList[i].EndIKLookAt();
                }
            }
            else if (eventName.Equals(ShowMuShiAskXinLang))
            {
                // Passes position 0's name and sex with the flag true, plus the camera and the
                // bone anchor.
                var temp = GetPlayerDataByPosition(0);
                Common.Messenger.Messenger<string, Sex_Type, bool, Camera, Transform>.Broadcast("OnShowMushiAskDialog", temp.roleName, temp.sextype, true, weddingCamera, muShiTopTrans);
            }
            else if (eventName.Equals(OnXinLangShowYesIDo))
            {
                // isSelf is true only when the local player holds position 1. The button is
                // anchored to slot 1's head.
                var isSelf = false;
                var tempPlayerData = GetPlayerDataByPosition(1);
                if (tempPlayerData != null)
                {
                    if (tempPlayerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        isSelf = true;
                    }
                }

                Messenger<Sex_Type, bool, Camera, Transform>.Broadcast("OnShowWeddingBtnYesIDo", Sex_Type.Sex_Male, isSelf, weddingCamera, characterList[1].BipHead);
            }
            else if (eventName.Equals(ShowMuShiAskXinNiang))
            {
                // Passes position 1's name and sex with the flag false.
                var temp = GetPlayerDataByPosition(1);
                Common.Messenger.Messenger<string, Sex_Type, bool, Camera, Transform>.Broadcast("OnShowMushiAskDialog", temp.roleName, temp.sextype, false, weddingCamera, muShiTopTrans);
            }
            else if (eventName.Equals(OnXinNiangShowYesIDo))
            {
                // isSelf is true only when the local player holds position 0. The button is
                // anchored to slot 0's head.
                var isSelf = false;
                var tempPlayerData = GetPlayerDataByPosition(0);
                if (tempPlayerData != null)
                {
                    if (tempPlayerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        isSelf = true;
                    }
                }

                Messenger<Sex_Type, bool, Camera, Transform>.Broadcast("OnShowWeddingBtnYesIDo", Sex_Type.Sex_Female, isSelf, weddingCamera, characterList[0].BipHead);
            }
            else if (eventName.Equals(ShowMushiEnd))
            {
                // Resets the bone scales of slots 0 and 1 before the end dialog is shown.
                characterList[1].ResetBoneScale();
                characterList[0].ResetBoneScale();
                Common.Messenger.Messenger.Broadcast("OnShowMushiEndDialog");
            }
            else if (eventName.Equals(ChangeStepThree))
            {
                // Shows slot 0's ring, moves everyone under Timeline3 and applies
                // ChangeBoyBoneScale to slots 0 and 1 again.
                characterList[0].SetRingObjActive(true);
                Transform trans = playableDirector3.transform;
                for (int i = 0; i < characterList.Count; i++)
                {
                    characterList[i].SetParent(trans);
                }

                characterList[1].ChangeBoyBoneScale();
                characterList[0].ChangeBoyBoneScale();
            }
            else if (eventName.Equals(ChangeXinlangScale))
            {
                characterList[1].ResetBoneScale();
                characterList[0].ResetBoneScale();

                // Hides every billboard at once. The root stays hidden until Destroy removes it.
                weddingTopUIRoot.SetActive(false);
            }
            else if (eventName.Equals(PhotoGraph))
            {
                Common.Messenger.Messenger<Camera>.Broadcast("OnShowWeddingPhotoGraph", weddingCamera);
            }
            else if (eventName.Equals(MarryFinish))
            {
                Common.Messenger.Messenger.Broadcast("OnWeddingEnd");
            }
        }

        /// <summary>
        /// Only a local player at position 4 or higher gets the button. A player at position 3 gets
        /// nothing.
        /// </summary>
        private void OpenSaHuaBtn(int cdTime)
        {
            var tempPlayerData = GetPlayerDataByRoleID(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            if (tempPlayerData != null)
            {
                if (tempPlayerData.rolePos > 3)
                {
                    Messenger<int>.Broadcast("OnShowWeddingBtnSaHua", cdTime);
                }
            }
        }

        List<GameObject> effectSahuaList = new List<GameObject>();
        /// <summary>
        /// Triggers the "sahua" animator trigger on that slot. It reuses an inactive object from
        /// effectSahuaList if one exists, otherwise instantiates prefabSahua. The effect is then
        /// attached to the character at its origin.
        /// </summary>
        void PlayEffectSahua(int pos)
        {
            if (pos < characterList.Count)
            {
                characterList[pos].animator.SetTrigger("sahua");
                GameObject tempObj = null;
                for (int i = 0; i < effectSahuaList.Count; i++)
                {
                    if (!effectSahuaList[i].activeSelf)
                    {
                        tempObj = effectSahuaList[i];
                        break;
                    }
                }

                if (tempObj == null)
                {
                    tempObj = UnityEngine.Object.Instantiate(prefabSahua);
                }

                tempObj.transform.parent = characterList[pos].transform;
                tempObj.transform.localPosition = Vector3.zero;
                tempObj.transform.localRotation = Quaternion.identity;
                tempObj.transform.localScale = Vector3.one;
                tempObj.SetActive(true);
            }
        }

        /// <summary>
        /// Ignored when the local player is not in the room or holds position 0 or 1.
        /// </summary>
        void OnPlaySelfSaHua()
        {
            var tempPlayerData = GetPlayerDataByRoleID(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            if (tempPlayerData != null)
            {
                if (tempPlayerData.rolePos > 1)
                {
                    PlayEffectSahua(tempPlayerData.rolePos);
                }
            }
        }

        /// <summary>
        /// Stops all UI coroutines and hands control back to the marry room with the
        /// "HunLi_Waiting" stage name.
        /// </summary>
        private void EndWedding()
        {
            Modules.UI.UICoroutine.uiCoroutine.StopAllCoroutines();
            AppInterface.WeddingSiteModule.EndWeddingSite();
            Room.RoomParam tempParam = new Room.RoomParam();
            tempParam.m_StageName = "HunLi_Waiting";
            AppInterface.RoomModule.EnterRoom(Room.eRoomModel.MarryRoom, tempParam);
        }

        /// <summary>
        /// Animators in the scene are disabled before the scene is unloaded asynchronously. After
        /// the unload, one more frame passes before the package assets and unused resources are
        /// released.
        /// </summary>
        IEnumerator UnloadSceneAssets()
        {
            UIMessageMgr.ShowLoadingWnd(0);

            Scene tempScene = SceneManager.GetSceneByName(SceneAssetHelp.MarrySceneName);
            var objects = tempScene.GetRootGameObjects();
            foreach (var obj in objects)
            {
                foreach (var anim in obj.GetComponentsInChildren<Animator>())
                {
                    anim.enabled = false;
                }
            }

            var asyncOpt = SceneManager.UnloadSceneAsync(SceneAssetHelp.MarrySceneName);
            while (asyncOpt == null || !asyncOpt.isDone)
            {
                yield return null;
            }

            yield return null;

            YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.RawFileRead);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Reverses Load and LoadScene: listeners off, the DanceRoot camera back on, audio
        /// disposed, characters destroyed, then the ring and billboard UI removed.
        /// </summary>
        public void Destroy()
        {
            RemoveMessage();

            GameObject.Find("DanceRoot/Main Camera").GetComponent<Camera>().enabled = true;
            AudioManager.Dispose();
            for (int i = 0; i < characterList.Count; i++)
            {
                characterList[i].Destroy();
            }

            characterList.Clear();

            UnityEngine.Object.Destroy(ringObj);
            // ringAsset stays null when no ring was found or ring loading never started.
            ringAsset?.Destroy();
            ringAsset = null;

            UnityEngine.Object.Destroy(weddingTopUIRoot);
            topUIList.Clear();

            // The scene unload is hosted on Mono, since this class is not a MonoBehaviour and
            // cannot run coroutines itself.
            Mono.StartCoroutine(UnloadSceneAssets());
             AppInterface.BGMModule.GetBGM().SetDataState(true);
        }
    }     

}
