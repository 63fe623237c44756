/*
 * Drives the booted game's login window through typed input and clicks, then checks what the stub
 * server received and which windows are showing. ByNameOrderer sorts each class's tests by method
 * name with ordinal comparison, so the empty-account test ("E…") runs before the login test ("L…")
 * on the shared BootedGame fixture. The login test closes the login window, so running it first
 * would leave the other test with no window to type into. Tests in the "Engine" collection never
 * run in parallel with each other.
 */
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
    /// <summary>Runs a class's tests in the order of their names.</summary>
    public sealed class ByNameOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            // Ordinal comparison keeps the order the same under any culture: "EmptyAccount…" sorts
            // before "Login…" because 'E' comes before 'L'.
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
        /// <summary>
        /// One instance is shared by every test in the class, so the open windows, connection count
        /// and received messages one test leaves behind are where the next one starts.
        /// </summary>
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
            // A predicate that never holds just pumps the game for another half second, so a login
            // request sent late would still reach Received before the checks below.
            m_Game.RunUntil(() => false, 0.5f);

            // Exactly one connection: the click opened it, and the refusal neither reconnected nor
            // sent the login message.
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
            // The typed account is what the client's login singleton holds once the reply has been
            // handled.
            Assert.Equal("tester1", CSingleton<ClientLogin>.Singleton.StrAccount);
        }
    }
}
