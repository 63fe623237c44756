/*
 * Stages a party or birthday rite cutscene on top of a room, from character setup through scene
 * loading, timeline playback and teardown. BeginRite hides the room UI and music, builds one
 * WeddingCharacter per slot (real players first, then config NPCs) and starts the Load coroutine,
 * which waits in turn for the party music, every character model, the birthday ride when needed,
 * and the party scene. Load then wires the scene's timelines, camera and animation-event object to
 * those characters. Playback starts only when the "FinishLoading" message arrives. Update must be
 * called each frame to drive character animation from whichever secondary timeline is playing.
 * Destroy reverses everything and unloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using static Common.AppInterface;
using Common.Messenger;
using static GameDefine;
using Modules.UI;
using NewPlayer;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using JallaRa.Network.Utility;
using UYooAsset;
using WeddingSite;
using static WeddingSite.WeddingSiteControl;
using YooAsset;

namespace Room
{
    public class PartyRiteCtrl
    {
        private GameObject partyStage;
        private CreateRoomType roomType;
        /// <summary>
        /// Replaced by BeginRite; InitCharacter reads it by index, so list order decides which
        /// characters are real players and which are NPCs.
        /// </summary>
        private List<RoomPlayerData> playerDataList = new List<RoomPlayerData>();

        private GameObject objRoot;
        private Camera partyCamera;
        private List<WeddingCharacter> characterList = new List<WeddingCharacter>();
        /// <summary>
        /// Keyed by tag name; the keys must match timeline output stream names and root track names
        /// for bindings and clip tracking to find a character.
        /// </summary>
        private Dictionary<string, WeddingCharacter> dicCharacter = new Dictionary<string, WeddingCharacter>();

        /// <summary>
        /// Set for the party owner (mainPlayer1) and the other main participant (mainPlayer2) when
        /// they appear in playerDataList; otherwise they stay null.
        /// </summary>
        private WeddingCharacter mainPlayer1;
        private WeddingCharacter mainPlayer2;
        private PlayableDirector mainPD;
        private static string PartyMusicName = "party";

        /// <summary>
        /// Holds every scene-root child whose name starts with "TimeLine", the main one included,
        /// keyed by GameObject name.
        /// </summary>
        private Dictionary<string, PlayableDirector> dicPlayable =
            new Dictionary<string, UnityEngine.Playables.PlayableDirector>();

        /// <summary>
        /// Secondary timelines only, in scene child order; CheckPlayableDirector follows the first
        /// of them found playing.
        /// </summary>
        private List<PlayableDirector> listPlayable = new List<PlayableDirector>();

        /// <summary>
        /// Keyed by the director's GameObject name, which is also the key used in dicPlayable and
        /// listPlayable lookups.
        /// </summary>
        private Dictionary<string, WeddingSiteTimeline> dicTimeline =
            new Dictionary<string, WeddingSiteTimeline>();

        /// <summary>
        /// Indices 0-1 are the birthday host by sex, 2-3 the wedding left and right leads, 4-7
        /// sex-specific variants of the leads resolved in SetCharacterRefresh, and 8-19 give twelve
        /// slots handed out in order to everyone else.
        /// </summary>
        private static string[] PlayerTagName = new string[]
        {
            "1_g", "1_b", "2_left", "2_right", "2_left_g", "2_left_b", "2_right_g", "2_right_b", "play1", "play2",
            "play3", "play4", "play5", "play6", "play7", "play8", "play9", "play10", "play11", "play12"
        };

        /// <summary>
        /// Chosen by room type in Load; its Animator stays disabled until OnHideLoading so no
        /// events fire before playback starts.
        /// </summary>
        private MarryAnimEvent animEvent;
        private static string BeginEffect = "BeginEffect";
        private static string EndEffect = "EndEffect";
        private static string EndParty = "EndParty";
        private static string HideRide = "HideRide";
        private PlayerVehicle birthdayRide;
        private GameObject beginEffObj;
        private GameObject endEffObj;
        private string mainTimelineName;
        private string partySceneName = "";
        /// <summary>
        /// Output stream name in a timeline that gets bound to the birthday ride instead of a
        /// character.
        /// </summary>
        private string rideTagName = "ride";


        private void RegisterMessage()
        {
            Messenger.AddListener("FinishLoading", OnHideLoading);
        }

        private void RemoveMessage()
        {
            Messenger.RemoveListener("FinishLoading", OnHideLoading);
        }

        /// <summary>
        /// Order matters: roomType must be read before InitCharacter, which uses it for the slot
        /// count and tag choice, and characters must exist before Load starts loading them.
        /// </summary>
        public void BeginRite(GameObject stage, List<RoomPlayerData> playerList)
        {
            partyStage = stage;
            playerDataList = playerList;

            RegisterMessage();

            BGMModule.GetBGM().SetDataState(false);
            AudioManager.Dispose();
            UIManager.GetUIWnd(UIFlag.ui_yacht_partyroom).SetActiveByRoot(false);
            roomType =  CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType;
            partySceneName = roomType == CreateRoomType.Birthday
                ? SceneAssetHelp.BirthdayPartySceneName
                : SceneAssetHelp.PartySceneName;
            InitCharacter();
            UICoroutine.uiCoroutine.StartCoroutine(Load());
        }

        /// <summary>
        /// Linear search returning the first player whose rolePos equals pos, or null when none
        /// does.
        /// </summary>
        private RoomPlayerData GetPlayerDataByPosition(int pos)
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
        /// Creates exactly initCount characters. Index i below playerDataList.Count uses that
        /// player's model and clothes; later indices become NPCs from the marry NPC config. Each
        /// character is then filed in dicCharacter under a tag chosen from PlayerTagName.
        /// </summary>
        private void InitCharacter()
        {
            uint ownerId = CSingleton<ClientParty>.Singleton.CurrentParty.m_nOwnerID;
            uint otherId = CSingleton<ClientParty>.Singleton.CurrentParty.m_nOhterID;
            List<Item_t_marry_npc> dataList = Config_t_marry_npc.Singleton.listConfig;
            List<ClientItemData> listCloth = new List<ClientItemData>();
            uint model = 0;
            uint tempID = 0;
            int npcStartIndex = 8;
            // With the owner (and, for a wedding, the other lead) among the players, 13 birthday
            // or 14 wedding slots leave exactly twelve characters for tags 8 to 19.
            int initCount = roomType == CreateRoomType.Birthday ? 13 : 14;
            for (int index = 0; index < initCount; index++)
            {
                listCloth.Clear();
                tempID = 0;
                if (index < playerDataList.Count)
                {
                    var data = playerDataList[index];
                    model = data.modelIndex;
                    var listData = CSingleton<ClientClothGroups>.Singleton.AppendDefaultClothGroup(
                        data.equipIdList, (byte) model);
                    // The local player is dressed from their currently equipped clothes rather
                    // than the equip list carried in the room data.
                    if (data.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        listData = CSingleton<ClientClothGroups>.Singleton.AppendDefaultClothGroup(
                            CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedClothByID(), (byte) model);
                    }

                    for (int clothIndex = 0; clothIndex < listData.Count; clothIndex++)
                    {
                        listCloth.Add(ClientItemData.CreateItem(listData[clothIndex]));
                    }

                    tempID = data.roleId;
                }
                else
                {
                    // Wraps over config rows. With 10 rows and 5 players, the NPC slots 5 to 13
                    // use rows 5 to 9 and then 0 to 3.
                    int npcIndex = index % dataList.Count;
                    model = dataList[npcIndex].f_Model;
                    // Each '|'-separated entry is parsed as a cloth item id; uint.Parse throws on
                    // an entry that is not a plain unsigned number.
                    string[] clothArray = dataList[npcIndex].f_Fashion.Split('|');
                    for (int fashionIndex = 0; fashionIndex < clothArray.Length; fashionIndex++)
                    {
                        listCloth.Add(ClientItemData.CreateItem(uint.Parse(clothArray[fashionIndex])));
                    }
                }

                WeddingCharacter character = new WeddingCharacter(model, listCloth);
                characterList.Add(character);
                string tagName = "";
                // tempID stays 0 only for NPC slots, so any nonzero id is a real player.
                if (tempID != 0)
                {
                    if (ownerId == tempID)
                    {
                        mainPlayer1 = character;
                        if (roomType == CreateRoomType.Birthday)
                        {
                            // Birthday host goes to "1_b" when a boy and "1_g" otherwise.
                            tagName = mainPlayer1.SexType == Sex_Type.Boy ? PlayerTagName[1] : PlayerTagName[0];
                        }
                        else
                        {
                            tagName = PlayerTagName[2];
                        }
                    }
                    else if (otherId == tempID)
                    {
                        mainPlayer2 = character;
                        // The other lead gets a tag only in a wedding; in a birthday, tagName is
                        // left as set above.
                        if (roomType == CreateRoomType.WeddingDay)
                        {
                            tagName = PlayerTagName[3];
                        }
                    }
                    else
                    {
                        tagName = PlayerTagName[npcStartIndex];
                        npcStartIndex++;
                    }
                }
                else
                {
                    tagName = PlayerTagName[npcStartIndex];
                    npcStartIndex++;
                }

                // Indexer assignment overwrites, so two characters given the same tag leave only
                // the later one reachable by tag.
                dicCharacter[tagName] = character;
            }
        }

        /// <summary>
        /// Runs as a coroutine. Each asset step starts a load and then yields one frame at a time
        /// until its callback flips a flag, so a callback that never fires stalls the rite. The
        /// loading window moves through 0, 50 and 100.
        /// </summary>
        IEnumerator Load()
        {
            UIMessageMgr.ShowLoadingWnd(0);
            bool isLoadMusic = false;
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Music, PartyMusicName,
                () => { isLoadMusic = true; });
            while (!isLoadMusic)
            {
                yield return null;
            }

            int loadPlayerCount = 0;
            int needLoaPlayerCount = characterList.Count;
            for (int i = 0; i < needLoaPlayerCount; i++)
            {
                // Each character's completion callback adds one; the loop below waits until all of
                // them have reported.
                characterList[i].BeginLoad(() => { loadPlayerCount++; });
            }

            while (loadPlayerCount != needLoaPlayerCount)
            {
                yield return null;
            }

            if (roomType == CreateRoomType.Birthday)
            {
                // Needs mainPlayer1, so the owner must have been found among the players in
                // InitCharacter. The ride is picked with item id 89101 and the owner's sex.
                birthdayRide = new PlayerVehicle(89101, mainPlayer1.SexType);
                birthdayRide.BeginLoad(null);
                while (!birthdayRide.IsLoadComplete)
                {
                    yield return null;
                }

                birthdayRide.CreateModel();
                // Kept hidden until SetCharacterRefresh binds it to a "ride" output and shows it.
                birthdayRide.CostumeObj.SetActive(false);
            }

            UIMessageMgr.ShowLoadingWnd(50);
            // Turns off the room's camera so the party camera renders; Destroy turns it back on.
            GameObject.Find("DanceRoot/Main Camera").GetComponent<Camera>().enabled = false;
            bool isLoadSceneFinished = false;
            SceneAssetHelp.LoadSceneSync(partySceneName, ar => { isLoadSceneFinished = true; });
            while (!isLoadSceneFinished)
            {
                yield return null;
            }

            var sceneIns = SceneManager.GetSceneByName(partySceneName);
            var rootObjects = sceneIns.GetRootGameObjects();
            // Treats the first root object as the container whose children are the timelines,
            // camera and event objects.
            objRoot = rootObjects[0];
            // Moves the whole party scene onto the stage position.
            objRoot.transform.position = partyStage.transform.position;
            PlayableDirector pd = null;
            string subName = string.Empty;
            mainTimelineName = roomType == CreateRoomType.Birthday ? "TimeLine_Main2" : "TimeLine_Main1";
            Transform mainTransform;
            int count = objRoot.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                GameObject go = objRoot.transform.GetChild(i).gameObject;
                subName = go.name;
                // Children are wired purely by name: TimeLine*, PartyCamera, and AnimEvent1
                // (wedding) or AnimEvent2 (birthday).
                if (subName.StartsWith("TimeLine"))
                {
                    pd = go.GetComponent<PlayableDirector>();
                    // Add throws if two children share a timeline name.
                    dicPlayable.Add(subName, pd);
                    if (subName.Equals(mainTimelineName))
                    {
                        mainTransform = go.transform;
                        // Characters are parented under the main timeline object; the main
                        // director's bindings are not touched here.
                        for (int j = 0; j < characterList.Count; j++)
                        {
                            characterList[j].SetParent(mainTransform);
                        }
                    }
                    else
                    {
                        // Only secondary timelines get bindings and clip tracking, and only they
                        // are polled in CheckPlayableDirector.
                        listPlayable.Add(pd);
                        SetCharacterRefresh(go.GetComponent<PlayableDirector>());
                    }
                }
                else if (subName.Equals("PartyCamera"))
                {
                    partyCamera = go.GetComponent<Camera>();
                    beginEffObj = go.transform.Find("cameraEffect1").gameObject;
                    endEffObj = go.transform.Find("cameraEffect2").gameObject;
                    // Turning the begin effect off and then on gives it a fresh enable, so it
                    // starts over even if it began active in the scene.
                    beginEffObj.SetActive(false);
                    beginEffObj.SetActive(true);
                    endEffObj.SetActive(false);
                }
                else if (subName.Equals("AnimEvent1") && roomType == CreateRoomType.WeddingDay)
                {
                    animEvent = go.GetComponent<MarryAnimEvent>();
                    animEvent.OnEventTigger = OnPartyEventTigger;
                    animEvent.GetComponent<Animator>().enabled = false;
                }
                else if (subName.Equals("AnimEvent2") && roomType == CreateRoomType.Birthday)
                {
                    animEvent = go.GetComponent<MarryAnimEvent>();
                    animEvent.OnEventTigger = OnPartyEventTigger;
                    animEvent.GetComponent<Animator>().enabled = false;
                }
            }

            UIMessageMgr.ShowLoadingWnd(100);
            // Set last, so CheckPlayableDirector stays idle until the scan is complete.
            mainPD = dicPlayable[mainTimelineName];
        }

        /// <summary>
        /// Handler for "FinishLoading". It needs Load to have finished, because it uses animEvent
        /// and mainPD without null checks. It enables the event animator, starts the main timeline
        /// and plays the party music on the BGM channel.
        /// </summary>
        private void OnHideLoading()
        {
            animEvent.GetComponent<Animator>().enabled = true;
            mainPD.Play();
            AudioManager.PlayAudio(PartyMusicName, eAudioChannel.BGM, null);
        }

        /// <summary>
        /// Two passes over one director. The first binds each output whose stream name is a
        /// character tag, a lead sex variant or the ride. The second records start and end times of
        /// clips on root tracks named after a character, for CheckPlayableDirector to follow.
        /// </summary>
        private void SetCharacterRefresh(PlayableDirector pd)
        {
            if (pd == null)
            {
                return;
            }

            var output = pd.playableAsset.outputs.GetEnumerator();
            string outPutName = "";

            while (output.MoveNext())
            {
                outPutName = output.Current.streamName;
                if (dicCharacter.ContainsKey(outPutName))
                {
                    pd.SetGenericBinding(output.Current.sourceObject, dicCharacter[outPutName].gameObject);
                }
                else if (outPutName.Equals(PlayerTagName[4]))
                {
                    if (dicCharacter.ContainsKey(PlayerTagName[2]) &&
                        dicCharacter[PlayerTagName[2]].SexType == Sex_Type.Girl)
                    {
                        pd.SetGenericBinding(output.Current.sourceObject, dicCharacter[PlayerTagName[2]].gameObject);
                    }
                }
                else if (outPutName.Equals(PlayerTagName[5]))
                {
                    if (dicCharacter.ContainsKey(PlayerTagName[2]) &&
                        dicCharacter[PlayerTagName[2]].SexType == Sex_Type.Boy)
                    {
                        pd.SetGenericBinding(output.Current.sourceObject, dicCharacter[PlayerTagName[2]].gameObject);
                    }
                }
                else if (outPutName.Equals(PlayerTagName[6]))
                {
                    if (dicCharacter.ContainsKey(PlayerTagName[3]) &&
                        dicCharacter[PlayerTagName[3]].SexType == Sex_Type.Girl)
                    {
                        pd.SetGenericBinding(output.Current.sourceObject, dicCharacter[PlayerTagName[3]].gameObject);
                    }
                }
                else if (outPutName.Equals(PlayerTagName[7]))
                {
                    if (dicCharacter.ContainsKey(PlayerTagName[3]) &&
                        dicCharacter[PlayerTagName[3]].SexType == Sex_Type.Boy)
                    {
                        pd.SetGenericBinding(output.Current.sourceObject, dicCharacter[PlayerTagName[3]].gameObject);
                    }
                }
                else if (outPutName.Equals(rideTagName))
                {
                    // Needs birthdayRide from Load whenever a timeline has a "ride" output. The
                    // ride is moved under the scene root at zero position and unit scale. Its
                    // legacy Animation is turned off and an Animator added so the timeline's
                    // animation output can drive it.
                    birthdayRide.CostumeObj.transform.parent = objRoot.transform;
                    birthdayRide.CostumeObj.transform.localPosition = Vector3.zero;
                    birthdayRide.CostumeObj.transform.localScale = Vector3.one;
                    birthdayRide.CostumeObj.SetActive(true);
                    birthdayRide.CostumeObj.GetComponent<Animation>().enabled = false;
                    birthdayRide.CostumeObj.AddComponent<Animator>();
                    pd.SetGenericBinding(output.Current.sourceObject, birthdayRide.CostumeObj);
                }
            }

            string timeName = pd.name;
            // Reuses an existing entry when a director with the same name was already recorded.
            if (!dicTimeline.ContainsKey(timeName))
            {
                dicTimeline[timeName] = new WeddingSiteTimeline();
                dicTimeline[timeName].Name = timeName;
                dicTimeline[timeName].TlAsset = (TimelineAsset) pd.playableAsset;
                dicTimeline[timeName].Director = pd;
            }

            var timelineList = dicTimeline[timeName].TlAsset.GetRootTracks();
            foreach (var item in timelineList)
            {
                // Only tracks named exactly as a dicCharacter key are tracked; variant names such
                // as "2_left_g" are not keys, so their clips are not recorded.
                if (dicCharacter.ContainsKey(item.name))
                {
                    TimelineCharacterAnim ca = new TimelineCharacterAnim();
                    ca.name = item.name;
                    var clips = item.GetClips();
                    foreach (var subItem in clips)
                    {
                        ca.ListAnimClip.Add(new TimelineCharacterAnimClip(subItem.displayName, subItem.start,
                            subItem.end));
                    }

                    // Clips are ordered with TimelineCharAnimClipComparer before being stored.
                    ca.ListAnimClip.Sort(new TimelineCharAnimClipComparer());
                    dicTimeline[timeName].ListCharacterAnim.Add(ca);
                }
            }
        }

        /// <summary>
        /// Must be called each frame by the owner of this object; it ticks every character, then
        /// syncs animations to the active timeline.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < characterList.Count; i++)
            {
                characterList[i].Update();
            }

            CheckPlayableDirector();
        }

        /// <summary>
        /// The secondary timeline picked on the latest check; reset to null at the start of each
        /// check.
        /// </summary>
        private WeddingSiteTimeline tempTl;

        /// <summary>
        /// Works only while the main director plays. For each tracked clip of the chosen timeline,
        /// entering the clip's range starts its animation once, guarded by IsPlaying. Staying in
        /// range passes the time elapsed since the clip began, e.g. 4.5 - 3.0 = 1.5 s. Leaving the
        /// range clears the flag and plays the empty animation name.
        /// </summary>
        private void CheckPlayableDirector()
        {
            if (mainPD != null && mainPD.state == PlayState.Playing)
            {
                tempTl = null;
                for (int i = 0; i < listPlayable.Count; i++)
                {
                    if (listPlayable[i].state == PlayState.Playing)
                    {
                        // Every listPlayable entry was given a dicTimeline record in
                        // SetCharacterRefresh, so this lookup finds one.
                        tempTl = dicTimeline[listPlayable[i].name];
                        break;
                    }
                }

                if (tempTl != null)
                {
                    for (int i = 0; i < tempTl.ListCharacterAnim.Count; i++)
                    {
                        for (int j = 0; j < tempTl.ListCharacterAnim[i].ListAnimClip.Count; j++)
                        {
                            if (tempTl.ListCharacterAnim[i].ListAnimClip[j].IsInRange(tempTl.Director.time))
                            {
                                if (!tempTl.ListCharacterAnim[i].ListAnimClip[j].IsPlaying)
                                {
                                    tempTl.ListCharacterAnim[i].ListAnimClip[j].IsPlaying = true;
                                    dicCharacter[tempTl.ListCharacterAnim[i].name].BeginPlayAnim(tempTl
                                        .ListCharacterAnim[i]
                                        .ListAnimClip[j].AnimName);
                                }

                                dicCharacter[tempTl.ListCharacterAnim[i].name].UpdateAnimatorEmotion(
                                    tempTl.Director.time -
                                    tempTl.ListCharacterAnim[i].ListAnimClip[j].BeginTime);
                            }
                            else
                            {
                                if (tempTl.ListCharacterAnim[i].ListAnimClip[j].IsPlaying)
                                {
                                    tempTl.ListCharacterAnim[i].ListAnimClip[j].IsPlaying = false;
                                    dicCharacter[tempTl.ListCharacterAnim[i].name].BeginPlayAnim("");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called by the scene's MarryAnimEvent with an event name; names other than the four
        /// constants are ignored.
        /// </summary>
        private void OnPartyEventTigger(string eventName)
        {
            if (eventName.Equals(BeginEffect))
            {
                beginEffObj.SetActive(true);
            }
            else if (eventName.Equals(EndEffect))
            {
                endEffObj.SetActive(true);
            }
            else if (eventName.Equals(EndParty))
            {
                // Tells listeners the rite has ended; this class does no teardown itself here.
                Messenger.Broadcast("str_OnPartyRiteOver");
            }
            else if (eventName.Equals(HideRide))
            {
                // birthdayRide is created only for birthday rooms, hence the null check.
                if (birthdayRide != null)
                {
                    birthdayRide.CostumeObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Disables every Animator in the party scene, then starts the scene unload and yields
        /// until it reports done. After one more frame it releases all YooAsset assets and unused
        /// resources. Finally the party owner alone sends a game-start message with zero arguments.
        /// </summary>
        IEnumerator UnloadSceneAssets()
        {
            UIMessageMgr.ShowLoadingWnd(0);
            Scene destroyScene = SceneManager.GetSceneByName(partySceneName);
            GameObject[] objSceneList = destroyScene.GetRootGameObjects();
            foreach (var item in objSceneList)
            {
                Animator[] animList = item.GetComponentsInChildren<Animator>();
                foreach (var animator in animList)
                {
                    animator.enabled = false;
                }
            }

            var sm = SceneManager.UnloadSceneAsync(partySceneName);
            // Keeps waiting while the unload operation is null or unfinished.
            while (sm == null || !sm.isDone)
            {
                yield return null;
            }

            // One extra frame passes after the unload completes before assets are released.
            yield return null;
            YooAssetLoadAot.Single.UnloadAllAssets();
            Resources.UnloadUnusedAssets();
            UIMessageMgr.ShowLoadingWnd(100);
            if (CSingleton<ClientParty>.Singleton.CurrentParty.m_nOwnerID ==
                CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                CSingleton<ClientParty>.Singleton.SendMsgPartyGameStart(0, 0);
            }
        }

        /// <summary>
        /// Undoes BeginRite and Load. The listener is removed first so a late "FinishLoading"
        /// cannot start playback. Then the room camera and audio are reset, the ride and all
        /// characters destroyed, scene unloading started, and BGM and the room window restored.
        /// </summary>
        public void Destroy()
        {
            RemoveMessage();
            GameObject.Find("DanceRoot/Main Camera").GetComponent<Camera>().enabled = true;

            AudioManager.Dispose();
            if (birthdayRide != null)
            {
                birthdayRide.Destroy();
            }

            for (int i = 0; i < characterList.Count; i++)
            {
                characterList[i].Destroy();
            }

            characterList.Clear();
            // Unloading runs on Mono rather than the UI coroutine runner that ran Load, and
            // continues after Destroy returns.
            Mono.StartCoroutine(UnloadSceneAssets());
            BGMModule.GetBGM().SetDataState(true);
            UIManager.GetUIWnd(UIFlag.ui_yacht_partyroom).SetActiveByRoot(true);
        }
    }
}
