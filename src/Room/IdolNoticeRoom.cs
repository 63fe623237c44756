/*
 * A room of the IdolNoticeRoom model that inherits all behaviour from IdolRoom.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Room
{
    public sealed class IdolNoticeRoom : IdolRoom
    {
        public IdolNoticeRoom() : base(eRoomModel.IdolNoticeRoom)
        {

        }
    }
}
