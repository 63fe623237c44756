/*
 * Represents another player in the room. Its top UI is filled from the RoomPlayerData received for
 * that player, including that player's hide-VIP flag. Update only halts the avatar at off-mesh
 * links, with none of the hot-spring prompts the local player gets.
 */
using ClientData;
using Common;
using Dance.Behavior;
using Modules;
using Modules.UI;
using NewPlayer;
using UnityEngine;
using UnityEngine.AI;
using JallaRa.Network.Utility;

namespace Room
{
    public class RemoteRoomPlayer : RoomPlayer
    {
        public RemoteRoomPlayer(Player _character, RoomPlayerData _roomPlayer)
            : base(_character, _roomPlayer)
        {
        }

        public override void ShowTopUI(Camera ca, ushort ringId, bool isWaitRoom)
        {
            base.ShowTopUI(ca, ringId, isWaitRoom);
            // The guard checks player, then shows the top UI built from roomPlayer fields.
            if (this.player != null)
            {
                this.characterTopUI.Show(new CharacterTopParam(this.roomPlayer.roleId, this.roomPlayer.sextype,
                                                               this.roomPlayer.roleName,
                                                               this.roomPlayer.roleLevel, this.roomPlayer.vipLevel,
                                                               this.roomPlayer.isHideVip,
                                                               this.roomPlayer.danceGroupId,
                                                               this.roomPlayer.danceGroupName, this.roomPlayer.titleId,
                                                               this.roomPlayer.m_nRingID, this.roomPlayer.nameColorChange));
            }
        }

        /// <summary>
        /// Same parameters as ShowTopUI, but without the base call.
        /// </summary>
        public override void RefreshTopUI()
        {
            if (characterTopUI != null)
            {
                characterTopUI.Show(new CharacterTopParam(this.roomPlayer.roleId, this.roomPlayer.sextype,
                                                          this.roomPlayer.roleName,
                                                          this.roomPlayer.roleLevel, this.roomPlayer.vipLevel,
                                                          this.roomPlayer.isHideVip,
                                                          this.roomPlayer.danceGroupId,
                                                          this.roomPlayer.danceGroupName, this.roomPlayer.titleId,
                                                          this.roomPlayer.m_nRingID, this.roomPlayer.nameColorChange));
            }
        }

        public override void Update()
        {
            base.Update();
            // Same off-mesh-link test as the local player, but it only stops movement; the
            // hot-spring state for remote players arrives through EnterHotSpring calls.
            if (this.agent != null && this.agent.isActiveAndEnabled && this.agent.isOnOffMeshLink && !this.agent.isStopped)
            {
                this.player.StopMove();
            }
        }
    }
}
