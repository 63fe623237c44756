/*
 * Server-to-client reply to opening an underworld reward box: doDecode reads a uint result code, a
 * byte count of picks left, then a ushort-prefixed list of RewardItemElem, each of which decodes
 * itself. CreateMsg returns a new empty instance.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行冥界奖励开箱响应
//[消息名称]MSG_S2C_Sprite_DestinyOpenBoxRes
//[说明]进行冥界奖励开箱响应
//[参数]
//==========================变量声明==========================
//$:uint:响应码
//$:byte:剩余选物次数
//$:List:奖励：RewardItemElem
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_DestinyOpenBoxRes : GameMsgBase
    {
        public uint m_nRes;
        public byte m_nLeftCount;
        /// <summary>
        /// Allocated with the object and only appended to by doDecode, so decoding twice into one
        /// instance keeps both sets of rewards; a count of 0 adds nothing.
        /// </summary>
        public List<RewardItemElem> m_listItems = new List<RewardItemElem>();
        public GameMsg_S2C_Sprite_DestinyOpenBoxRes()
            : base(GameMsgType.MSG_S2C_Sprite_DestinyOpenBoxRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetUInt();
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
            return new GameMsg_S2C_Sprite_DestinyOpenBoxRes();
        }
    }
}
