/*
 * Client-to-server message that uses a sprite growth item; its body is the item's uint type number
 * from m_nTypeID, written once by doEncode, which then returns true.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 使用精灵成长道具
//[消息名称]MSG_C2S_UseSpriteItem
//[说明]使用精灵成长道具
//[参数]
//==========================变量声明==========================
//$:uint:成长道具编号
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_UseSpriteItem : GameMsgBase
    {
        public uint m_nTypeID;
        public GameMsg_C2S_UseSpriteItem()
            : base(GameMsgType.MSG_C2S_UseSpriteItem)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTypeID);
            return true;
        }
    }
}
