/*
 * Decodes a uint result code, then creates an ActivitySpriteHatchPool and passes it the same
 * buffer to read its map and record list. m_hatchPool is null until the first decode and is
 * replaced on each later one.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_GetActivitySpriteHatchPoolRes : GameMsgBase
    {

        public uint m_nMsgCode;
        public ActivitySpriteHatchPool m_hatchPool;

        public GameMsg_S2C_GetActivitySpriteHatchPoolRes()
            : base(GameMsgType.MSG_S2C_GetActivitySpriteHatchPoolRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_hatchPool = new ActivitySpriteHatchPool();
            m_hatchPool.doDecode(DataIn);
           
            return true;
        }

        public static GameMsg_S2C_GetActivitySpriteHatchPoolRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivitySpriteHatchPoolRes();
        }
    }
}
