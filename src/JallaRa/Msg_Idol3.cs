/*
 * Road info request and reply. The request declares no fields, so it carries only its message
 * type. The reply reads a uint result code and then passes the same buffer to the IdolRoleRoad
 * made in its constructor, which decodes the road and its daily block.
 */
using JallaRa.Network;
using System;
using JallaRa.Network.Utility;
//路程
namespace JallaRa
{
    public sealed class GameMsg_C2S_Idol_RoadInfo : GameMsgBase
    {
        public GameMsg_C2S_Idol_RoadInfo()
            : base(GameMsgType.MSG_C2S_Idol_RoadInfo)
        {
        }
    }

    public sealed class GameMsg_S2C_Idol_RoadInfoRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public IdolRoleRoad m_idolRoad;

        public GameMsg_S2C_Idol_RoadInfoRes()
            : base(GameMsgType.MSG_S2C_Idol_RoadInfoRes)
        {
            m_idolRoad = new IdolRoleRoad();
        }

        public static GameMsg_S2C_Idol_RoadInfoRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_RoadInfoRes();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_idolRoad.doDecode(DataIn);
            return true;

        }
    }
}
