using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using ClientData;
using Common.Messenger;
using JallaRa.Network.Utility;
using Modules.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Boots the game as the player does (the first scene's UI root and the GameMain object with
    /// the boot behaviour, then the frame loop) up to the login window, with the game server's
    /// stand-in (stubs/GameServer's ReplyServer) answering from the given reply files on loopback
    /// ports here. The server port comes from the settings (assets/package_ftp_info.json) and is
    /// pointed at this server once the list is read.
    /// </summary>
    public class BootedGame : IDisposable
    {
        private const float FrameTime = 1f / 30f;

        public readonly ReplyServer Server = new ReplyServer();

        /// <summary>The GameMsgType names of the frames that the client sent, in order.</summary>
        public IEnumerable<string> Received => Server.Received.Select(r => r.Substring(r.IndexOf(' ') + 1)).ToArray();

        public int Connections => Server.Connections;

        /// <summary>The message tips that the game showed (UIMessageMgr.ShowMessageTipsById).</summary>
        public readonly List<string> Tips = new List<string>();

        public BootedGame() : this("login.replies")
        {
        }

        /// <param name="replyFiles">files of stubs/GameServer, each adding to the ones before</param>
        protected BootedGame(params string[] replyFiles)
        {
            foreach (string file in replyFiles)
                Server.LoadReplies(Path.Combine(Root(), "stubs", "GameServer", file));
            int port = Server.Listen("game", 0);
            Server.Listen("pvp", 0);

            PlayerLoopDriver.Reset();
            PlayerLoopDriver.AssetsRoot = Path.Combine(Root(), "assets");
            NGUIInput.CreateUIRoot();
            new GameObject("DanceRoot");
            new GameObject("GameMain").AddComponent<GameMain>();

            Assert.True(RunUntil(() => UIManager.IsUIShowing(UIFlag.ui_login) && UIManager.GetUIWnd(UIFlag.ui_login).ReadyShow, 30),
                "the boot did not reach the login window");

            List<ServerData> servers = CSingleton<ClientServer>.Singleton.GetServerData();
            Assert.Equal("127.0.0.1", servers[0].ip);
            foreach (ServerData server in servers) server.port = port;

            Messenger<string>.AddListener("ShowMsgTipsById", tip => Tips.Add(tip));
        }

        private static string Root([CallerFilePath] string testFile = "")
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(testFile));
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

        /// <summary>Clicks the object at path on the window, as the player's click line does.</summary>
        public void Click(UIFlag window, string path)
        {
            Assert.True(NGUIInput.Click(Find(window, path)), path + " on " + window + " is not active");
        }

        public void Type(UIFlag window, string path, string text)
        {
            NGUIInput.Type(Find(window, path), text);
        }

        /// <summary>Waits until the client has sent a frame of that type.</summary>
        public void WaitSent(string type, float seconds = 10)
        {
            Assert.True(RunUntil(() => Received.Contains(type), seconds), "the server got no " + type + "; it got: " + string.Join(", ", Received));
        }

        public void WaitShown(UIFlag window, float seconds = 10)
        {
            Assert.True(RunUntil(() => UIManager.IsUIShowing(window), seconds), window + " did not show");
        }

        /// <summary>Logs in with the account; the reply files decide what follows.</summary>
        public void Login(string account = "tester1")
        {
            Type(UIFlag.ui_login, "m_InputLoginAccount", account);
            Type(UIFlag.ui_login, "m_InputLoginPassword", "secret1");
            Click(UIFlag.ui_login, "m_BtnLogin");
            WaitSent("MSG_ACCOUNT_Login");
        }

        /// <summary>Waits until role creation shows with its first role picked.</summary>
        public void WaitRoleCreation()
        {
            WaitShown(UIFlag.ui_create_role_new, 20);
            Assert.True(RunUntil(() => !SelectRole.SelectRole.isIndexCurrent(), 20), "role creation picked no role");
        }

        /// <summary>Logs in, creates the role (world.replies) and waits until the world shows.</summary>
        public void EnterWorld(string name = "Dancer")
        {
            Login();
            WaitRoleCreation();
            Type(UIFlag.ui_create_role_new, "m_InputName", name);
            Click(UIFlag.ui_create_role_new, "m_BtnSure");
            WaitShown(UIFlag.ui_world_simp_task, 30);
        }

        public void Dispose()
        {
            Server.Stop();
            CSingleton<ClientConnent>.Singleton.DisConnent();
            // The objects go first, so the windows are dropped without their hide hooks: hiding
            // role creation expects its stage to have loaded.
            PlayerLoopDriver.Reset();
            UIManager.CleanAllWnd();
        }
    }
}
