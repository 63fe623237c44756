/*
 * Decodes the room list answer into a page number, a total, and the rooms carried by this message.
 * Each room's fields are read by RoomBriefInfo itself, straight after the three ushort header
 * values.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 房间列表返回: the page, the total room count, then a ushort-counted list of rooms.
    /// </summary>
    public class GameMsg_S2C_GetRoomListRes : GameMsgBase
    {
        public ushort m_nCurPage;
        public ushort m_nTotalCount;
        public List<RoomBriefInfo> m_RoomInfoList = new List<RoomBriefInfo>();

        public GameMsg_S2C_GetRoomListRes() : base(GameMsgType.MSG_S2C_GetRoomListRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurPage = DataIn.GetUShort();
            m_nTotalCount = DataIn.GetUShort();
            // This counts the rooms in this message and is separate from m_nTotalCount. Example: a
            // count of 3 decodes three RoomBriefInfo entries back to back.
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                RoomBriefInfo info = new RoomBriefInfo();
                info.doDecode(DataIn);
                // Rooms are appended to the list rather than replacing it. CreateMsg gives a fresh
                // instance whose list starts empty.
                m_RoomInfoList.Add(info);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRoomListRes();
        }
    }
}
