/*
 * Reads two home records field by field from a NetReadBuffer. DBHomeBaseInfo holds a home's name,
 * level, daily and weekly counters, vote count and two flags. DBHomeRoom holds one room's id,
 * name, wall id and floor id. Each doDecode reads its fields in a fixed order that must match the
 * sender's layout.
 */
using JallaRa.Network.Utility;


namespace JallaRa
{
    public class DBHomeBaseInfo
    {
        /// <summary>
        /// Reads fields in declaration order. The name here comes through GetPerfixString, but
        /// DBHomeRoom's name uses GetUTF8String, so the two string readers must not be swapped
        /// between the classes.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_strHomeName = DataIn.GetPerfixString();    //房间基本信息
            m_nHomeLevel = DataIn.GetUInt();
            m_nDailySeedingTimes = DataIn.GetUInt();
            m_nDailyHelpTimes = DataIn.GetUInt();
            m_nDailyHelpOrderTimes = DataIn.GetUInt();
            m_nWeekOrderTimes = DataIn.GetUInt();
            m_nWeekBuyOrders = DataIn.GetUInt();
            m_nVote = DataIn.GetUInt();
            m_nVisit = DataIn.GetByte();
            m_bIsOrder = DataIn.GetBool();
        }
        public string m_strHomeName;
        public uint m_nHomeLevel;
        public uint m_nDailySeedingTimes;
        public uint m_nDailyHelpTimes;
        public uint m_nDailyHelpOrderTimes;   //每日帮忙完成订单次数
        public uint m_nWeekOrderTimes;    //每周接订单次数
        public uint m_nWeekBuyOrders;      // 每周买的订单次数
        public uint m_nVote;                  //房间点赞数
        public byte m_nVisit;                  //今天是否访问了该房间
        public bool m_bIsOrder;                 //是否是订单房间
    };

    public class DBHomeRoom
    {  //当明明房间信息
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetByte();
            m_strRoomName = DataIn.GetUTF8String();
            m_WallId = DataIn.GetUInt();
            m_FloorId = DataIn.GetUInt();
        }
        public byte m_nRoomID;
        public string m_strRoomName;
        public uint m_WallId;
        public uint m_FloorId;
    };
}
