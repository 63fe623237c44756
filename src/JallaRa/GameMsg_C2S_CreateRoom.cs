#region <文件信息>
/****************************************************
    文件：GameMsg_C2S_CreateRoom.cs
    日期：2017/9/14
    功能：创建房间请求
*****************************************************/
#endregion

using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 创建房间请求
    /// </summary>
    public class GameMsg_C2S_CreateRoom : GameMsgBase
    {
        /// <summary>
        /// Created here so doEncode can run without the caller first assigning m_info; callers fill
        /// in its fields instead.
        /// </summary>
        public CreateRoomInfo		m_info = new CreateRoomInfo();
        //括容接口
        public GameMsg_C2S_CreateRoom()
            : base(GameMsgType.MSG_C2S_CreateRoom)
        {

        }
        /// <summary>
        /// Writes only the CreateRoomInfo payload. The message type goes to the base constructor,
        /// and the body layout is whatever CreateRoomInfo.doEncode produces.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_info.doEncode(DataOut);
            return true;
        }
    }

    /// <summary>
    /// 创建房间成功回复
    /// </summary>
    public class GameMsg_S2C_CreateRoomSuc : GameMsgBase
    {
        /// <summary>
        /// Created up front because doDecode decodes into this instance rather than replacing it.
        /// </summary>
        public RoomInfo m_RoomInfo = new RoomInfo();
		//括容接口
		public GameMsg_S2C_CreateRoomSuc()
			: base(GameMsgType.MSG_S2C_CreateRoomSuc)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoomInfo.doDecode(DataIn);
            return true;
        }
        /// <summary>
        /// Returns a new message on each call, so each decode starts from a fresh RoomInfo whose
        /// lists are empty.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CreateRoomSuc();
        }
    }

    /// <summary>
    /// 创建房间失败回复
    /// </summary>
    public class GameMsg_S2C_CreateRoomFail : GameMsgBase
    {
		public ECreateRoomRes m_nError;
		//括容接口
		public GameMsg_S2C_CreateRoomFail()
			: base(GameMsgType.MSG_S2C_CreateRoomFail)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
        {
            // The error arrives as a single byte and is cast directly, so a byte value with no
            // named ECreateRoomRes member still becomes that numeric enum value.
            m_nError = (ECreateRoomRes)DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CreateRoomFail();
        }
    }

	/// <summary>
	/// 进入房间请求
	/// </summary>
	public class GameMsg_C2S_EnterRoom :GameMsgBase
	{
		public uint				m_nRoomID;
		/// <summary>
		/// Starts as an empty string so doEncode never hands PutString a null unless a caller
		/// assigns one.
		/// </summary>
		public string			m_strRoomPwd = "";
		public GameMsg_C2S_EnterRoom()
			:base(GameMsgType.MSG_C2S_EnterRoom)
		{

		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nRoomID);
			DataOut.PutString(m_strRoomPwd);
			return true;
		}
	};
	/// <summary>
	/// 进入房间失败回复
	/// </summary>
	public class GameMsg_S2C_EnterRoomFail : GameMsgBase
    {
		public EEnterRoomRes m_nError;
		//括容接口
		public GameMsg_S2C_EnterRoomFail()
			: base(GameMsgType.MSG_S2C_EnterRoomFail)
		{

		}

		public override bool doDecode(NetReadBuffer DataIn)
        {
            // Uses the same single-byte cast as the create-room failure, here into EEnterRoomRes.
            m_nError = (EEnterRoomRes)DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterRoomFail();
        }
    }
}
