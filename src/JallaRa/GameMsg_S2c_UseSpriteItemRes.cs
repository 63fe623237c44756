/*
 * Server-to-client reply to using a growth item: doDecode reads a uint response code, then creates
 * a SpriteGrowUp and lets it decode its own fields. CreateMsg returns a new empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 使用精灵成长道具响应
//[消息名称]MSG_S2C_UseSpriteItemRes
//[说明]使用精灵成长道具响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:SpriteGrowUp:精灵培养道具对象
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_UseSpriteItemRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public SpriteGrowUp m_rGrowUp;
        public GameMsg_S2C_UseSpriteItemRes()
            : base(GameMsgType.MSG_S2C_UseSpriteItemRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // A new object is made on each decode, so the growth data never mixes with an earlier
            // read.
            m_rGrowUp = new SpriteGrowUp();
            m_rGrowUp.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UseSpriteItemRes();
        }
    }
}
