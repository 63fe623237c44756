/*
 * A room of the IdolRoadWaitRoom model that inherits all behaviour from IdolRoom.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Room
{
    public sealed class IdolRoadWaitRoom : IdolRoom
    {
        public IdolRoadWaitRoom() : base(eRoomModel.IdolRoadWaitRoom)
        {
        }
    }
}
