/*
 * Client-to-server message that moves the player to another map area: doEncode writes the byte
 * area index and then the X, Y and Z floats, in that order.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

// 进行地图区域转换
//[消息名称]MSG_C2S_Sprite_ChangeArea
//[说明]进行地图区域转换
//[参数]
//==========================变量声明==========================
//$:byte:区域索引
//$:float:坐标X
//$:float:坐标Y
//$:float:坐标Z
//==========================变量声明==========================
//[备注]

namespace JallaRa
{
    public class GameMsg_C2S_Sprite_ChangeArea : GameMsgBase
    {
        public byte m_nAreaID;
        public float m_PosX;
        public float m_PosY;
        public float m_PosZ;
        public GameMsg_C2S_Sprite_ChangeArea()
            : base(GameMsgType.MSG_C2S_Sprite_ChangeArea)
        {
        }
		/// 填写消息体
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nAreaID);
            // The coordinates follow the area byte in X, Y, Z order; any unset field is sent as 0,
            // the C# default.
            DataOut.PutFloat(m_PosX);
            DataOut.PutFloat(m_PosY);
            DataOut.PutFloat(m_PosZ);
            return true;
        }
    }
}
