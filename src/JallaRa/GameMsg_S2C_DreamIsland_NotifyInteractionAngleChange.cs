using JallaRa.Network;
using JallaRa.Network.Utility;
    
namespace JallaRa
{        
    /// <summary>
    /// Decodes a server notice of an angle change. It reads the unsigned 32-bit index and the float
    /// angle, the same layout as ChangeInteractionAngleRes without its leading result code.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange: GameMsgBase
    {
        public uint m_nIndex;                     //索引
        public float m_dAngle;                  //夹子角度

        public GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange(): base(GameMsgType.MSG_S2C_DreamIsland_NotifyInteractionAngleChange)
        {}

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer returns false and both fields keep their defaults.
            if (DataIn == null)
                return false;
            m_nIndex = DataIn.GetUInt();
            m_dAngle = DataIn.GetFloat();
            return true;
        }
        
        public static GameMsgBase CreateMsg() { return new GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange(); }
    }
}
