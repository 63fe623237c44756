/*
 * Keeps a GameMsgType and the base class's numeric m_msgId in step: setting Type also writes its
 * UInt16 value, and both constructors go through it.
 */
using System;
 

namespace JallaRa.Network
{
	public class GameMsgBase : XLuaGameMsgBase
	{
		GameMsgType m_nMsgType;

		public GameMsgType Type
		{
			get
			{
				return m_nMsgType;
			}

			set 
			{
				m_nMsgType = value;
                m_msgId = (UInt16)value;
			}
		}

		public GameMsgBase( GameMsgType MsgType ) : base((UInt16)MsgType) { 
			Type = MsgType;
		}

		public GameMsgBase( int MsgType ) : this((GameMsgType)MsgType) {
		}

		
	} 
} 
