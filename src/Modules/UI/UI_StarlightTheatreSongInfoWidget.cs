/*
 * Shows one theatre song's pass score, S-rank score, best score and rewards, lets the player fill
 * up to three assist slots with friends or family members, and then starts the dance. ShowWidget
 * has two paths. For a guide song (music index 0) it sends the start request at once and never
 * shows the panel. Otherwise it fetches the roles that have already assisted and calls Reset to
 * fill the labels. m_selectedPlayerIds is the shared state: the request buttons, the one-key
 * request, the bonus label and the start flow all read or write its three slots. Starting runs
 * GetOtherPlayers, which fetches each selected player's profile one at a time, then sends the
 * start request, and on success calls EnterDanceRoom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common;
using Common.Messenger;
using Dance;
using Dance.MusicTool;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Object = UnityEngine.Object;

namespace Modules.UI
{
    public class UI_StarlightTheatreSongInfoWidget : UI_BaseWidget
    {
        /// <summary>
        /// Data passed into ShowWidget. Config supplies the album, music index, mode, star level
        /// and the two reward strings. Data may be null, and the code then treats the song as
        /// having no best score. MusicData is passed to the score-threshold calculation and the
        /// song widget.
        /// </summary>
        public class Content
        {
            public Item_t_perform_music Config;
            public PerformMusicInfo Data;
            public MusicData MusicData;
        }

        /// <summary>
        /// In the shown code only Friend is referenced, and ResetAssistInfo uses it for every
        /// filled slot.
        /// </summary>
        public enum AssistType
        {
            RecentlyDancer = 0, // 最近一起跳过
            Friend = 1, // 好友
            Family = 2, // 家族成员
        }

        /// <summary>
        /// Invoked by Close once the hide animation has finished.
        /// </summary>
        public Action OnHide;

        [SerializeField] private GameObject m_buttonClose;
        [SerializeField] private GameObject m_buttonStartDance;
        [SerializeField] private GameObject m_buttonOneKeyReq;

        [SerializeField] private UI_StarlightTheatreSongWidget m_songWidget; // 舞曲挂件
        [SerializeField] private UILabel m_labelConditionC; // UI_通关分数
        [SerializeField] private UILabel m_labelConditionS; // UI_S评价分数
        [SerializeField] private UILabel m_labelFriendHelp; // UI_助战增益
        [SerializeField] private UILabel m_labelHighestScore; // UI_历史最高分
        [SerializeField] private UIGrid m_grid; // 奖励

        [SerializeField] private BackAndForthWindow m_anim;

        /// <summary>
        /// Button i is paired with slot i of m_selectedPlayerIds; ClearAssistInfo tells each button
        /// its index through Initialize(i).
        /// </summary>
        [SerializeField] private UI_StarlightTheatreReqButton[] m_reqButtons; // UI_找好友按钮

        [SerializeField] private UILabel m_labelRewardTitle; // UI_奖励

        /// <summary>
        /// Pool of reward icons kept across UpdateRewards calls. Entries are reused by position,
        /// and any beyond the current reward count are deactivated rather than destroyed.
        /// </summary>
        private readonly List<GameObject> m_rewards = new List<GameObject>(); // 奖励

        private UIPanel m_windowPanel;
        private Content m_content;

        /// <summary>
        /// One slot per assist button; null marks an empty slot. Only non-null slots are fetched,
        /// sent to the server and counted toward the bonus.
        /// </summary>
        private uint?[] m_selectedPlayerIds = new uint?[3];
        /// <summary>
        /// Filled by OnGetPlayerInfoRes in fetch order and cleared at the start of each
        /// GetOtherPlayers run.
        /// </summary>
        private readonly List<RoomPlayerData> m_selectedPlayers = new List<RoomPlayerData>();
        /// <summary>
        /// Scenes whose f_SceneType is 2; GetRandomScene draws from this list for non-guide songs.
        /// </summary>
        private List<Item_t_scene> m_danceScenes;
        /// <summary>
        /// Role IDs returned by the GetAssisted request in ShowWidget; GetCanAssistFriends leaves
        /// these roles out of every candidate list.
        /// </summary>
        private uint[] m_assistedRoles;

        /// <summary>
        /// The close button is not wired here; ShowWidget wires it on the non-guide path.
        /// </summary>
        void Start()
        {
            UIEventListener.Get(m_buttonStartDance).onClick = OnClickStartDance;
            UIEventListener.Get(m_buttonOneKeyReq).onClick = OnClickOneKeyReq;

            m_danceScenes = new List<Item_t_scene>();
            foreach (var item in Config_t_scene.Singleton.configDic)
            {
                if (item.Value.f_SceneType == 2)
                {
                    m_danceScenes.Add(item.Value);
                }
            }
        }

        void OnClickClose(GameObject go)
        {
            CloseDelay();
        }

        void OnClickStartDance(GameObject go)
        {
            UICoroutine.uiCoroutine.StartCoroutine(PrepareDataAndDance());
        }

        /// <summary>
        /// GetOtherPlayers is stepped by hand with MoveNext, yielding one frame per step, so every
        /// selected profile is in m_selectedPlayers before the start request is sent. The server
        /// reply decides the outcome: code 0 enters the room, and any other code shows a localized
        /// message keyed by that code. The wait indicator is hidden in both cases.
        /// </summary>
        IEnumerator PrepareDataAndDance()
        {
            var etor = GetOtherPlayers();
            while (etor.MoveNext())
                yield return null;

            // Each selected role ID maps to 1. Because they are dictionary keys, the same role in
            // two slots is sent once.
            Dictionary<uint, byte> dicPlayer = new Dictionary<uint, byte>();
            for (uint index = 0; index < m_selectedPlayerIds.Length; ++index)
            {
                if (!m_selectedPlayerIds[index].HasValue)
                {
                    continue;
                }
                var roleId = m_selectedPlayerIds[index].Value;
                dicPlayer[roleId] = 1;
            }
            UIMessageMgr.ShowMsgWait(true);
            // The album ID is narrowed to short and the music index to byte to match the message
            // signature.
            AppInterface.ClientHandle.SendMsg_Perform_StartMusic((short)m_content.Config.f_AlbumID, (byte)m_content.Config.f_MusicIndex, dicPlayer, r =>
            {
                if (r.m_nMsgCode == 0)
                {
                    EnterDanceRoom();
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(r.m_nMsgCode.ToString()));
                }
                UIMessageMgr.ShowMsgWait(false);
            });
        }

        // 进入游戏
        private void EnterDanceRoom()
        {
            // Leaves the current room before the dance starts.
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.QuitRoom();

            eDanceGameMode mode = GetDanceMode();
            Item_t_scene scene = GetRandomScene();

            DanceParameter parameter = new DanceParameter();
            parameter.MusicID = m_content.Config.f_MusicID;
            parameter.StageName = scene.f_Resources;
            parameter.CameraEffects = scene.f_CameraEffects;
            parameter.difficulty = m_content.Config.f_MusicStar;
            parameter.gameType = eDanceGameType.Common;
            // Hands the whole song Content to the dance module alongside the standard parameters.
            parameter.ExtraData = m_content;

            // Cleared first so the local player is always entry 0, followed by the assist players
            // in the order they were fetched.
            parameter.DancePlayerDataList.Clear();
            parameter.DancePlayerDataList.Add(CSingleton<ClientRoom>.Singleton.GetSelfRoomData());
            for (int i = 0; i < m_selectedPlayers.Count; ++i)
            {
                parameter.DancePlayerDataList.Add(m_selectedPlayers[i]);
            }
            AppInterface.DanceModule.StartDance(mode, parameter);
            AudioManager.Stop(eAudioChannel.BGM);
        }

        /// <summary>
        /// Incremented by OnGetPlayerInfoRes; GetOtherPlayers waits until it reaches the number of
        /// requests sent so far.
        /// </summary>
        private int loadedCount;
        /// <summary>
        /// Sends at most one profile request at a time, because the listener and tempRolePos are
        /// single shared fields. step counts only the requests actually sent, so rolePos is a fetch
        /// position, not the slot index. For example, with slots [A, null, C], A is sent with step
        /// 1. Slot 1 is skipped and its wait passes at once, and C is sent with step 2, so C gets
        /// rolePos 2.
        /// </summary>
        IEnumerator GetOtherPlayers()
        {
            loadedCount = 0;
            int step = 0;
            m_selectedPlayers.Clear();
            UIMessageMgr.ShowMsgWait(true);
            if (m_selectedPlayerIds[0].HasValue)
            {
                GetAssistPlayerInfoAsync(m_selectedPlayerIds[0].Value, ++step);
            }
            while (loadedCount < step)
            {
                yield return null;
            }
            if (m_selectedPlayerIds[1].HasValue)
            {
                GetAssistPlayerInfoAsync(m_selectedPlayerIds[1].Value, ++step);
            }
            while (loadedCount < step)
            {
                yield return null;
            }
            if (m_selectedPlayerIds[2].HasValue)
            {
                GetAssistPlayerInfoAsync(m_selectedPlayerIds[2].Value, ++step);
            }
            while (loadedCount < step)
            {
                yield return null;
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Position of the one pending request, stored here so the response handler can read it.
        /// This works because GetOtherPlayers never has two requests outstanding.
        /// </summary>
        private int tempRolePos;
        void GetAssistPlayerInfoAsync(uint roleId, int rolePos)
        {
            tempRolePos = rolePos;
            // Subscribed once per request; OnGetPlayerInfoRes removes it when the reply arrives.
            Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
            CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(roleId);
        }

        /// <summary>
        /// Removes its own listener first, so each request is handled by exactly one call. It then
        /// counts the reply as loaded. Equipment item IDs are de-duplicated in first-seen order, so
        /// 5, 7, 5 becomes [5, 7]. The player is added as a non-host dancer at the pending
        /// position.
        /// </summary>
        void OnGetPlayerInfoRes(OtherPlayerInfo info)
        {
            Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
            loadedCount++;
            var uniqueList = new List<uint>();
            for (int i = 0; i < info.Equip.Count; i++)
            {
                var equip = info.Equip[i];
                if (uniqueList.All(id => id != equip.ItemID))
                {
                    uniqueList.Add(equip.ItemID);
                }
            }
            var player = new RoomPlayerData
            {
                isHost = false,
                roleId = info.RoleID,
                roleName = info.Name,
                roleLevel = info.Level,
                modelIndex = (byte)info.ModelID,
                sextype = info.RoleSex,
                roleRoomType = RoleRoomType.Dancer,
                rolePos = tempRolePos,
                equipIdList = uniqueList
            };
            m_selectedPlayers.Add(player);
        }

        // 舞曲模式
        private eDanceGameMode GetDanceMode()
        {
            // f_MusicMode values 1–4 map to the four theatre modes. When the music index is 0, the
            // matching guide mode is also set on ClientRoom along with IsNewGuid. Any other value
            // falls back to Bubble, or BubbleGuide as the return value when the index is 0, and
            // logs an error. That fallback does not set the ClientRoom guide flags.
            eDanceGameMode mode;
            var index = m_content.Config.f_MusicIndex;
            switch (m_content.Config.f_MusicMode)
            {
                case 1:
                    mode = eDanceGameMode.StarlightTheatreBubble;
                    if (index == 0)
                    {
                        CSingleton<ClientRoom>.Singleton.IsNewGuid = true;
                        CSingleton<ClientRoom>.Singleton.DanceGuideMode_New = eDanceGameMode.BubbleGuide;
                    }
                    break;
                case 2:
                    mode = eDanceGameMode.StarlightTheatreAudition;
                    if (index == 0)
                    {
                        CSingleton<ClientRoom>.Singleton.IsNewGuid = true;
                        CSingleton<ClientRoom>.Singleton.DanceGuideMode_New = eDanceGameMode.AuditionGuide;
                    }
                    break;
                case 3:
                    mode = eDanceGameMode.StarlightTheatreDynamic;
                    if (index == 0)
                    {
                        CSingleton<ClientRoom>.Singleton.IsNewGuid = true;
                        CSingleton<ClientRoom>.Singleton.DanceGuideMode_New = eDanceGameMode.DynamicGuide;
                    }
                    break;
                case 4:
                    mode = eDanceGameMode.StarlightTheatreTrack;
                    if (index == 0)
                    {
                        CSingleton<ClientRoom>.Singleton.IsNewGuid = true;
                        CSingleton<ClientRoom>.Singleton.DanceGuideMode_New = eDanceGameMode.TrackGuide;
                    }
                    break;
                default:
                    mode = eDanceGameMode.StarlightTheatreBubble;
                    if (index == 0)
                    {
                        mode = eDanceGameMode.BubbleGuide;
                    }
                    Debug.LogError("Unknown music mode: " + m_content.Config.f_MusicMode);
                    break;
            }
            return mode;
        }

        // 获取随机场景
        private Item_t_scene GetRandomScene()
        {
            // Guide songs always use the configured guide scene. Other songs need m_danceScenes to
            // be non-empty, since Random.Range with int bounds excludes the upper bound and
            // returns 0..Count-1.
            if (m_content.Config.f_MusicIndex == 0)
            {
                uint sceneId = Config_t_game_config.Singleton.DanceGuide_SceneID;
                return Config_t_scene.Singleton.GetConfig(sceneId);
            }

            int r = UnityEngine.Random.Range(0, m_danceScenes.Count);
            return m_danceScenes[r];
        }

        /// <summary>
        /// Passes false, so friends already in a slot remain candidates and the slots are refilled
        /// from the top of the list. With two candidates and three buttons, slots 0 and 1 get the
        /// first two, and slot 2 is cleared and set to null.
        /// </summary>
        private void OnClickOneKeyReq(GameObject go)
        {
            var friends = GetCanAssistFriends(false);
            if (friends.Count < 1)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("无助战玩家，请添加更多的好友。"));
                return;
            }

            for (int i = 0; i < m_reqButtons.Length; ++i)
            {
                var button = m_reqButtons[i];
                if (i < friends.Count)
                {
                    var f = friends[i];
                    button.Reset(f.RoleID, f.Sex, f.frameID);
                    m_selectedPlayerIds[i] = f.RoleID;
                }
                else
                {
                    button.Clear();
                    m_selectedPlayerIds[i] = null;
                }
            }
            ResetAssistInfo();
        }

        /// <summary>
        /// For a guide song it sends the start request with an empty player dictionary and returns
        /// early. In that case Show is never set and the close button is never wired. For other
        /// songs Show is set right away, and Reset runs only when the GetAssisted reply arrives.
        /// </summary>
        public void ShowWidget(Content content, UIPanel panel)
        {
            m_content = content;
            m_windowPanel = panel;
            if (content.Config.f_MusicIndex == 0) // 新手引导
            {
                UIMessageMgr.ShowMsgWait(true);
                // Builds the same type-2 scene list as Start on the guide path.
                m_danceScenes = new List<Item_t_scene>();
                foreach (var item in Config_t_scene.Singleton.configDic)
                {
                    if (item.Value.f_SceneType == 2)
                    {
                        m_danceScenes.Add(item.Value);
                    }
                }
                AppInterface.ClientHandle.SendMsg_Perform_StartMusic((short)m_content.Config.f_AlbumID, (byte)m_content.Config.f_MusicIndex, new Dictionary<uint, byte>(), r =>
                {
                    if (r.m_nMsgCode == 0)
                    {
                        EnterDanceRoom();
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(r.m_nMsgCode.ToString()));
                    }
                    UIMessageMgr.ShowMsgWait(false);
                });
                return;
            }
            else
            {
                // Empties all slots before the reply, so the bonus label computed in Reset starts
                // from zero selections.
                ClearAssistInfo();
                UIMessageMgr.ShowMsgWait(true);
                AppInterface.ClientHandle.SendMsg_Perform_GetAssisted(r =>
                {
                    this.m_assistedRoles = r.m_setRoleID;
                    Reset(this.m_content.MusicData);
                    UIMessageMgr.ShowMsgWait(false);
                });
            }
            Show = true;
            UIEventListener.Get(m_buttonClose).onClick = OnClickClose;
        }

        /// <summary>
        /// Resets every button to its index and clears its display, then nulls every selection
        /// slot.
        /// </summary>
        private void ClearAssistInfo()
        {
            for (int i = 0; i < m_reqButtons.Length; ++i)
            {
                var button = m_reqButtons[i];
                button.Initialize(i);
                button.Clear();
            }
            for (int i = 0; i < m_selectedPlayerIds.Length; ++i)
            {
                m_selectedPlayerIds[i] = null;
            }
        }

        /// <summary>
        /// Starts the hide animation and registers Close as its completion callback, so Show is
        /// cleared and OnHide fires only after the animation.
        /// </summary>
        private void CloseDelay()
        {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }

        /// <summary>
        /// Clicking the embedded song widget closes this panel the same way as the close button.
        /// </summary>
        void OnClickSongWidget(Item_t_perform_music config, PerformMusicInfo data, bool unlocked, MusicData musicData)
        {
            CloseDelay();
        }

        void Close()
        {
            Show = false;
            OnHide();
        }

        /// <summary>
        /// Plays the show animation, rebinds the song widget, and computes the C and S thresholds
        /// from the config and music data. The best score shows the localized "none" text when Data
        /// is null. The C threshold also decides which reward set ResetAsync shows.
        /// </summary>
        void Reset(MusicData musicData)
        {
            m_anim.Show();
            m_songWidget.Reset(m_content.Config, m_windowPanel, null, null, m_content.Config.f_MusicIndex, m_content.Data, true, musicData);
            m_songWidget.OnClickEvent = OnClickSongWidget;

            var scoreS = StarlightTheatreDance.GetLevelScore(ClientData.eSettlementLevel.S, this.m_content.Config, musicData);
            var scoreC = StarlightTheatreDance.GetLevelScore(ClientData.eSettlementLevel.C, this.m_content.Config, musicData);

            m_labelConditionC.text = string.Format(Localization.Get("通关分数：{0}"), scoreC);
            m_labelConditionS.text = string.Format(Localization.Get("S评价分数：{0}"), scoreS);
            m_labelHighestScore.text = string.Format(Localization.Get("历史最高分：{0}"),
                m_content.Data != null ? m_content.Data.m_nMaxScore.ToString() : Localization.Get("暂无"));
            
            ResetAsync(scoreC);
            ResetAssistInfo();
        }
        
        /// <summary>
        /// Each filled slot adds the Friend entry's f_ScoreAddition divided by 10000. For example,
        /// 500 with two filled slots gives 0.05 + 0.05 = 0.1, which "p0" formats as a whole
        /// percentage, 10%. A total of zero shows the "none" text instead.
        /// </summary>
        private void ResetAssistInfo()
        {
            var ad = 0f;
            string efficacyStr;
            for (int i = 0; i < m_selectedPlayerIds.Length; ++i)
            {
                if (m_selectedPlayerIds[i].HasValue)
                {
                    ad += Config_t_perform_assist.Singleton.GetByRoleType((int)AssistType.Friend).f_ScoreAddition / 10000f;
                }
            }
            efficacyStr = ad > 0 ? string.Format(Localization.Get("分数+{0}"), ad.ToString("p0")) : Localization.Get("暂无");
            m_labelFriendHelp.text = string.Format(Localization.Get("助战增益：{0}"), efficacyStr);
        }

        /// <summary>
        /// Candidates exclude both roles that have already assisted and roles already in a slot.
        /// The chosen friend comes back through OnSelectFriend with the same button index.
        /// </summary>
        public void ClickReqButton(int index)
        {
            var friends = GetCanAssistFriends(true);
            if (friends.Count < 1)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("无助战玩家，请添加更多的好友。"));
                return;
            }

            var data = new UI_StarlightTheatreRequestFriendWnd.Content
            {
                Index = index,
                Friends = friends,
                OnSelected = OnSelectFriend
            };
            UIManager.ShowUISync(UIFlag.ui_starlight_theatre, UIFlag.ui_starlight_theatre_request_friend, UIFlag.ui_starlight_theatre_song, true, data);
        }

        /// <summary>
        /// When the player has a family, every member other than the player who is not already a
        /// friend is added to the list returned by ListFriend. Family members can therefore be
        /// offered as assistants. Roles in m_assistedRoles are always excluded, and slot occupants
        /// are excluded only when removeSelected is true. The result keeps the order of the friend
        /// list.
        /// </summary>
        List<FriendInfo> GetCanAssistFriends(bool removeSelected)
        {
            List<FriendInfo> friends = new List<FriendInfo>();
            var allFriends = CSingleton<ClientFriend>.Singleton.ListFriend;

            if (CSingleton<ClientMaster>.Singleton.HasMaster)
            {
                foreach (var item in CSingleton<ClientMaster>.Singleton.MasterInfo.m_mapPlayer)
                {
                    if (item.Key == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        continue;
                    }
                    var tempFriendInfo = allFriends.Find(s => s.RoleID == item.Key);
                    if (tempFriendInfo == null)
                    {
                        var t = new FriendInfo(item.Value.m_nBase.basePlayer);
                        allFriends.Add(t);
                    }
                }
            }

            foreach (var friend in allFriends)
            {
                bool hasAssisted = false;
                for (int index = 0; index < m_assistedRoles.Length; ++index)
                {
                    if (m_assistedRoles[index] == friend.RoleID)
                    {
                        hasAssisted = true;
                        break;
                    }
                }

                if (removeSelected)
                {
                    bool selectedFriend = false;
                    for (int i = 0; i < m_selectedPlayerIds.Length; ++i)
                    {
                        if (m_selectedPlayerIds[i].HasValue && m_selectedPlayerIds[i].Value == friend.RoleID)
                        {
                            selectedFriend = true;
                            break;
                        }
                    }
                    if (!selectedFriend && !hasAssisted)
                    {
                        friends.Add(friend);
                    }
                }
                else if (!hasAssisted)
                {
                    friends.Add(friend);
                }
            }
            return friends;
        }
        
        /// <summary>
        /// Overwrites whatever was in slot index, then refreshes the bonus label.
        /// </summary>
        private void OnSelectFriend(uint roleId, Sex_Type sex, int index, uint frameID)
        {
            m_reqButtons[index].Reset(roleId, sex, frameID);
            m_selectedPlayerIds[index] = roleId;
            ResetAssistInfo();
        }
        
        /// <summary>
        /// The song counts as passed only when Data exists and its best score is at least the C
        /// threshold. With a threshold of 80000 and a best score of 85000, it shows f_Award under
        /// the clear-reward title; with no Data, it shows f_FirstAward under the first-clear title.
        /// </summary>
        void ResetAsync(int scoreOfC)
        {
            UIMessageMgr.ShowMsgWait(true);
            var passed = m_content.Data != null && (m_content.Data.m_nMaxScore >= scoreOfC);
            m_labelRewardTitle.text = passed ? Localization.Get("通关奖励") : Localization.Get("首通奖励");
            var rewards = GameHelper.ParseRewards(passed ? m_content.Config.f_Award : m_content.Config.f_FirstAward);

            var itemDatas = new ClientItemData[rewards.Count];
            for (int i = 0; i < rewards.Count; ++i)
            {
                var itemID = rewards[i].ItemID;
                var itemNum = (uint)rewards[i].ItemCount;

                var dd = ClientItemData.CreateItem(itemID, itemNum);

                itemDatas[i] = dd;
            }

            UpdateRewards(itemDatas);
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// An empty or null reward array returns early and leaves the previous icons as they were.
        /// </summary>
        void UpdateRewards(ClientItemData[] rewards)
        {
            if (rewards == null || rewards.Length < 1)
            {
                return;
            }

            for (int i = 0; i < rewards.Length; ++i)
            {
                var data = rewards[i];
                // Reuses the pooled icon at this position when one exists, and otherwise creates a
                // new child of the grid and pools it.
                var go = i < m_rewards.Count ? m_rewards[i] : null;
                if (go == null)
                {
                    go = NGUITools.AddChild(m_grid.gameObject, GoodsItemCtrl.prefab);
                    m_rewards.Add(go);
                }

                var ctrl = go.GetComponent<GoodsItemCtrl>();
                ctrl.Show(data);
                ctrl.SetScale(GoodsItemCtrl.minScale);
            }
            // Hides pooled icons beyond the current count. For example, 5 pooled icons with 3
            // rewards hides indexes 3 and 4.
            for (int i = rewards.Length; i < m_rewards.Count; ++i)
            {
                m_rewards[i].SetActive(false);
            }
            // Re-lays out the grid after icons were added, refreshed or hidden.
            m_grid.Reposition();
        }
    }
}
