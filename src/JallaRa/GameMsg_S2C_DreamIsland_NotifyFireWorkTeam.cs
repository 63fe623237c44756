using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes a team notice made of a bool result followed by a DreamIslandLuckyFireWork block.
    /// The method's success is whatever that block's own decode returns.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_NotifyFireWorkTeam: GameMsgBase
    {
        public bool m_bResult;                    //每个组的成员都会受到这个消息
        public DreamIslandLuckyFireWork m_fireWork;

        public GameMsg_S2C_DreamIsland_NotifyFireWorkTeam(): base(GameMsgType.MSG_S2C_DreamIsland_NotifyFireWorkTeam)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            m_bResult = DataIn.GetBool();
            // m_fireWork is replaced with a new object on each decode, so nothing carries over
            // from an earlier message.
            m_fireWork = new DreamIslandLuckyFireWork();
            return m_fireWork.DoDecode(DataIn); 
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_NotifyFireWorkTeam(); }
    }
}
