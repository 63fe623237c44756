using UnityEngine;
using ClientData;
using Room;

namespace Common
{
    /// <summary>
    /// The room module: which room the player is in, entering and leaving rooms.
    /// </summary>
    public interface IRoomModule : IModule
    {
        Camera RoomCamera { get; }
        RoomPlayer RoomPlayer { get; }
        void EnterRoom(eRoomModel model, RoomParam param);
        RoomBase GetRoom();
        GameObject GetRoomLight(Transform parent = null, float intensity = 0.8f);
        void QuitRoom();
        void SetPlayerReadyEffectState(RoleRoomState state, RoomPlayerData playerInfo);
    }
}
