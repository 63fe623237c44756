using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using ClientData;
using Common.Messenger;
using JallaRa.Network;
using JallaRa.Network.Utility;
using Modules.UI;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Game.Tests
{
    /// <summary>
    /// Boots the game as the player does (the first scene's UI root and the GameMain object with
    /// the boot behaviour, then the frame loop) up to the login window, with the game server
    /// answering on a loopback listener here. The server port comes from the settings
    /// (assets/package_ftp_info.json) and is pointed at this listener once the list is read.
    /// </summary>
    public sealed class BootedGame : IDisposable
    {
        private const float FrameTime = 1f / 30f;

        private readonly TcpListener m_Listener;
        private readonly Thread m_Accept;

        /// <summary>The GameMsgType names of the frames that the client sent, in order.</summary>
        public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();

        public int Connections;

        /// <summary>The message tips that the game showed (UIMessageMgr.ShowMessageTipsById).</summary>
        public readonly List<string> Tips = new List<string>();

        public BootedGame()
        {
            m_Listener = new TcpListener(IPAddress.Loopback, 0);
            m_Listener.Start();
            m_Accept = new Thread(Accept) { IsBackground = true };
            m_Accept.Start();

            PlayerLoopDriver.Reset();
            PlayerLoopDriver.AssetsRoot = AssetsRoot();
            NGUIInput.CreateUIRoot();
            new GameObject("DanceRoot");
            new GameObject("GameMain").AddComponent<GameMain>();

            Assert.True(RunUntil(() => UIManager.IsUIShowing(UIFlag.ui_login) && UIManager.GetUIWnd(UIFlag.ui_login).ReadyShow, 30),
                "the boot did not reach the login window");

            List<ServerData> servers = CSingleton<ClientServer>.Singleton.GetServerData();
            Assert.Equal("127.0.0.1", servers[0].ip);
            int port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            foreach (ServerData server in servers) server.port = port;

            Messenger<string>.AddListener("ShowMsgTipsById", tip => Tips.Add(tip));
        }

        private static string AssetsRoot([CallerFilePath] string testFile = "")
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(testFile)), "assets");
        }

        /// <summary>Runs frames, paced at real time for the network, until done holds or the time is up.</summary>
        public bool RunUntil(Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime)
            {
                if (done()) return true;
                PlayerLoopDriver.Step(FrameTime);
                Thread.Sleep(5);
            }
            return done();
        }

        public GameObject Find(UIFlag window, string path)
        {
            Transform found = UIManager.GetUIWnd(window).transform.Find(path);
            Assert.True(found != null, "no " + path + " on " + window);
            return found.gameObject;
        }

        // The game server's part: logs each frame by its GameMsgType name and answers the login
        // request as stubs/GameServer/login.replies does.
        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_Listener.AcceptTcpClient();
                    Interlocked.Increment(ref Connections);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] header = new byte[4];
                while (ReadExactly(stream, header))
                {
                    NetReadBuffer head = new NetReadBuffer(header);
                    int size = head.GetUShort();
                    GameMsgType type = (GameMsgType)head.GetUShort();
                    if (!ReadExactly(stream, new byte[size - 4])) break;
                    Received.Enqueue(type.ToString());
                    if (type == GameMsgType.MSG_ACCOUNT_Login)
                    {
                        Write(stream, GameMsgType.MSG_ACCOUNT_LoginResult, b => { b.PutUInt(0); b.PutString(""); });
                        Write(stream, GameMsgType.MSG_S2C_RequireCreateRole, b => { });
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            client.Close();
        }

        private static bool ReadExactly(NetworkStream stream, byte[] into)
        {
            int read = 0;
            while (read < into.Length)
            {
                int n = stream.Read(into, read, into.Length - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        private static void Write(NetworkStream stream, GameMsgType type, Action<NetWriteBuffer> body)
        {
            NetWriteBuffer data = new NetWriteBuffer();
            body(data);
            NetWriteBuffer frame = new NetWriteBuffer();
            frame.PutUShort((ushort)(4 + data.Length));
            frame.PutUShort((ushort)type);
            frame.PutBytes(data.ToArray());
            byte[] bytes = frame.ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            m_Listener.Stop();
            CSingleton<ClientConnent>.Singleton.DisConnent();
            // The objects go first, so the windows are dropped without their hide hooks: hiding
            // role creation expects its stage to have loaded.
            PlayerLoopDriver.Reset();
            UIManager.CleanAllWnd();
        }
    }

    /// <summary>Runs a class's tests in the order of their names.</summary>
    public sealed class ByNameOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// The start and the login, through the boot behaviour. The booted game is shared, and the
    /// refused empty account runs before the login that leaves the login window.
    /// </summary>
    [Collection("Engine")]
    [TestCaseOrderer("Game.Tests.ByNameOrderer", "Game.Tests")]
    public class StartTests : IClassFixture<BootedGame>
    {
        private readonly BootedGame m_Game;

        public StartTests(BootedGame game)
        {
            m_Game = game;
        }

        [Fact]
        public void EmptyAccount_IsRefusedByTheClient_BeforeAnythingIsSent()
        {
            NGUIInput.Type(m_Game.Find(UIFlag.ui_login, "m_InputLoginAccount"), "");
            NGUIInput.Type(m_Game.Find(UIFlag.ui_login, "m_InputLoginPassword"), "secret1");
            Assert.True(NGUIInput.Click(m_Game.Find(UIFlag.ui_login, "m_BtnLogin")));

            // The click connects to the server; the account check comes after the connection.
            string emptyTip = Localization.Get("账号不能为空");
            Assert.True(m_Game.RunUntil(() => m_Game.Tips.Contains(emptyTip), 10), "no empty-account tip");
            m_Game.RunUntil(() => false, 0.5f);

            Assert.Equal(1, m_Game.Connections);
            Assert.DoesNotContain(nameof(GameMsgType.MSG_ACCOUNT_Login), m_Game.Received);
            Assert.True(UIManager.IsUIShowing(UIFlag.ui_login));
        }

        [Fact]
        public void Login_SendsTheLoginRequest_AndTheReplyOpensRoleCreation()
        {
            NGUIInput.Type(m_Game.Find(UIFlag.ui_login, "m_InputLoginAccount"), "tester1");
            NGUIInput.Type(m_Game.Find(UIFlag.ui_login, "m_InputLoginPassword"), "secret1");
            Assert.True(NGUIInput.Click(m_Game.Find(UIFlag.ui_login, "m_BtnLogin")));

            Assert.True(m_Game.RunUntil(() => m_Game.Received.Contains(nameof(GameMsgType.MSG_ACCOUNT_Login)), 10),
                "the server got no login request; it got: " + string.Join(", ", m_Game.Received));
            Assert.True(m_Game.RunUntil(() => UIManager.IsUIShowing(UIFlag.ui_create_role_new), 20),
                "the role creation window did not show");
            Assert.False(UIManager.IsUIShowing(UIFlag.ui_login));
            Assert.Equal("tester1", CSingleton<ClientLogin>.Singleton.StrAccount);
        }
    }
}
