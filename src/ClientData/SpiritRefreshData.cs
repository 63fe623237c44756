/*
 * Client copies of spirit spawn points and of a daily time window. CreateData copies a server
 * SpriteRefreshPoint and adds the point coordinate, area ID and occupying player ID passed in.
 * CheckIsInRange tests a time of day against a half-open window.
 */
using System;

using JallaRa;

namespace ClientData
{
    public class ClientSpiritRefreshPoint
    {
        public UInt32 SpiritID;
        public eSpiritCatchType CatchType;
        public bool IsFighting;
        public UInt16 Point;
        public byte area;           // 区域ID
        public UInt32 fightPlayerID;  ///该点位玩家ID ==0无玩家 

        /// <summary>
        /// 创建精灵刷新点位数据
        /// </summary>
        /// <param name="data">客户端刷新点位数据</param>
        /// <param name="point">坐标(points的坐标[x,y]视情况可以放到points[x | (y << 8)])</param>
        /// <param name="_area">区域ID</param>
        /// <param name="playerID">占用该点位玩家的ID Is ==0</param>
        /// <returns>一个精灵刷新数据</returns>
        public static ClientSpiritRefreshPoint CreateData(SpriteRefreshPoint data, UInt16 point, byte _area, UInt32 playerID)
        {
            // m_nCatchMode is cast straight to eSpiritCatchType with no range check.
            return new ClientSpiritRefreshPoint
            {
                SpiritID = data.m_nSpriteID,
                CatchType = (eSpiritCatchType)data.m_nCatchMode,
                IsFighting = data.m_bFighting,
                Point = point,
                area = _area,
                fightPlayerID = playerID
            };
        }
    }

    public class ClientSpiritRefreshTimePoint
    {
        public TimeSpan BeginTimePoint;
        public TimeSpan EndTimePoint;

        /// <summary>
        /// 检验当前时间是否处于时间点位中
        /// </summary>
        /// <param name="nowTime"></param>
        /// <returns>True==处于</returns>
        public bool CheckIsInRange(TimeSpan nowTime)
        {
            // Begin is inclusive and End is exclusive: for 10:00–12:00, 10:00 is in range and
            // 12:00 is not. When Begin is at or after End, no time matches.
            if (nowTime >= this.BeginTimePoint && nowTime < this.EndTimePoint)
            {
                return true;
            }
            return false;
        }
    }
}
