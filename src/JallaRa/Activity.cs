/*
 * Defines activity messages: an empty request for the activities now open, its reply, and a
 * request for the cumulative login page. The reply decodes a ushort count followed by that many
 * ushort activity IDs.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    #region 获取当前开启的活动信息

    public class GameMsg_C2S_Activity_GetOpenInfo : GameMsgBase
    {
        public GameMsg_C2S_Activity_GetOpenInfo() : base(GameMsgType.MSG_C2S_Activity_GetOpenInfo)
        {

        }
        /// <summary>
        /// Writes no body; the message type alone makes up the request.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_Activity_GetOpenInfo : GameMsgBase
    {
        public ushort[] OpeningActiviesIds;

        public static GameMsg_S2C_Activity_GetOpenInfo CreateMsg()
        {
            return new GameMsg_S2C_Activity_GetOpenInfo();
        }
        public GameMsg_S2C_Activity_GetOpenInfo() : base(GameMsgType.MSG_S2C_Activity_GetOpenInfo)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort Num = DataIn.GetUShort();
            // The array is sized from the count, so a count of zero gives an empty array rather
            // than null.
            OpeningActiviesIds = new ushort[Num];
            for (int i = 0; i < Num; i++)
            {
                OpeningActiviesIds[i] = DataIn.GetUShort();
            }
            return true;
        }
    }

    #endregion

    #region 累计登陆-页面数据获取

    public class GameMsg_C2S_Activity_GetAcumLoginInfo : GameMsgBase
    {
        public GameMsg_C2S_Activity_GetAcumLoginInfo() : base(GameMsgType.MSG_C2S_Activity_GetAcumLoginInfo)
        {

        }
    }

    #endregion
}
