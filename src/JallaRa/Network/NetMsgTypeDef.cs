/*
 * Category bases for 16-bit message ids: each base fills the high byte and leaves the low byte
 * zero, so one category spans up to 256 ids from base to base + 0xff. MSG_SYSTEM_MASK pulls that
 * base out of a full id.
 */
using System.Runtime.CompilerServices;

namespace JallaRa.Network
{
    public class NetMsgTypeDef
    {
        public const ushort MSG_TYPE_SYSTEM = 0x0000;
        public const ushort MSG_TYPE_ACCOUNT = 0x0100;
        public const ushort MSG_TYPE_LOGIN = 0x0200;
        public const ushort MSG_TYPE_CHAT = 0x0300;
        public const ushort MSG_TYPE_SERVER = 0x0400;
        public const ushort MSG_TYPE_PLAYER = 0x0500;
        public const ushort MSG_TYPE_QUEST = 0x0600;
        public const ushort MSG_TYPE_ITEM = 0x0700;
        /// <summary>
        /// The bases are not contiguous: 0x0800 and the range 0x0a00 to 0x1100 have no constant
        /// here.
        /// </summary>
        public const ushort MSG_TYPE_FRIEND = 0x0900;
        public const ushort MSG_TYPE_MAIL = 0x1200;
        public const ushort MSG_TYPE_MALL = 0x1300;
        public const ushort MSG_TYPE_ROOM = 0x1400;
        public const ushort MSG_TYPE_MARRIAGE = 0x1500;
        public const ushort MSG_TYPE_RANKING = 0x1600;
        public const ushort MSG_TYPE_VIP = 0x1800;
        public const ushort MSG_TYPE_CHECKIN = 0x1900;
        public const ushort MSG_TYPE_ACTIVITY = 0x1a00;
        public const ushort MSG_TYPE_DANCEGROUP = 0x1b00;
        public const ushort MSG_TYPE_PERFORM = 0x1c00;
        public const ushort MSG_TYPE_WORLDTOUR = 0x1d00;
        public const ushort MSG_TYPE_PARTY = 0x1f00;
        public const ushort MSG_TYPE_SPRITE = 0x2400;
        public const ushort MSG_TYPE_IDOL = 0x2500;
        public const ushort MSG_TYPE_NEWROOMBROADCAST = 0x2b00;
        public const ushort MSG_TYPE_STARSIGN = 0x2d00;
        public const ushort MSG_TYPE_ACHIEVEMENT = 0x2f00;
        public const ushort MSG_TYPE_BABY = 0x3100;
        /// <summary>
        /// Named without TYPE but laid out like the other bases.
        /// </summary>
        public const ushort MSG_BLINDBOX_BEGIN = 0x3200;
        public const ushort MSG_TYPE_ANTIINDULGENCE = 0x3300;
        public const ushort MSG_TYPE_FAMILY = 0x3400;
        public const ushort MSG_TYPE_FISH = 0x3500;
        public const ushort MSG_TYPE_DISCOLOR = 0x3600;

        /// <summary>
        /// /////////////// //家园功能
        /// /// 
        /// // /////////////
        /// </summary>
        public const ushort MSG_TYPE_HOME = 0x3700;

        /// <summary>
        /// /////////////// //PVP英雄招募
        /// /// 
        /// // /////////////
        /// </summary>
        public const ushort MSG_TYPE_PVP = 0x3800;

        public const ushort MSG_TYPE_HOTRENEWAL = 0x3900;

        /// <summary>
        /// Its high byte 0x80 lies well above every other base here, which all fall between 0x00
        /// and 0x3e.
        /// </summary>
        public const ushort MSG_TYPE_PVP_SERVER = 0x8000;

        /// <summary>
        /// Declared after PVP_SERVER but continuing the sequence from 0x3900.
        /// </summary>
        public const ushort MSG_TYPE_DANCEPARTY = 0x3a00;
        public const ushort MSG_TYPE_MASTER = 0x3b00;
        /// <summary>
        /// 海岛聚会
        ///  /////////////////////////////
        /// </summary>
        public const ushort MSG_TYPE_DREAMISLAND = 0x3c00;
        public const ushort MSG_TYPE_SUMMITDUEL = 0x3d00;
        public const ushort MSG_TYPE_DANCEGROUP_FIGHT = 0x3e00;

        /// <summary>
        /// Masking keeps the category: 0x1d05 &amp; 0xff00 is 0x1d00, which is MSG_TYPE_WORLDTOUR
        /// and the value WorldMsgProgresser tests for as a literal.
        /// </summary>
        public const ushort MSG_SYSTEM_MASK = 0xff00;
    }
}
