/*
 * Decodes the reply to a batch star avenue reward: a uint result code, then normal and luxury
 * level lists, each a ushort count followed by that many bytes.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_Activity_StarAvenueBatchRewardRes : GameMsgBase
    {	
		public uint m_nMsgCode;
		public List<byte> m_setNormalLevel;
		public List<byte> m_setLuxuryLevel;
        public GameMsg_S2C_Activity_StarAvenueBatchRewardRes()
            : base(GameMsgType.MSG_S2C_Activity_StarAvenueBatchRewardRes)
        {
        }

		// 反序列化
        public override bool doDecode(NetReadBuffer DataIn)
        {
			// A null buffer returns false without setting any field. Otherwise each list is
			// created with its read count as capacity and replaces any earlier list.
			if(null !=  DataIn){
				m_nMsgCode = DataIn.GetUInt();
				
				ushort count = DataIn.GetUShort();
				m_setNormalLevel = new List<byte>(count);
				for(int i=0, iMax=count; i<iMax; i++){
					m_setNormalLevel.Add(DataIn.GetByte());
				}
				
				count = DataIn.GetUShort();
				m_setLuxuryLevel = new List<byte>(count);
				for(int i=0, iMax=count; i<iMax; i++){
					m_setLuxuryLevel.Add(DataIn.GetByte());
				}
				
				return true;
			}
			
			return false;
        }
		
		/// <summary>
		/// Returns the instance typed as GameMsgBase, unlike most factories in this set, which
		/// return the concrete class.
		/// </summary>
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_Activity_StarAvenueBatchRewardRes();
		}
    }
}
