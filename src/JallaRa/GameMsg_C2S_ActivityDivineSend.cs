/*
 * Builds the request that gives an item to a friend: the friend ID goes out as an unsigned int,
 * followed by the item element.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    public class GameMsg_C2S_ActivityDivineSend : GameMsgBase
    {
        public uint m_nFriendID;
        public RewardItemElem m_sendInfo;

        public GameMsg_C2S_ActivityDivineSend(uint friendId, uint itemId, uint count, int matune) : base(GameMsgType.MSG_C2S_ActivityDivineSend) 
        {
            m_nFriendID = friendId;
            m_sendInfo = new RewardItemElem() { m_nItemID = itemId, m_nCount = count, m_nMatune = matune };
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nFriendID);
            // The field layout from here on is whatever RewardItemElem.doEncode writes.
            m_sendInfo.doEncode(DataOut);
            return true;
        }
    }
}
