/*
 * Courtyard visit states: none 0, then four implicit values 1 to 4 in declaration order.
 */
namespace ClientData
{
    public enum eCourtyardRoomState
    {
        none = 0,

        SelfOutRoom,    // 外来者访问自己的房间

        SelfInRoom,     // 房间拥有者访问自己的房间

        OtherOutRoom,   // 外来者访问别人的房间

        OtherInRoom     // 房间拥有者访问别人的房间
    }
}
