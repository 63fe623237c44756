/*
 * Decodes per-role taiko results. A 16-bit count is followed by entries of a 32-bit role ID and a
 * one-byte grade, which the inline note gives as 0 normal, 1 miss, 2 good and 3 perfect.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_SyncTaikoInfo : GameMsgBase
    {
        public Dictionary<uint /*role id*/ ,byte /* 0 = normal 1= miss;2 =good;3 = perfect */> m_mapRoleTaiko = new Dictionary<uint, byte>();

        public GameMsg_S2C_SyncTaikoInfo()
            :base(GameMsgType.MSG_S2C_SyncTaikoInfo)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort size = DataIn.GetUShort();
            for(int i =0; i< size; ++i)
            {
                // The role ID is read before the grade. A role that appears twice keeps its last
                // grade, and the dictionary persists across decodes of the same instance.
                m_mapRoleTaiko[DataIn.GetUInt()] = DataIn.GetByte();
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncTaikoInfo();
        }

    }
}
