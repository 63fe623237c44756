using System;
using System.Text;

namespace JallaRa.Network.Utility
{
    /// <summary>
    /// Read side of the wire format. Numbers are little-endian (the order NetWriteBuffer writes);
    /// a string is a ushort byte count followed by that many UTF-8 bytes, no terminator. Data
    /// lives in [0, maxDataPostion); reading starts at the position and never goes past the data
    /// end.
    /// </summary>
    public class NetReadBuffer
    {
        private byte[] m_Buffer;
        private int m_nPostion;
        private int m_nMaxDataPostion;

        /// <summary>
        /// An empty buffer of the given capacity; a socket fills it at getMaxDataPostion().
        /// </summary>
        public NetReadBuffer(int capacity)
        {
            m_Buffer = new byte[capacity];
        }

        /// <summary>
        /// A buffer holding the given bytes, read from the start.
        /// </summary>
        public NetReadBuffer(byte[] data)
        {
            m_Buffer = data ?? new byte[0];
            m_nMaxDataPostion = m_Buffer.Length;
        }

        public byte[] GetBuffer()
        {
            return m_Buffer;
        }

        public int getPostion()
        {
            return m_nPostion;
        }

        public void setPostion(int pos)
        {
            m_nPostion = Math.Max(0, Math.Min(pos, m_nMaxDataPostion));
        }

        public int getMaxDataPostion()
        {
            return m_nMaxDataPostion;
        }

        public void setMaxDataPostion(int pos)
        {
            m_nMaxDataPostion = Math.Max(0, Math.Min(pos, m_Buffer.Length));
            if (m_nPostion > m_nMaxDataPostion)
            {
                m_nPostion = m_nMaxDataPostion;
            }
        }

        /// <summary>
        /// Bytes not read yet.
        /// </summary>
        public int remaining()
        {
            return m_nMaxDataPostion - m_nPostion;
        }

        /// <summary>
        /// Free room after the data end, where the next received bytes go.
        /// </summary>
        public int freeSpace()
        {
            return m_Buffer.Length - m_nMaxDataPostion;
        }

        /// <summary>
        /// Moves the unread bytes to the front, so a partly received frame waits at position 0
        /// and the room after it takes the next read.
        /// </summary>
        public void Settle()
        {
            int left = remaining();
            if (left > 0 && m_nPostion > 0)
            {
                Buffer.BlockCopy(m_Buffer, m_nPostion, m_Buffer, 0, left);
            }
            m_nPostion = 0;
            m_nMaxDataPostion = left;
        }

        // Reading past the data end yields zeros and stops at the end, so a decoder that wants
        // more than its frame holds leaves the position off the frame's end, which MsgMap reports.
        private int Take(int count)
        {
            int pos = m_nPostion;
            m_nPostion = Math.Min(m_nPostion + Math.Max(0, count), m_nMaxDataPostion);
            return pos;
        }

        private byte At(int index)
        {
            return index < m_nMaxDataPostion ? m_Buffer[index] : (byte)0;
        }

        public byte GetByte()
        {
            return At(Take(1));
        }

        public bool GetBool()
        {
            return GetByte() != 0;
        }

        public ushort GetUShort()
        {
            int p = Take(2);
            return (ushort)(At(p) | (At(p + 1) << 8));
        }

        public short GetShort()
        {
            return (short)GetUShort();
        }

        public uint GetUInt()
        {
            int p = Take(4);
            return (uint)(At(p) | (At(p + 1) << 8) | (At(p + 2) << 16) | (At(p + 3) << 24));
        }

        public int GetInt()
        {
            return (int)GetUInt();
        }

        public ulong GetUInt64()
        {
            ulong low = GetUInt();
            ulong high = GetUInt();
            return low | (high << 32);
        }

        public long GetInt64()
        {
            return (long)GetUInt64();
        }

        public float GetFloat()
        {
            return BitConverter.Int32BitsToSingle(GetInt());
        }

        /// <summary>
        /// A ushort byte count, then the UTF-8 bytes.
        /// </summary>
        public string GetPerfixString()
        {
            int len = GetUShort();
            int p = Take(len);
            return Encoding.UTF8.GetString(m_Buffer, p, m_nPostion - p);
        }

        /// <summary>
        /// The same layout as GetPerfixString (the writer's PutString).
        /// </summary>
        public string GetUTF8String()
        {
            return GetPerfixString();
        }

        /// <summary>
        /// A ushort byte count, then the bytes; null when the count is 0.
        /// </summary>
        public byte[] GetFixLenBytes()
        {
            int len = GetUShort();
            if (len == 0)
            {
                return null;
            }
            byte[] bytes = new byte[len];
            int p = Take(len);
            Buffer.BlockCopy(m_Buffer, p, bytes, 0, m_nPostion - p);
            return bytes;
        }
    }
}
