/*
 * Server-to-client reply to opening the new-test box: doDecode reads a uint response code and a
 * byte of box openings left, then a ushort count and that many RewardItemElem entries, each
 * decoding itself. CreateMsg returns a new empty instance.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行新精灵测试的开箱响应
//[消息名称]MSG_S2C_Sprite_NewDoTestOpenBoxRes
//[说明]进行新精灵测试的开箱响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:byte:剩余开箱次数
//$:List:奖励：RewardItemElem
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_NewDoTestOpenBoxRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nLeftCount;
        /// <summary>
        /// Created with the object and never cleared, and doDecode only appends; with counts 2 and
        /// then 3 across two decodes on one instance, the list holds 5 rewards.
        /// </summary>
        public List<RewardItemElem> m_listItems = new List<RewardItemElem>();
        public GameMsg_S2C_Sprite_NewDoTestOpenBoxRes()
            : base(GameMsgType.MSG_S2C_Sprite_NewDoTestOpenBoxRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nLeftCount = DataIn.GetByte();
            ushort _listItemsCount = DataIn.GetUShort();
            for (int i = 0; i < _listItemsCount; ++i)
            {
                RewardItemElem _listItemsInfo = new RewardItemElem();
                _listItemsInfo.doDecode(DataIn);
                m_listItems.Add(_listItemsInfo);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Sprite_NewDoTestOpenBoxRes();
        }
    }
}
