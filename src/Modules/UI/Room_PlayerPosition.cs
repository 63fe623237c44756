/*
 * Marks a seat slot in a room with its position index and RoomPosState, editable in the Inspector
 * and through properties.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using Common.Messenger;
using ClientData;

namespace Modules.UI
{
    public class Room_PlayerPosition : MonoBehaviour {

        [SerializeField]
        private int pos;
        public int Pos { get { return pos; } set { pos = value; } }

        [SerializeField]
        private RoomPosState posState;
        public RoomPosState PosState { get { return posState; } set { posState = value; } }
    }
}
