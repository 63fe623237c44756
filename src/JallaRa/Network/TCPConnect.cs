using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading.Tasks;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    /// <summary>
    /// The TCP connection to the game server. SendMessage encodes a message's frame into the send
    /// buffer; TrySendMsg, called once a frame from CGameClient.Update, first takes the finished
    /// connect and receive operations (the socket works in the background, the results are
    /// handled here, on the main thread), then writes the pending frames. Received bytes go to
    /// MsgMap.HandleMsg, which queues the decoded messages for the next ProcessMsg; connect and
    /// disconnect reach ConnectMsgProcesser as GameMsg_Connect and GameMsg_Disconnect.
    /// </summary>
    public class TCPConnect
    {
        /// <summary>
        /// Milliseconds that the last successful connect took; read and reset by its reporter.
        /// </summary>
        public static long connetTime;

        // Room for a whole frame (at most 65535 bytes) behind a partly received one.
        protected const int RECV_BUFFER_SIZE = 128 * 1024;

        protected Socket m_CliSocket;
        protected NetReadBuffer m_Readbuffer;
        protected NetWriteBuffer m_Writebuffer;
        protected bool m_bConnecting;
        protected string m_strServer;
        protected int m_nPort;

        private IAsyncResult m_ConnectResult;
        private IAsyncResult m_RecvResult;
        private Stopwatch m_ConnectWatch = new Stopwatch();

        public bool IsConnected
        {
            get
            {
                return m_CliSocket != null && !m_bConnecting && m_CliSocket.Connected;
            }
        }

        /// <summary>
        /// Makes a fresh, unconnected socket and empty buffers.
        /// </summary>
        public void InitServerConnect()
        {
            ReinitSocket();
        }

        /// <summary>
        /// Starts connecting; the result arrives as a GameMsg_Connect. A connection already open
        /// or being opened is dropped first.
        /// </summary>
        public void Connect(string server, int port)
        {
            if (m_CliSocket == null || m_bConnecting || m_CliSocket.Connected)
            {
                ReinitSocket();
            }

            m_strServer = server;
            m_nPort = port;
            m_bConnecting = true;
            m_ConnectWatch.Restart();

            try
            {
                m_ConnectResult = m_CliSocket.BeginConnect(server, port, null, null);
            }
            catch (Exception ex)
            {
                // Reported like any failed connect, from the next TrySendMsg.
                CSingleton<CTrace>.Singleton.error("Connect {0}:{1} failed. exception = {2}", server, port, ex.Message);
                m_ConnectResult = Task.FromException(ex);
            }
        }

        /// <summary>
        /// Connects again to the last server.
        /// </summary>
        public void ReConnect()
        {
            Connect(m_strServer, m_nPort);
        }

        /// <summary>
        /// Closes the connection on the game's own wish: no GameMsg_Disconnect is posted, as that
        /// message starts the reconnect.
        /// </summary>
        public void Disconnect()
        {
            ReinitSocket();
        }

        /// <summary>
        /// Appends the message's frame to the send buffer; TrySendMsg writes it out.
        /// </summary>
        public void SendMessage(XLuaGameMsgBase msg)
        {
            if (msg == null)
            {
                return;
            }

            if (m_Writebuffer == null || (!m_bConnecting && !IsConnected))
            {
                CSingleton<CTrace>.Singleton.warn("SendMessage while not connected, msg id = {0}", msg.MsgId);
                return;
            }

            if (!msg.encodeMessage(m_Writebuffer))
            {
                CSingleton<CTrace>.Singleton.error("Encode message failed, msg id = {0}", msg.MsgId);
            }
        }

        public void TrySendMsg()
        {
            TakeFinishedOperations();

            if (m_Writebuffer == null || m_Writebuffer.Length == 0 || !IsConnected)
            {
                return;
            }

            try
            {
                byte[] data = m_Writebuffer.GetBuffer();
                int length = m_Writebuffer.Length;
                int sent = 0;
                while (sent < length)
                {
                    sent += m_CliSocket.Send(data, sent, length - sent, SocketFlags.None);
                }
                m_Writebuffer.Clear();
            }
            catch (Exception ex)
            {
                CSingleton<CTrace>.Singleton.error("Send failed. exception = {0}", ex.Message);
                ReinitSocket();
                PostDisconnectMsg();
            }
        }

        private void TakeFinishedOperations()
        {
            if (m_ConnectResult != null && m_ConnectResult.IsCompleted)
            {
                IAsyncResult ar = m_ConnectResult;
                m_ConnectResult = null;
                ConnectCallback(ar);
            }

            while (m_RecvResult != null && m_RecvResult.IsCompleted)
            {
                IAsyncResult ar = m_RecvResult;
                m_RecvResult = null;
                ReceiveCallback(ar);
            }
        }

        /// <summary>
        /// Closes the socket without telling anyone, and starts over with a new one and empty
        /// buffers. Operations still running on the old socket are forgotten.
        /// </summary>
        protected void ReinitSocket()
        {
            m_bConnecting = false;
            m_ConnectResult = null;
            m_RecvResult = null;

            if (m_CliSocket != null)
            {
                try
                {
                    if (m_CliSocket.Connected)
                    {
                        m_CliSocket.Shutdown(SocketShutdown.Both);
                    }
                }
                catch (Exception)
                {
                }
                m_CliSocket.Close();
            }

            m_CliSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_CliSocket.NoDelay = true;

            if (m_Readbuffer == null)
            {
                m_Readbuffer = new NetReadBuffer(RECV_BUFFER_SIZE);
            }
            m_Readbuffer.setPostion(0);
            m_Readbuffer.setMaxDataPostion(0);

            if (m_Writebuffer == null)
            {
                m_Writebuffer = new NetWriteBuffer();
            }
            m_Writebuffer.Clear();
        }

        /// <summary>
        /// Starts reading into the free room after the received data.
        /// </summary>
        protected void BeginRecv()
        {
            try
            {
                m_RecvResult = m_CliSocket.BeginReceive(m_Readbuffer.GetBuffer(), m_Readbuffer.getMaxDataPostion(),
                    m_Readbuffer.freeSpace(), SocketFlags.None, null, null);
            }
            catch (Exception ex)
            {
                CSingleton<CTrace>.Singleton.error("BeginReceive failed. exception = {0}", ex.Message);
                ReinitSocket();
                PostDisconnectMsg();
            }
        }

        protected virtual void PostDisconnectMsg()
        {
            CSingleton<CGameClient>.Singleton.msgQueue.Enqueue(new GameMsg_Disconnect());
        }

        public virtual void ConnectCallback(IAsyncResult ar)
        {
            if (!ar.IsCompleted) return;
            m_bConnecting = false;
            try
            {
                m_CliSocket.EndConnect(ar);
            }
            catch (Exception ex)
            {
                CSingleton<CTrace>.Singleton.error("Connect callback failed. exception = {0}", ex.Message);
                ReinitSocket();
            }

            bool connected = m_CliSocket.Connected;
            if (connected)
            {
                connetTime = m_ConnectWatch.ElapsedMilliseconds;
            }

            CSingleton<CGameClient>.Singleton.msgQueue.Enqueue(new GameMsg_Connect(connected));
            if (connected)
            {
                CSingleton<CTrace>.Singleton.debug("connect success");
                BeginRecv();
            }
            else
            {
                CSingleton<CTrace>.Singleton.debug("connect failed");
            }
        }

        protected virtual void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                int receiveLength = m_CliSocket.EndReceive(ar);
                // Zero bytes: the server closed the connection.
                if (receiveLength == 0)
                {
                    ReinitSocket();
                    PostDisconnectMsg();
                }
                else
                {
                    m_Readbuffer.setMaxDataPostion(m_Readbuffer.getMaxDataPostion() + receiveLength);
                    CSingleton<CGameClient>.Singleton.msgMap.HandleMsg(m_Readbuffer);
                    m_Readbuffer.Settle();
                    BeginRecv();
                }
            }
            catch (Exception ex)
            {
                CSingleton<CTrace>.Singleton.error("ReceiveCallback failed. exception = {0}, stack trace = \n{1}", ex.Message, ex.StackTrace);
                ReinitSocket();
                PostDisconnectMsg();
            }
        }
    }
}
