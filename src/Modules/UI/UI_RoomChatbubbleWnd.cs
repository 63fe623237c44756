/*
 * Shows chat bubbles over the heads of characters in the current room, one reusable bubble per
 * speaker, each kept in a dictionary keyed by a role or owner ID. Chat messages, baby words,
 * player words and player-quit notices arrive as Messenger events added in RegisterMessage and
 * removed in RemoveMessage. On a speaker's first message, a handler picks a head transform and
 * clones the hidden prefab under rootObj through GetChatBubble. It then binds the clone's
 * UIFollow3DPosition to that transform and the main camera, and calls Show. The ChatBubbleType
 * passed when the window opens picks between room-channel chat and battle-team chat.
 */
using ClientData;
using Common;
using Common.Messenger;
using Room;
using UnityEngine;
using System.Collections.Generic;
using Modules.UI;

namespace Modules.UI
{
    /// <summary>
    /// 房间聊天面板
    /// </summary>
    public sealed class UI_RoomChatBubbleWnd : UIWndBase
    {
        /// <summary>
        /// Template for every bubble; it is deactivated on start and only its clones are shown.
        /// </summary>
        [SerializeField]
        private GameObject prefabChatBubble;
        [SerializeField]
        private GameObject rootObj;
        [SerializeField]
        private float hideDistance = 15f;
        
        /// <summary>
        /// Set from the window data on every show. None means room-channel chat is shown, and
        /// BattleTeam means team chat in a spirit battle room.
        /// </summary>
        private ChatBubbleType chatBubble = ChatBubbleType.None;
        
        /// <summary>
        /// 角色的气泡字典
        /// </summary>
        private Dictionary<uint, UI_Cell_ChatBubble> dicChatBubble = new Dictionary<uint, UI_Cell_ChatBubble>();
        
