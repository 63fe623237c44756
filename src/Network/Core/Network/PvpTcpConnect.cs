/*
 * Adapts the base TCP connection to CPVPGameClient. Connect and disconnect outcomes become
 * GameMsg_Connect and GameMsg_Disconnect entries in the client's queue, and received bytes are
 * parsed by the client's message map. Each successful receive extends the read buffer, handles it,
 * settles it and starts the next receive, so reading continues as a chain. The chain stops on a
 * zero-length read or any exception, and both reset the socket and post a disconnect.
 */
using System;
using System.Net.Sockets;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Network.Core.Network
{
    public class PvpTcpConnect : TCPConnect
    {
        protected override void PostDisconnectMsg()
        {
            GameMsgBase gameMsgBase = new GameMsg_Disconnect();
            CSingleton<CPVPGameClient>.Singleton.msgQueue.Enqueue(gameMsgBase);
        }
        
        public override void ConnectCallback(IAsyncResult ar)
        {
            // An incomplete result returns without queuing anything.
            if (!ar.IsCompleted) return;
            this.m_bConnecting = false;
            try
            {
                this.m_CliSocket.EndConnect(ar);
            }
            catch (Exception ex)
            {
                CSingleton<CTrace>.Singleton.error("Connect callback failed. exception = {0}", ex.Message);
                // The exception is not rethrown, so control falls through and a connect result is
                // still queued, carrying whatever Connected reports after the reinit.
                this.ReinitSocket();
            }
            GameMsgBase gameMsgBase = new GameMsg_Connect(this.m_CliSocket.Connected);
            CSingleton<CPVPGameClient>.Singleton.msgQueue.Enqueue(gameMsgBase);
            if (this.m_CliSocket.Connected)
            {
                CSingleton<CTrace>.Singleton.debug("connect success");
                this.BeginRecv();
            }
            else
                CSingleton<CTrace>.Singleton.debug("connect failed");
        }
        
        protected override void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                NetReadBuffer readbuffer = this.m_Readbuffer;
                int receiveLength = this.m_CliSocket.EndReceive(ar);
                // In .NET, EndReceive returning 0 means the remote side closed the connection.
                if (receiveLength == 0)
                {
                    this.ReinitSocket();
                    this.PostDisconnectMsg();
                }
                else
                {
                    // Marks the new bytes as valid data: a max position of 10 plus 20 received
                    // bytes gives 30.
                    readbuffer.setMaxDataPostion(readbuffer.getMaxDataPostion() + receiveLength);
                    CSingleton<CPVPGameClient>.Singleton.msgMap.HandleMsg(this.m_Readbuffer);
                    // Settle runs only after HandleMsg has consumed what it can, and the next
                    // receive starts only after that.
                    this.m_Readbuffer.Settle();
                    this.BeginRecv();
                }
            }
            catch (Exception ex)
            {
                CSingleton<CTrace>.Singleton.error("ReceiveCallback failed. exception = {0}, stack trace = \n{1}", ex.Message, ex.StackTrace);
                this.ReinitSocket();
                this.PostDisconnectMsg();
            }
        }
    }
}
