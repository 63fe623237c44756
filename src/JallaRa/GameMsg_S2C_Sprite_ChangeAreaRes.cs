/*
 * Server-to-client message about an area change: doDecode reads the byte area index, the uint role
 * ID, then the X, Y and Z floats, and CreateMsg returns a new empty instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行地图区域转换响应
//[消息名称]MSG_S2C_Sprite_ChangeAreaRes
//[说明]进行地图区域转换响应
//[参数]
//==========================变量声明==========================
//$:byte:区域索引
//$:uint:玩家ID
//$:float:坐标X
//$:float:坐标Y
//$:float:坐标Z
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_ChangeAreaRes : GameMsgBase
    {
        public byte m_nAreaID;
        public uint m_nRoleID;
        public float m_PosX;
        public float m_PosY;
        public float m_PosZ;
        public GameMsg_S2C_Sprite_ChangeAreaRes()
            : base(GameMsgType.MSG_S2C_Sprite_ChangeAreaRes)
        {
        }
		/// 解析消息体
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nAreaID = DataIn.GetByte();
            // Unlike the client request, this message has a role ID between the area index and the
            // coordinates, so the two layouts cannot be swapped for each other.
            m_nRoleID = DataIn.GetUInt();
            m_PosX = DataIn.GetFloat();
            m_PosY = DataIn.GetFloat();
            m_PosZ = DataIn.GetFloat();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Sprite_ChangeAreaRes();
        }
    }
}
