/*
 * Tests the client's networking below the UI: frame decoding in MsgMap, and a real loopback round
 * trip through the CGameClient singleton. Frames are built here the way the server writes them: a
 * ushort total size that includes the four header bytes, a ushort message type, then the body.
 * Both tests share the singleton's message queue, so it is cleared before and after use. The TCP
 * test drives the client only by calling Update through Pump, as the frame loop would.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using Xunit;

namespace Game.Tests
{
    // Shares the CGameClient singleton and its message queue with the booted game of StartTests.
    [Collection("Engine")]
    public class NetworkTests
    {
        // A frame as the server writes it: ushort size (header included), ushort type, body.
        private static byte[] Frame(GameMsgType type, Action<NetWriteBuffer> body)
        {
            // The body is written first into its own buffer so its length is known before the size
            // field; a 13-byte rank body gives a size of 17.
            NetWriteBuffer data = new NetWriteBuffer();
            body(data);
            NetWriteBuffer frame = new NetWriteBuffer();
            frame.PutUShort((ushort)(4 + data.Length));
            frame.PutUShort((ushort)type);
            frame.PutBytes(data.ToArray());
            return frame.ToArray();
        }

        /// <summary>
        /// Body of a rank result: byte, ushort rank, uint value, ushort page, ushort total, ushort
        /// zero rows; 13 bytes, so the whole frame is 17.
        /// </summary>
        private static byte[] RankDatasResultFrame(ushort myRank, uint myValue)
        {
            return Frame(GameMsgType.MSG_S2C_Rank_GetDatasResult, b =>
            {
                b.PutByte(2);          // detail type
                b.PutUShort(myRank);
                b.PutUInt(myValue);
                b.PutUShort(1);        // page
                b.PutUShort(40);       // total count
                b.PutUShort(0);        // no rows
            });
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked for, so it loops until the array is full;
        /// a return of 0 means the peer closed and fails the test.
        /// </summary>
        private static void ReadExactly(NetworkStream stream, byte[] into)
        {
            int read = 0;
            while (read < into.Length)
            {
                int n = stream.Read(into, read, into.Length - read);
                Assert.True(n > 0, "server side: connection closed early");
                read += n;
            }
        }

        // Ticks the client as the frame loop does, until the condition holds.
        private static void Pump(CGameClient client, Func<bool> done)
        {
            // A ten-second deadline with a 5 ms sleep per tick, so a handler that never fires
            // fails with a timeout instead of hanging the test.
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (!done())
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting for the client");
                client.Update();
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void MsgMapDecodesTwoFramesAndKeepsAPartialOne()
        {
            CGameClient client = CSingleton<CGameClient>.Singleton;
            // The decoder pushes onto the singleton's queue, so leftovers from other tests in the
            // collection are cleared first; otherwise the count below would be off.
            client.msgQueue.Clear();

            // A fresh map that knows only the two message types registered here.
            MsgMap map = new MsgMap();
            map.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyRename, GameMsg_S2C_DanceGroup_NotifyRename.CreateMsg);
            map.AddMsgConstructer(GameMsgType.MSG_S2C_Rank_GetDatasResult, GameMsg_S2C_GetRankDatasResult.CreateMsg);

            byte[] first = Frame(GameMsgType.MSG_S2C_DanceGroup_NotifyRename, b => b.PutString("Moon 舞团"));
            byte[] second = RankDatasResultFrame(7, 12345);
            byte[] third = RankDatasResultFrame(8, 999);

            NetReadBuffer buffer = new NetReadBuffer(4096);
            // 5 bytes of a 17-byte frame: the whole 4-byte header plus one body byte, so the
            // decoder sees the size but must wait for the rest.
            int split = 5; // the third frame arrives in two parts
            Buffer.BlockCopy(first, 0, buffer.GetBuffer(), 0, first.Length);
            Buffer.BlockCopy(second, 0, buffer.GetBuffer(), first.Length, second.Length);
            Buffer.BlockCopy(third, 0, buffer.GetBuffer(), first.Length + second.Length, split);
            // Marks how many bytes are valid; HandleMsg must not read past this.
            buffer.setMaxDataPostion(first.Length + second.Length + split);

            map.HandleMsg(buffer);

            Assert.Equal(2, client.msgQueue.Count);
            GameMsg_S2C_DanceGroup_NotifyRename rename = Assert.IsType<GameMsg_S2C_DanceGroup_NotifyRename>(client.msgQueue.Dequeue());
            Assert.Equal("Moon 舞团", rename.m_strNewName);
            GameMsg_S2C_GetRankDatasResult rank = Assert.IsType<GameMsg_S2C_GetRankDatasResult>(client.msgQueue.Dequeue());
            Assert.Equal((ushort)7, rank.myRank);
            Assert.Equal(12345u, rank.m_nMyValue);
            Assert.Equal((ushort)40, rank.m_nTotalCount);
            // The partial frame waits, unread.
            Assert.Equal(first.Length + second.Length, buffer.getPostion());
            Assert.Equal(split, buffer.remaining());

            // The rest arrives after the buffer is settled.
            buffer.Settle();
            // The tail is appended at the current end of data after Settle, and the end is moved
            // by the 12 bytes added.
            Buffer.BlockCopy(third, split, buffer.GetBuffer(), buffer.getMaxDataPostion(), third.Length - split);
            buffer.setMaxDataPostion(buffer.getMaxDataPostion() + third.Length - split);
            map.HandleMsg(buffer);

            GameMsg_S2C_GetRankDatasResult last = Assert.IsType<GameMsg_S2C_GetRankDatasResult>(Assert.Single(client.msgQueue));
            Assert.Equal((ushort)8, last.myRank);
            Assert.Equal(999u, last.m_nMyValue);
            // Nothing is left unread once the third frame decodes.
            Assert.Equal(0, buffer.remaining());
            // Emptied again so later tests in the collection start with an empty queue.
            client.msgQueue.Clear();
        }

        [Fact]
        public void GameClientSendsFramesOverTcpAndDispatchesTheReply()
        {
            // Port 0 lets the system pick a free port, which is read back from the bound endpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                CGameClient client = CSingleton<CGameClient>.Singleton;
                client.Init();
                client.InitXLuaProgresser();

                bool? connected = null;
                bool disconnected = false;
                // The callbacks only record into locals, and Pump watches those locals.
                client.connectProcesser.connectCallback = msg => connected = msg.m_bSucceed;
                client.connectProcesser.disconnectCallback = msg => disconnected = true;

                // Connect is called before AcceptTcpClient, which blocks until the client's
                // connection arrives.
                client.net.Connect("127.0.0.1", port);
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    Pump(client, () => connected.HasValue);
                    Assert.True(connected.Value);
                    Assert.True(client.net.IsConnected);

                    // Client to server: the frame carries what doEncode wrote.
                    GameMsg_C2S_GetRankDatas request = new GameMsg_C2S_GetRankDatas();
                    request.m_nDetailType = 3;
                    request.m_nType = 10;
                    request.m_nCount = 20;
                    request.m_nPage = 0x0102;
                    NetWriteBuffer body = new NetWriteBuffer();
                    // Encoded into a separate buffer to get the bytes the sent frame must carry.
                    Assert.True(request.doEncode(body));

                    client.net.SendMessage(request);
                    // One Update after SendMessage; the server side then reads with a ten-second
                    // receive timeout.
                    client.Update();

                    server.ReceiveTimeout = 10000;
                    NetworkStream stream = server.GetStream();
                    // Header plus the 5-byte body: 9 bytes.
                    byte[] frame = new byte[4 + body.Length];
                    ReadExactly(stream, frame);
                    NetReadBuffer read = new NetReadBuffer(frame);
                    Assert.Equal(frame.Length, read.GetUShort());
                    Assert.Equal((ushort)GameMsgType.MSG_C2S_Rank_GetDatas, read.GetUShort());
                    // Three single bytes, then the page as a little-endian ushort: 0x0102 goes out
                    // as 0x02, 0x01.
                    Assert.Equal(new byte[] { 3, 10, 20, 0x02, 0x01 }, body.ToArray());
                    Assert.Equal(body.ToArray(), new ArraySegment<byte>(frame, 4, body.Length).ToArray());

                    // Server to client: the reply reaches the processer's handler on Update.
                    GameMsg_S2C_GetRankDatasResult reply = null;
                    // The handler is set before the reply is written, so the dispatch during
                    // Update finds it.
                    client.rankMsgProgresser.getRankDatasHandle = msg => reply = msg;
                    byte[] replyFrame = RankDatasResultFrame(5, 4242);
                    stream.Write(replyFrame, 0, replyFrame.Length);

                    Pump(client, () => reply != null);
                    Assert.Equal((ushort)5, reply.myRank);
                    Assert.Equal(4242u, reply.m_nMyValue);

                    // The server closing the connection reaches the disconnect handler.
                    server.Close();
                    Pump(client, () => disconnected);
                    Assert.False(client.net.IsConnected);
                }
            }
            finally
            {
                // Stopped in finally so the listening port is released even when an assertion
                // fails.
                listener.Stop();
            }
        }
    }
}
