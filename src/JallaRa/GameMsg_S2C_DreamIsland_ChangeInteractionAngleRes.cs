using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes the server reply to an angle change. It reads an unsigned 32-bit result code and
    /// then the index and angle, in the same widths and order the client request wrote them.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_ChangeInteractionAngleRes: GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nIndex;                     //索引
        public float m_dAngle;                  //夹子角度

        public GameMsg_S2C_DreamIsland_ChangeInteractionAngleRes(): base(GameMsgType.MSG_S2C_DreamIsland_ChangeInteractionAngleRes)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer returns false before any read, so all three fields keep their zero
            // defaults.
            if (DataIn == null)
                return false;
            m_nMsgCode = DataIn.GetUInt();
            m_nIndex = DataIn.GetUInt();
            m_dAngle = DataIn.GetFloat();
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_ChangeInteractionAngleRes(); }
    }
}
