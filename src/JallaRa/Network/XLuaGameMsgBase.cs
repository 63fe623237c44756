using System;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    /// <summary>
    /// Base of every message. On the wire a message is a frame: a ushort size that counts the
    /// whole frame (its 4-byte header too), the ushort message id, then the body that doEncode
    /// writes and doDecode reads.
    /// </summary>
    public class XLuaGameMsgBase
    {
        protected UInt16 m_msgId;
        protected int m_nSize;

        public XLuaGameMsgBase(UInt16 msgId)
        {
            m_msgId = msgId;
        }

        public UInt16 MsgId
        {
            get
            {
                return m_msgId;
            }
        }

        /// <summary>
        /// The size of the received frame, header included.
        /// </summary>
        public void SetSize(int size)
        {
            m_nSize = size;
        }

        /// <summary>
        /// Reads the body; the header has been read already.
        /// </summary>
        public bool decodeMessage(NetReadBuffer DataIn)
        {
            return doDecode(DataIn);
        }

        /// <summary>
        /// Appends the whole frame (header and body) at the buffer's position. On failure, or
        /// when the frame would not fit its ushort size, nothing is left written.
        /// </summary>
        public bool encodeMessage(NetWriteBuffer DataOut)
        {
            int start = DataOut.getPostion();
            DataOut.PutUShort(0);
            DataOut.PutUShort(m_msgId);

            int size = 0;
            if (doEncode(DataOut))
            {
                size = DataOut.getPostion() - start;
            }

            if (size < 4 || size > UInt16.MaxValue)
            {
                DataOut.setPostion(start);
                DataOut.setLength(start);
                return false;
            }

            DataOut.setPostion(start);
            DataOut.PutUShort((UInt16)size);
            DataOut.setPostion(start + size);
            m_nSize = size;
            return true;
        }

        public virtual bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }

        public virtual bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
}
