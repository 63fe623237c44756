/*
 * Client dye-info request with no fields and no doEncode override, so only the message type
 * distinguishes it.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 请求装备染色信息
    /// </summary>
    public class GameMsg_C2S_Item_GetDiscolorInfo : GameMsgBase
    {
        public GameMsg_C2S_Item_GetDiscolorInfo() : base(GameMsgType.MSG_C2S_Item_GetDiscolorInfo)
        {

        }
    }
}
