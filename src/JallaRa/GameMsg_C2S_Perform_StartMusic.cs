/*
 * Starts one track. The request encodes a short album ID, a byte order ID and a ushort-counted
 * list of uint key and byte value pairs. The reply decodes a uint result code followed by a
 * ushort-counted array of uint IDs.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 演奏会开始一曲消息
    /// </summary>
    public class GameMsg_C2S_Perform_StartMusic : GameMsgBase
    {
        short m_nAlbumID;
        byte m_nOrderID;
        Dictionary<uint, byte> m_mapAssistPlayer;

        public GameMsg_C2S_Perform_StartMusic(short albumID, byte orderID, Dictionary<uint, byte> mapAssistPlayer) : base(GameMsgType.MSG_C2S_Perform_StartMusic)
        {
            m_nAlbumID = albumID;
            m_nOrderID = orderID;
            m_mapAssistPlayer = mapAssistPlayer;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutShort(m_nAlbumID);
            DataOut.PutByte(m_nOrderID);
            // The map count is cast to ushort and written before the pairs, the pairs go out in
            // the dictionary's enumeration order, and a null map throws here.
            DataOut.PutUShort((ushort)m_mapAssistPlayer.Count);
            foreach (var kv in m_mapAssistPlayer)
            {
                DataOut.PutUInt(kv.Key);
                DataOut.PutByte(kv.Value);
            }
            return true;
        }
    }

    /// <summary>
    /// 演奏会开始一曲回应
    /// </summary>
    public class GameMsg_S2C_Perform_StartMusicRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint[] m_setAssistPlayer;

        public GameMsg_S2C_Perform_StartMusicRes() : base(GameMsgType.MSG_S2C_Perform_StartMusicRes)
        {
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // The ID array is read after the result code and is built whatever the code's value.
            ushort IDCount = DataIn.GetUShort();
            m_setAssistPlayer = new uint[IDCount];
            for (int i = 0; i < IDCount; i++)
            {
                m_setAssistPlayer[i] = DataIn.GetUInt();
            }
            return true;
        }
        
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Perform_StartMusicRes();
        }
    }
}