        private Dictionary<uint, UI_Cell_ChatBubble> m_babyChatBuubleDic = new Dictionary<uint, UI_Cell_ChatBubble>();
        /// <summary>
        /// Word bubbles are kept apart from chat bubbles, so one player can have a chat bubble and
        /// a word bubble at the same time.
        /// </summary>
        private Dictionary<uint, UI_Cell_ChatBubble> m_playerChatBuubleDic = new Dictionary<uint, UI_Cell_ChatBubble>();

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_chat_bubble;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            // Deactivating the template keeps the prefab instance itself from ever appearing among
            // the bubbles.
            prefabChatBubble.SetActive(false);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each listener added here must be removed in RemoveMessage with the same key and
            // handler. If the pairs drift apart, a handler keeps running after the window is gone.
            Messenger<ChatInfo, bool>.AddListener("OnRefreshChat", OnRecevieChatInfo);
            Messenger<uint, string>.AddListener(ClientRoom.str_ShowBabyWord, OnShowBabyWord);
            Messenger<uint, string>.AddListener(ClientRoom.str_ShowPlayerWord, OnShowPlayerWord);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitPlayerSuc, OnQuitPlayerHandle);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ChatInfo, bool>.RemoveListener("OnRefreshChat", OnRecevieChatInfo);
            Messenger<uint, string>.RemoveListener(ClientRoom.str_ShowBabyWord, OnShowBabyWord);
            Messenger<uint, string>.RemoveListener(ClientRoom.str_ShowPlayerWord, OnShowPlayerWord);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitPlayerSuc, OnQuitPlayerHandle);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // A non-null ExData must hold a ChatBubbleType value for this cast to succeed. Null
            // falls back to room-channel mode.
            chatBubble = wndData.ExData == null ? ChatBubbleType.None : (ChatBubbleType)wndData.ExData;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            
        }

        /// <summary>
        /// 收到推送消息
        /// </summary>
        /// <param name="info"></param>
        private void OnRecevieChatInfo(ChatInfo info, bool isAutoPlay)
        {
            // A sender ID of 0 has no character to attach to, so the message gets no bubble.
            if (info.SenderRoleID == 0)
                return;
            Transform targetTrans = null;
            switch (chatBubble)
            {
                case ChatBubbleType.None:
                    // In room mode, only current-channel messages from dancers listed in the room
                    // info, who also have a room player, get a bubble.
                    if (info.Channel != eChatChannel.Current)
                        return;

                    //非房间人
                    if (ClientRoom.Singleton.CurrRoomInfo.GetDancerByRoleID(info.SenderRoleID) == null)
                        return;

                    var roomPlayer = AppInterface.RoomModule.GetRoom().GetRoomPlayer(info.SenderRoleID);
                    if (roomPlayer == null) return;

                    // The local player's own messages skip the range test. Anyone else farther
                    // than 15 units from the local player is ignored: a sender 20 units away
                    // returns here and gets no bubble.
                    if (info.SenderRoleID != ClientPlayer.Singleton.RoleInfo.RoleID)
                    {
                        if (Vector3.Distance(roomPlayer.player.transform.position, AppInterface.RoomModule.RoomPlayer.player.transform.position) > 15f)
                            return;
                    }

                    targetTrans = roomPlayer.player.BipHead;
                    break;
                case ChatBubbleType.BattleTeam:
                    if (info.Channel != eChatChannel.Team)
                        return;
                    // In battle-team mode the room is taken as a SpiritBattleRoom. A sender
                    // matching character's RoleId gets that head, and every other team sender is
                    // placed on otherCharacter.
                    var battleInfo = (AppInterface.RoomModule.GetRoom() as SpiritBattleRoom);
                    if (battleInfo.character.RoleId == info.SenderRoleID)
                        targetTrans = battleInfo.character.BipHead;
                    else
                        targetTrans = battleInfo.otherCharacter.BipHead;
                    break;
            }
            
            // Only the first message from a sender creates and binds a bubble. Later messages
            // reuse it and change only the text, so the follow target stays the one chosen then.
            if (!dicChatBubble.ContainsKey(info.SenderRoleID))
            {
                UI_Cell_ChatBubble bubble = GetChatBubble();
                var ctrl = bubble.GetComponent<UIFollow3DPosition>();
                ctrl.targetTrans = targetTrans;
                ctrl.targetCa = Camera.main;
                dicChatBubble.Add(info.SenderRoleID, bubble);
            }
            // Voice messages show a localized placeholder instead of their content. Both paths
            // pass the message's chatBubbleID to Show.
            if (info.IsVoice)
            {
                dicChatBubble[info.SenderRoleID].Show(Localization.Get("语音消息"), info.chatBubbleID);
            }
            else
            {
                dicChatBubble[info.SenderRoleID].Show(info.OriginContent, info.chatBubbleID);
            }

        }

        /// <summary>
        /// 获取气泡
        /// </summary>
        /// <returns></returns>
        private UI_Cell_ChatBubble GetChatBubble()
        {
            // NGUITools.AddChild clones the prefab as a child of rootObj, so every bubble lives
            // under that one root.
            var obj = NGUITools.AddChild(rootObj, prefabChatBubble);
            return obj.GetComponent<UI_Cell_ChatBubble>();
        }
        
        private void OnShowBabyWord(uint owenId, string word)
        {
            if (!m_babyChatBuubleDic.ContainsKey(owenId))
            {
                UI_Cell_ChatBubble bubble = GetChatBubble();
                var ctrl = bubble.GetComponent<UIFollow3DPosition>();

                // The baby bubble follows the head-top bone of the baby that the room's baby
                // control holds for this owner ID.
                ctrl.targetTrans = AppInterface.RoomModule.GetRoom().BabyControl.GetRoomBabyInfo(owenId).baby.GetHeadTopBone();
                ctrl.targetCa = Camera.main;
                m_babyChatBuubleDic.Add(owenId, bubble);
            }
            // Baby and player words are shown with bubble ID 0, unlike chat, which passes the
            // message's own ID.
            m_babyChatBuubleDic[owenId].Show(word, 0);
        }

        private void OnQuitPlayerHandle(uint roleID)
        {
            // Destroying the GameObject and dropping the key means the next chat from the same
            // role ID builds a fresh bubble.
            if (dicChatBubble.ContainsKey(roleID))
            {
                GameObject.Destroy(dicChatBubble[roleID].gameObject);
                dicChatBubble.Remove(roleID);
            }
        }

        private void OnShowPlayerWord(uint owenId, string word)
        {
            if (!m_playerChatBuubleDic.ContainsKey(owenId))
            {
                UI_Cell_ChatBubble bubble = GetChatBubble();
                var ctrl = bubble.GetComponent<UIFollow3DPosition>();
                RoomPlayer player = AppInterface.RoomModule.GetRoom().GetRoomPlayer(owenId);
                // When the ID has no room player, nothing is shown.
                if (player == null)
                {
                    return;
                }
                ctrl.targetTrans = player.player.BipHead;
                ctrl.targetCa = Camera.main;
                m_playerChatBuubleDic.Add(owenId, bubble);
            }
            m_playerChatBuubleDic[owenId].Show(word, 0);
        }
    }
}
