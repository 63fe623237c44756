/*
 * Passes two item discolor responses from the server to optional callbacks, using the same
 * register, claim and dispatch steps as other processors. Its IMsgProcesser members are explicit,
 * so they are reachable only through an IMsgProcesser reference.
 */
using System;
using JallaRa;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    public class DiscolorProgresser : IMsgProcesser
    {
		/// <summary>
		/// 装备染色列表同步
		/// </summary>
		public Action<GameMsg_S2C_Item_UpdateDiscolorRes> SyncDiscolorListHandler;
		/// <summary>
		/// 染料配比的服务器返回
		/// </summary>
		public Action<GameMsg_S2C_Item_GetDiscolorInfoRes> SynchDiscolorInfoHandler;
		

        /// <summary>
        /// Claims every id from 0x3600 to 0x36FF; for example, 0x3612 &amp; 0xFF00 gives 0x3600.
        /// </summary>
        bool IMsgProcesser.ContainsMsgProcesser(ushort msgId)
        {
            return (msgId & 0xFF00) == 0x3600;
        }

        /// <summary>
        /// Any other type in that block matches neither branch and is dropped without the warning
        /// the dance-party processor logs.
        /// </summary>
        void IMsgProcesser.DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_S2C_Item_UpdateDiscolorRes)
            {
                if (null != SyncDiscolorListHandler)
                {
                    SyncDiscolorListHandler(msg as GameMsg_S2C_Item_UpdateDiscolorRes);
                }
            }
			else if (msg.Type == GameMsgType.MSG_S2C_Item_GetDiscolorInfoRes)
			{
				if(null != SynchDiscolorInfoHandler)
				{
					SynchDiscolorInfoHandler(msg as GameMsg_S2C_Item_GetDiscolorInfoRes);
				}
			}
        }

        void IMsgProcesser.RegMsgConstruct()
        {
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_UpdateDiscolorRes, GameMsg_S2C_Item_UpdateDiscolorRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_GetDiscolorInfoRes, GameMsg_S2C_Item_GetDiscolorInfoRes.CreateMsg);
        }
    }
}
