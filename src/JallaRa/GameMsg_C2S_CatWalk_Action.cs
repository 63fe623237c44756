/*
 * Sends a cat walk action as one uint action ID, set by the constructor. Nothing else is written,
 * so the receiver reads exactly four bytes of payload.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    ///  遛猫行走状态
    /// </summary>
    public class GameMsg_C2S_CatWalk_Action : GameMsgBase
    {	
        public uint m_nActionID;

        public GameMsg_C2S_CatWalk_Action(uint ActionID)
            : base(GameMsgType.MSG_C2S_CatWalk_Action)
        {
            m_nActionID = ActionID;
        }

        // 序列化
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nActionID);
			return true;
        }
    }
}
