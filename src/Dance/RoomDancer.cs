/*
 * Wraps one dancer in a room, which is either a player or a baby, together with its dance
 * animation controller. Each constructor sets exactly one of dancerPlayer or dancerBaby and takes
 * the IDancerController from it. The read-only properties give the owning room player, the
 * animation component and the head transform, and the baby is checked first where both exist.
 * InitDanceAnim creates the controller, Update advances it, and Dispose returns the dancer to idle
 * and releases the controller.
 */
using Dance.DanceAnim;
using System.Collections.Generic;
namespace Dance
{
    public class RoomDancer
    {
        public Room.RoomPlayer dancerPlayer;
        public Room.RoomBabyInfo dancerBaby;
        /// <summary>
        /// This is the animation target handed to DanceAnimController, taken from the player or the
        /// baby.
        /// </summary>
        public IDancerController dancer;
        /// <summary>
        /// Null until InitDanceAnim runs, and null again after Dispose.
        /// </summary>
        public DanceAnimController danceCtrl;

        public RoomDancer(uint roleId, Room.RoomPlayer _dancer)
        {
            dancerPlayer = _dancer;
            dancer = _dancer.player;
            RoleID = roleId;
        }

        public RoomDancer(uint roleId, Room.RoomBabyInfo _dancer)
        {
            dancerBaby = _dancer;
            dancer = _dancer.baby;
            RoleID = roleId;
        }

        public uint RoleID { get; private set; }

        /// <summary>
        /// For a baby dancer this returns the room player who owns the baby.
        /// </summary>
        public Room.RoomPlayer GetRoomPlayer
        {
            get
            {
                if (dancerPlayer != null)
                    return dancerPlayer;
                if (dancerBaby != null)
                    return dancerBaby.owner;
                return null;
            }
        }


        /// <summary>
        /// A baby's own animation takes priority, and the method returns null when neither dancer
        /// is set.
        /// </summary>
        public UnityEngine.Animation DancerAnim
        {
            get
            {
                if (dancerBaby != null)
                {
                    return dancerBaby.baby.BabyAnim;
                }
                if (dancerPlayer != null)
                {
                    return dancerPlayer.player.CharacterAim;
                }
                return null;
            }
        }

        public bool IsBabyView
        {
            get
            {
                if (dancerBaby != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// For a baby this is the head-top bone, and for a player it is the player's BipHead
        /// transform.
        /// </summary>
        public UnityEngine.Transform BipHead
        {
            get
            {
                if (dancerBaby != null)
                {
                    return dancerBaby.baby.GetHeadTopBone();
                }
                else if (dancerPlayer != null)
                {
                    return dancerPlayer.player.BipHead;
                }
                return null;
            }
        }

        public void InitDanceAnim(MusicTool.MusicData _musicData, UnityEngine.AudioSource _playSource,
            IDictionary<string, DanceAnimData> daDatas, Dictionary<string, Common.ModelAssetItem> itemDic)
        {
            danceCtrl = new DanceAnimController();
            // Any earlier controller is replaced without being disposed first.
            danceCtrl.InitController(dancer, _musicData, _playSource, daDatas,itemDic);
            
        }

        public void Update()
        {
            danceCtrl?.UpdateState();
        }

        public void Dispose()
        {
            if (danceCtrl != null)
            {
                // The idle animation is started before the controller is disposed, and calling
                // Dispose again does nothing because the controller is then null.
                dancer.PlayDanceIdleAnim();
                danceCtrl.Dispose();
                danceCtrl = null;
            }
        }
    }
}
