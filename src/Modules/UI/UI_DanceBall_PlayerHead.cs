/*
 * Provides the head widget for one player in a dance ball room: it stores the role ID, records
 * whether that ID is the local player, and offers an invite button. Subclasses extend it through
 * the virtual OnAwake, OnClickInvite and InitInfo. Pressing invite checks that the target is
 * present and that neither side is sitting down before sending a dance invite.
 */
using UnityEngine;
using ClientData;
using Common;
using Room;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DanceBall_PlayerHead : MonoBehaviour
    {
        [SerializeField] protected GameObject btnInvite;

        protected uint roleID;

        protected bool isSelf;

        /// <summary>
        /// Set only through InitInfo.
        /// </summary>
        public uint RoleID {
            get { return roleID; }
        }

        /// <summary>
        /// Awake delegates to the virtual OnAwake so subclasses can add wiring while keeping the
        /// button hookup by calling base.
        /// </summary>
        void Awake()
        {
            OnAwake();
        }

        protected virtual void OnAwake()
        {
            UIEventListener.Get(btnInvite).onClick = OnClickInvite;
        }

        protected virtual void OnClickInvite(GameObject go)
        {
            // The current room is assumed to be a DanceBallRoom.
            DanceBallRoom room = AppInterface.RoomModule.GetRoom() as DanceBallRoom;
            RoomPlayer player = room.RemotePlayers[roleID];
            if (player == null)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您邀请的玩家可能掉线了"));
                return;
            }
            // The local player sitting down blocks the invite before the target's state is
            // checked, so the tip about the local player takes priority.
            if (room.LocalPlayer.roomPlayer.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请您先解除当前交互"));
                return;
            }
            if (player.roomPlayer.isSitDown)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("对方正在休息，目前无法邀请哦"));
                return;
            }

            CSingleton<ClientDanceBall>.Singleton.SendMsgDanceInvite(roleID, false, false);

        }

        public virtual void InitInfo(uint roleID)
        {
            this.roleID = roleID;
            // Computed once per InitInfo call against the logged-in role.
            isSelf = roleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
        }

        public void Show(bool show)
        {
            this.gameObject.SetActive(show);
        }

        public bool IsShow()
        {
            return this.gameObject.activeSelf;
        }
    }
}
