/*
 * Slot for one member in the spirit fight team room. SetInfo must run before SetInfoExtra, because
 * the host check compares the master id with the stored role id. SetInfoExtra then sets the status
 * label, rebuilds the character preview from the model id and clothes, and picks the background.
 * Team notifications refresh the ready state by role id, and team chat from this slot's player
 * appears in its bubble. The add button on an empty slot opens the invite window, and clicking
 * another player's character opens the quick action window placed by the slot index.
 */
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_TeamInfo_Player : UI_Cell_Spirit_Fight_Player_Base
    {
        [SerializeField] private UITextureEx m_TexBg;
        [SerializeField] private GameObject m_BtnAdd;
        [SerializeField] private UILabel m_State;
        [SerializeField] private UITextureCtrl m_TextureCtrl;
        [SerializeField] private UI_Cell_ChatBubble chatBubble;

        /// <summary>
        /// Set in SetInfoExtra; the host label takes priority over the ready state.
        /// </summary>
        private bool m_IsMaster;

        private void Awake()
        {
            UIEventListener.Get(m_BtnAdd).onClick = OnClickAddPlayer;
            UIEventListener.Get(m_TextureCtrl.gameObject).onClick = OnClickOther;
            Messenger<SpriteTeamInfo>.AddListener("Str_OnSpriteFightNotifyTeam", OnChangeInfo);//读取玩家的状态
            Messenger<ChatInfo, bool>.AddListener("OnRefreshChat", OnRecevieChatInfo);
        }

        private void OnDestroy()
        {
            Messenger<SpriteTeamInfo>.RemoveListener("Str_OnSpriteFightNotifyTeam", OnChangeInfo);
            Messenger<ChatInfo, bool>.RemoveListener("OnRefreshChat", OnRecevieChatInfo);
        }

        private void OnClickAddPlayer(GameObject go)
        {
            // The add button acts only while the slot is empty.
            if (m_RoleID == 0)
            {
                UI_Spirit_Fight_InviteWnd.Create();
            }
        }

        public void SetInfoExtra(uint masterID, SpritePlayerInfo spritePlayer)
        {
            m_IsMaster = masterID == m_RoleID;
            // A null player counts as not ready; player state 1 means ready.
            OnChangeStateRes(spritePlayer != null ? spritePlayer.m_nPlayerState == 1 : false);
            // The old model is always removed, so an empty slot shows no character.
            m_TextureCtrl.DestroyCharacter();
            if (spritePlayer != null)
            {
                List<ClientItemData> clothes = new List<ClientItemData>();
                // Only the keys of m_mapClothes are used; each key becomes one item for the
                // preview.
                foreach (var item in spritePlayer.m_mapClothes)
                {
                    clothes.Add(ClientItemData.CreateItem(item.Key));
                }

                m_TextureCtrl.ShowCharacter(spritePlayer.m_nModelID,
                    clothes,
                    null, "", "");
            }

            string bgIcon = "";
            // The host gets the _2 background, another occupied slot _1, and an empty slot _3.
            if (m_IsMaster)
            {
                bgIcon = "bg_spirit_fight_teamInfo_2";
            }
            else
            {
                if (m_RoleID != 0)
                {
                    bgIcon = "bg_spirit_fight_teamInfo_1";
                }
                else
                {
                    bgIcon = "bg_spirit_fight_teamInfo_3";
                }
            }


            m_TexBg.SetMainTexture("SpiritImage/", bgIcon);
            // An emptied slot also tells any open quick action window that the player left.
            if (m_RoleID == 0)
            {
                QuitPlayer();
            }
        }

        private void OnChangeInfo(SpriteTeamInfo playerInfo)
        {
            // Unity's bool conversion is false once the component is destroyed, so a notification
            // that reaches a destroyed cell does nothing.
            if (this)
            {
                // Finds this slot's player by role id in the new team list; if the player is gone,
                // the slot reads as not ready.
                var spritePlayer = playerInfo.m_listPlayer.Find(s => s.m_PlayerBaseInfo.m_nRoleID == m_RoleID);
                bool isReady = spritePlayer != null ? spritePlayer.m_nPlayerState == 1 : false;
                OnChangeStateRes(isReady);
            }
        }

        private void OnChangeStateRes(bool isReady)
        {
            m_State.text = m_IsMaster ? Localization.Get("房主") : (isReady ? Localization.Get("已准备") : Localization.Get("未准备"));
        }

        private void OnClickOther(GameObject go)
        {
            // Clicking your own slot opens nothing.
            if (m_RoleID != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                RoomPlayerData roomPlayerData = new RoomPlayerData()
                {
                    roleId = m_SpritePlayerInfo.m_PlayerBaseInfo.m_nRoleID,
                    roleName = m_SpritePlayerInfo.m_PlayerBaseInfo.m_strName,
                    FrameID = m_SpritePlayerInfo.m_PlayerBaseInfo.m_nHeadFrame,
                    sextype = (Sex_Type)m_SpritePlayerInfo.m_PlayerBaseInfo.m_nSex
                };
                List<QuickActionType> exchangeTypes = new List<QuickActionType>();
                // Adds the Action type to hideActionType.
                exchangeTypes.Add(QuickActionType.Action);
                // The window receives the clicked player's id, name, frame and sex.
                var data = new QucikActionEx()
                {
                    hideActionType = exchangeTypes,
                    roomPlayerData = roomPlayerData,
                    uiPos = index == 0 ? new Vector3(-238, 0f):new Vector3(280f, 0f),
                };
                UIManager.ShowUISync(UIFlag.ui_quick_action, UIFlag.ui_quick_action_ex, UIFlag.none, false, data);
            }
        }

        public void QuitPlayer()
        {
            // The as cast yields null when the quick action window is not open, so nothing happens
            // then.
            UI_QucikActionExWnd quickActionexWnd = UIManager.GetUIWnd(UIFlag.ui_quick_action_ex) as UI_QucikActionExWnd;
            if (null != quickActionexWnd)
            {
                quickActionexWnd.QuitPlayerIsHide();
            }
        }

        private void OnRecevieChatInfo(ChatInfo info, bool isAutoPlay)
        {
            // Only team channel messages from a nonzero sender equal to this slot's role id pass,
            // so an empty slot ignores all chat.
            if (info.Channel != eChatChannel.Team || info.SenderRoleID == 0u || info.SenderRoleID != m_RoleID)
                return;
            // Voice messages show a fixed localized text instead of their content.
            if (info.IsVoice)
            {
                chatBubble.Show(Localization.Get("语音消息"), info.chatBubbleID);
                return;
            }

            chatBubble.Show(info.OriginContent, info.chatBubbleID);
        }
    }
}
