/*
 * Client request inviting players: doEncode writes the invite type as a byte, the list count as a
 * ushort, then each id as a uint, so ids 5 and 9 give type, 2, 5, 9.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public class GameMsg_C2S_InvitePlayer : GameMsgBase
	{
		public ERoomInviteType mInviteType;
		public List<uint> mInviteList = new List<uint>();

		public GameMsg_C2S_InvitePlayer():base(GameMsgType.MSG_C2S_InvitePlayer)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte((byte)mInviteType);
			DataOut.PutUShort((ushort)mInviteList.Count);
			for(int i=0;i<mInviteList.Count;i++)
			{
				DataOut.PutUInt(mInviteList[i]);
			}

			return true;
		}
	}
}
