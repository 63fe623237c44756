/*
 * Client-to-server message that starts gathering at a slot: doEncode writes the uint ID of the
 * thing being gathered, then the ushort slot index, and returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行蒐集动物
//[消息名称]MSG_C2S_SpriteGather
//[说明]进行蒐集动物
//[参数]
//==========================变量声明==========================
//$:uint:蒐集动物的ID
//$:ushort:坑位索引
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_SpriteGather : GameMsgBase
    {
        public uint m_nID;
        public ushort m_nPos;
        public GameMsg_C2S_SpriteGather()
            : base(GameMsgType.MSG_C2S_SpriteGather)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nID);
            DataOut.PutUShort(m_nPos);
            return true;
        }
    }
}
