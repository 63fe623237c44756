/*
 * Server wedding-start success reply. doDecode reads a single uint into marryData, and CreateMsg
 * creates the instance.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_S2C_StartWeddingSuc : GameMsgBase
	{
		public GameMsg_S2C_StartWeddingSuc() 
			: base(GameMsgType.MSG_S2C_StartWeddingSuc)
		{}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			marryData = DataIn.GetUInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_StartWeddingSuc();
		}	

		public uint marryData;
	}	
}
