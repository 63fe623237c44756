/*
 * Rename request for a clothing group: a byte group ID, the same width as
 * ClothGroupInfo.m_nGroupID, then the new name string.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class GameMsg_C2S_Item_RenameClothGroup : GameMsgBase
    {
        #region  定义
        public GameMsg_C2S_Item_RenameClothGroup() : base(GameMsgType.MSG_C2S_Item_RenameClothGroup) { }
        public byte m_nGroupID;
        public string m_strName;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nGroupID);
            DataOut.PutString(m_strName);
            return true;
        }

        #endregion 定义
    }
}
