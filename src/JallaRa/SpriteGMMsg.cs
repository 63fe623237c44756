/*
 * Decodes server updates for sprite refresh points. One message is a full sync that maps each
 * start point to its sprite data; the other reports a single point's state change. Full-sync
 * entries are read in pairs, a SpiritStartPoint followed by its SpriteRefreshPoint, while the
 * state notice carries point, state, area and role directly as message fields.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace JallaRa
{
    public class SpriteRefreshPoint
    {
        public uint m_nSpriteID;
        public ESpriteCatchMode m_nCatchMode;
        public bool m_bFighting;
        public byte m_nAreaID;
        public uint m_nRoleID;
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nSpriteID = DataIn.GetUInt();
            // The catch mode byte is cast directly to ESpriteCatchMode, so a byte with no matching
            // member is kept as that number rather than rejected. This method always returns true.
            m_nCatchMode = (ESpriteCatchMode)DataIn.GetByte();
            m_bFighting = DataIn.GetBool();

            m_nAreaID = DataIn.GetByte();
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
    }
    public class SpiritStartPoint
    {
        public ushort point;
        public byte area;
        public void doDecode(NetReadBuffer DataIn)
        {
            // The point index is two bytes and the area is one byte; together they locate a
            // refresh point.
            point = DataIn.GetUShort();
            area = DataIn.GetByte();
        }
    }
    public class SpriteGatherRefreshInfo
    {
        public uint m_nID;
        public byte m_nState;
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetUInt();
            m_nState = DataIn.GetByte();

        }
    }
    //全量刷精灵
    public class GameMsg_S2C_SyncSpriteRefreshPoint : GameMsgBase
    {
        /// <summary>
        /// SpiritStartPoint defines no equality of its own, so keys compare by reference. Two
        /// entries with the same point and area are both stored, and a lookup only succeeds with
        /// the stored key instance itself.
        /// </summary>
        public Dictionary<SpiritStartPoint, SpriteRefreshPoint> m_mapPoints = new Dictionary<SpiritStartPoint, SpriteRefreshPoint>();
        public GameMsg_S2C_SyncSpriteRefreshPoint() : base(GameMsgType.MSG_S2C_SyncSpriteRefreshPoint) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    SpiritStartPoint point = new SpiritStartPoint();
                    SpriteRefreshPoint pointValue = new SpriteRefreshPoint();
                    // The start point is decoded before the refresh data because that is the order
                    // of each pair in the stream.
                    point.doDecode(DataIn);
                    pointValue.doDecode(DataIn);
                    m_mapPoints.Add(point, pointValue);
                }
                return true;
            }
            return false;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncSpriteRefreshPoint();
        }
    }
    //精灵刷点状态通知
    public class GameMsg_S2C_SyncSpriteRefreshPointState : GameMsgBase
    {
        public ushort m_nPoint;
        public ESpriteRefreshPointState m_nState;
        public byte m_nArea;
        public uint m_nRoleID;
        public GameMsg_S2C_SyncSpriteRefreshPointState() : base(GameMsgType.MSG_S2C_SyncSpriteRefreshPointState) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nPoint = DataIn.GetUShort();
                // The state is one byte cast to ESpriteRefreshPointState without range checking,
                // followed by the area byte and the role ID.
                m_nState = (ESpriteRefreshPointState)DataIn.GetByte();
                m_nArea = DataIn.GetByte();
                m_nRoleID = DataIn.GetUInt();
                return true;
            }
            return false;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncSpriteRefreshPointState();
        }
    }
}
