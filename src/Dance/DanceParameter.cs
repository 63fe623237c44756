/*
 * Holds the settings for one dance session. The player list starts empty rather than null, and the
 * game type and role default to Common and Dancer.
 */
using ClientData;
using System.Collections.Generic;
namespace Dance {
    public class DanceParameter {
        public uint MusicID;
        public string StageName;
        public int difficulty;
        public uint BossId;
        public uint CameraEffects;
        public object ExtraData;
        public List<RoomPlayerData> DancePlayerDataList=new List<RoomPlayerData>();
        public eDanceGameType gameType = eDanceGameType.Common;
        public RoleRoomType RoleType = RoleRoomType.Dancer;
        public byte reverseKey = 1;
    }
}
