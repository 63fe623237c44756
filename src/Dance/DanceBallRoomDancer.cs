/*
 * Wraps either a room player or an NPC object as one dancer type, so callers reach its animation,
 * head bone and controller the same way. The RoomPlayer constructor fills every player field from
 * the given room player. The GameObject constructor sets only NpcObj, so the player-based
 * properties return null. Dispose returns a controller-backed dancer to its idle dance.
 */
using UnityEngine;
using Common;
using ClientData;
using NewPlayer;
using Room;

namespace Dance
{
    public class DanceBallRoomDancer
    {
        public Player player;
        public uint RoleID { get; set; }//角色ID
        public RoomPlayerData playerData;//玩家信息
        public RoomPlayer dancerPlayer;

        /// <summary>
        /// 玩家数据
        /// </summary>
        public RoomPlayer GetRoomPlayer
        {
            get {
                if (dancerPlayer != null)
                {
                    return dancerPlayer;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 玩家动画
        /// </summary>
        public Animation DancerAnim
        {
            get
            {
                if (player != null)
                {
                    return player.CharacterAim;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Npc动画
        /// </summary>
        public Animation NpcAni
        {
            get
            {
                // The Animation component is looked up once and cached; the cache is not cleared
                // if NpcObj is later reassigned.
                if (NpcObj != null)
                {
                    if (npcAnim == null)
                    {
                        npcAnim = NpcObj.GetComponent<Animation>();
                    }
                    return npcAnim;
                }
                else
                {
                    return null;
                }
            }
        }
        public IDancerController dancer;//舞蹈控制器
        public GameObject NpcObj;//npc
        private Animation npcAnim;
        public Transform BipHead
        {
            get
            {
                // Goes through dancerPlayer.player, the same object the RoomPlayer constructor
                // stores in player and dancer.
                if (dancerPlayer != null)
                    return dancerPlayer.player.BipHead;
                else
                    return null;
            }
        }

        /// <summary>
        /// _dancer must not be null, since every field is read from it.
        /// </summary>
        public DanceBallRoomDancer(uint roleId, RoomPlayer _dancer)
        {
            dancerPlayer = _dancer;
            dancer = _dancer.player;
            RoleID = roleId;
            playerData = _dancer.roomPlayer;
            player = _dancer.player;
        }

        public DanceBallRoomDancer(GameObject npcObj)
        {
            NpcObj = npcObj;
        }

        public void Dispose()
        {
            // NPC-built dancers have no controller, so Dispose does nothing for them.
            if (dancer != null)
            {
                dancer.PlayDanceIdleAnim();
            }
        }
    }
}
