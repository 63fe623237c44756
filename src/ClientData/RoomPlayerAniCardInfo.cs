/*
 * Copies an action card's id, its requester and its target from an ExecuteActionInfo.
 */
using JallaRa;

namespace ClientData
{
	public class RoomPlayerAniCardInfo
	{
		public uint CardID; 
		public uint AskerID; 
		public uint RecvID;
		
		public void Serialize(ExecuteActionInfo info)
		{
			CardID = info.m_nActionID;
			AskerID = info.m_nRoleID;
			RecvID = info.m_nTargetRoleID;
		}
	}
}
