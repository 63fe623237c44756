/*
 * Byte-sized list kinds for a waiting room: PLAYER 0 and AUDIENCE 1.
 */
namespace ClientData
{
    public enum WaiteRoomListType : byte
    {
        PLAYER = 0,
        AUDIENCE = 1,
    }
}
