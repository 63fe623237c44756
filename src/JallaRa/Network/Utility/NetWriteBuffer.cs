using System;
using System.Text;

namespace JallaRa.Network.Utility
{
    /// <summary>
    /// Write side of the wire format, the mirror of NetReadBuffer: little-endian numbers, a string
    /// as a ushort byte count and its UTF-8 bytes. Grows as needed; data lives in [0, Length).
    /// </summary>
    public class NetWriteBuffer
    {
        private byte[] m_Buffer;
        private int m_nPostion;
        private int m_nLength;

        public NetWriteBuffer() : this(1024)
        {
        }

        public NetWriteBuffer(int capacity)
        {
            m_Buffer = new byte[Math.Max(16, capacity)];
        }

        public byte[] GetBuffer()
        {
            return m_Buffer;
        }

        /// <summary>
        /// Bytes written so far (the data end).
        /// </summary>
        public int Length
        {
            get { return m_nLength; }
        }

        public int getPostion()
        {
            return m_nPostion;
        }

        /// <summary>
        /// Moves the write position inside the written data, e.g. back to a size field.
        /// </summary>
        public void setPostion(int pos)
        {
            m_nPostion = Math.Max(0, Math.Min(pos, m_nLength));
        }

        /// <summary>
        /// Cuts the data at the given length.
        /// </summary>
        public void setLength(int length)
        {
            m_nLength = Math.Max(0, Math.Min(length, m_nLength));
            if (m_nPostion > m_nLength)
            {
                m_nPostion = m_nLength;
            }
        }

        public void Clear()
        {
            m_nPostion = 0;
            m_nLength = 0;
        }

        public byte[] ToArray()
        {
            byte[] bytes = new byte[m_nLength];
            Buffer.BlockCopy(m_Buffer, 0, bytes, 0, m_nLength);
            return bytes;
        }

        private int Reserve(int count)
        {
            int need = m_nPostion + count;
            if (need > m_Buffer.Length)
            {
                Array.Resize(ref m_Buffer, Math.Max(need, m_Buffer.Length * 2));
            }
            int pos = m_nPostion;
            m_nPostion = need;
            if (m_nPostion > m_nLength)
            {
                m_nLength = m_nPostion;
            }
            return pos;
        }

        public void PutByte(byte value)
        {
            m_Buffer[Reserve(1)] = value;
        }

        public void PutBool(bool value)
        {
            PutByte(value ? (byte)1 : (byte)0);
        }

        public void PutUShort(ushort value)
        {
            int p = Reserve(2);
            m_Buffer[p] = (byte)value;
            m_Buffer[p + 1] = (byte)(value >> 8);
        }

        public void PutShort(short value)
        {
            PutUShort((ushort)value);
        }

        public void PutUInt(uint value)
        {
            int p = Reserve(4);
            m_Buffer[p] = (byte)value;
            m_Buffer[p + 1] = (byte)(value >> 8);
            m_Buffer[p + 2] = (byte)(value >> 16);
            m_Buffer[p + 3] = (byte)(value >> 24);
        }

        public void PutInt(int value)
        {
            PutUInt((uint)value);
        }

        public void PutUInt64(ulong value)
        {
            PutUInt((uint)value);
            PutUInt((uint)(value >> 32));
        }

        public void PutInt64(long value)
        {
            PutUInt64((ulong)value);
        }

        public void PutFloat(float value)
        {
            PutInt(BitConverter.SingleToInt32Bits(value));
        }

        /// <summary>
        /// A ushort byte count, then the UTF-8 bytes; null goes out as an empty string.
        /// </summary>
        public void PutString(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            if (bytes.Length > ushort.MaxValue)
            {
                throw new ArgumentException("NetWriteBuffer: string longer than 65535 bytes");
            }
            PutUShort((ushort)bytes.Length);
            PutBytes(bytes);
        }

        /// <summary>
        /// The bytes as they are, without a count.
        /// </summary>
        public void PutBytes(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return;
            }
            Buffer.BlockCopy(bytes, 0, m_Buffer, Reserve(bytes.Length), bytes.Length);
        }
    }
}
