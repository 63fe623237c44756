/*
 * Holds a request to enter a zone by byte location, a request to fetch another player's info by
 * uint role id, and the reply that hands all of its decoding to a COtherRoleInfo.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 客户端请求进入分区
    /// </summary>
    public class GameMsg_C2S_EnterZone : GameMsgBase
    {
        // 请求的分区位置
        public byte m_nLocation;

        public GameMsg_C2S_EnterZone()
            : base(GameMsgType.MSG_C2S_EnterZone)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nLocation);
            return true;
        }
    }

	public class GameMsg_C2S_GetPlayerInfo: GameMsgBase
	{
		public uint m_nRoleID;

		public GameMsg_C2S_GetPlayerInfo()
			: base(GameMsgType.MSG_C2S_GetRoleInfo)
		{
			m_nRoleID = 0;
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// A null buffer skips the write, but the method still reports success.
			if (null != DataOut)
			{
				DataOut.PutUInt(m_nRoleID);

			}
			return true;
		}
	}

	public class GameMsg_S2C_GetPlayerInfoRes : GameMsgBase
	{
		public COtherRoleInfo m_Info = new COtherRoleInfo();
		public GameMsg_S2C_GetPlayerInfoRes()
			: base(GameMsgType.MSG_S2C_GetRoleInfo)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Returns false only when the buffer or the info object is null. Otherwise the result
			// of m_Info.doDecode is ignored and true is returned.
			if (null != DataIn && null != m_Info)
			{
				m_Info.doDecode(DataIn);
				return true;
			}
			return false;

		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetPlayerInfoRes();
		}
	}
}
