using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A job run as its user runs it: the game server's stand-in (ReplyServer, hosted here) with
    /// the job's reply files, and the player's stand-in (stubs/Player) in its own process, fed
    /// typed lines. The player gets a copy of assets/ whose settings point the server list at this
    /// server's port. Each run is a fresh game, with no saved settings.
    /// </summary>
    public sealed class PlayerRun
    {
        /// <summary>What the player printed (show, tips, the game's log).</summary>
        public string Output { get; private set; }

        public readonly ReplyServer Server = new ReplyServer();

        /// <summary>The lines that log in a new account, create the role "Dancer" and wait in the world,
        /// where the day's check-in window has checked in and shows its reward: the README's example of the world
        /// entry, whose waits the rows that hang on the stand-in's seeded Random (the dynamic arrows, the Japan deer) need.</summary>
        public const string EnterWorldCheckedIn =
            "wait 5\n" +
            "type ui_login m_InputLoginAccount tester1\n" +
            "type ui_login m_InputLoginPassword secret1\n" +
            "click ui_login m_BtnLogin\n" +
            "wait 3\n" +
            "type ui_create_role_new m_InputName Dancer\n" +
            "click ui_create_role_new m_BtnSure\n" +
            "wait 5\n";

        /// <summary>The world entry, then the check-in reward closed (the check-in window stays).</summary>
        public const string EnterWorld = EnterWorldCheckedIn + "click ui_item_reward m_Bg\nwait 1\n";

        public PlayerRun(params string[] replyFiles)
        {
            foreach (string file in replyFiles)
                Server.LoadReplies(Path.Combine(Root(), "stubs", "GameServer", file));
        }

        public static string Root([CallerFilePath] string testFile = "")
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(testFile));
        }

        /// <summary>Runs the player with the typed lines (then quit) and returns what it printed.</summary>
        public string Run(string lines, int timeoutSeconds = 120)
        {
            int port = Server.Listen("game", 0);
            Server.Listen("pvp", 0);
            int web = Server.Listen("web", 0);
            string assets = Path.Combine(Path.GetTempPath(), "game-assets-" + Guid.NewGuid().ToString("N"));
            try
            {
                CopyDirectory(Path.Combine(Root(), "assets"), assets);
                string settings = Path.Combine(assets, "package_ftp_info.json");
                File.WriteAllText(settings, Regex.Replace(File.ReadAllText(settings), "\"port\": \"\\d+\"", "\"port\": \"" + port + "\""));
                // The web service (the package settings' photoServer) is this server's web port.
                string config = Path.Combine(assets, "package_config.json");
                File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "\"photoServer\": \"[^\"]*\"", "\"photoServer\": \"http://127.0.0.1:" + web + "\""));

                string player = Directory.GetFiles(Path.Combine(Root(), "stubs", "Player", "bin"), "Player.dll", SearchOption.AllDirectories)
                    .OrderByDescending(File.GetLastWriteTimeUtc).First();
                var info = new ProcessStartInfo("dotnet", "\"" + player + "\" --assets \"" + assets + "\"")
                {
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                };
                // A fresh install: the player's saved settings (PlayerPrefs) start empty.
                info.Environment["UNITY_PERSISTENT_DATA_PATH"] = Path.Combine(assets, "persistent");
                using (Process process = Process.Start(info))
                {
                    var stdout = process.StandardOutput.ReadToEndAsync();
                    var stderr = process.StandardError.ReadToEndAsync();
                    process.StandardInput.Write(lines + "\nquit\n");
                    process.StandardInput.Close();
                    if (!process.WaitForExit(timeoutSeconds * 1000))
                    {
                        process.Kill(true);
                        Assert.Fail("the player did not end in " + timeoutSeconds + " s");
                    }
                    Output = stdout.Result + stderr.Result;
                }
                return Output;
            }
            finally
            {
                Server.Stop();
                try { Directory.Delete(assets, true); } catch (IOException) { }
            }
        }

        /// <summary>The GameMsgType names that the server got on the game connection, in order, and the
        /// web service's requests as "METHOD /path".</summary>
        public string[] Received => Server.Received.Select(r => r.Substring(r.IndexOf(' ') + 1)).ToArray();

        public void AssertSent(string type)
        {
            Assert.True(Received.Contains(type), "the server got no " + type + "; it got: " + string.Join(", ", Received));
        }

        public void AssertNotSent(string type)
        {
            Assert.False(Received.Contains(type), "the server got " + type);
        }

        /// <summary>The output after the last "> show" line (the windows shown then).</summary>
        public string LastShow
        {
            get
            {
                int at = Output.LastIndexOf("> show", StringComparison.Ordinal);
                Assert.True(at >= 0, "no show in the output");
                int end = Output.IndexOf("\n> ", at + 6, StringComparison.Ordinal);
                return end < 0 ? Output.Substring(at) : Output.Substring(at, end - at);
            }
        }

        /// <summary>Asserts that the last show lists the window (its object name or class).</summary>
        public void AssertShown(string window)
        {
            Assert.True(Regex.IsMatch(LastShow, "^window " + Regex.Escape(window) + " ", RegexOptions.Multiline)
                || LastShow.Contains("(" + window + ")"), window + " is not shown:\n" + LastShow);
        }

        /// <summary>The text of a label or input of the last show ("WINDOW PATH"), or null.</summary>
        public string Text(string window, string path)
        {
            string block = null;
            foreach (string part in Regex.Split(LastShow, "^(?=window )", RegexOptions.Multiline))
                if (part.StartsWith("window " + window + " ")) block = part;
            if (block == null) return null;
            Match m = Regex.Match(block, "^  (?:label|input) " + Regex.Escape(path) + ": (.*)$", RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value.TrimEnd('\r') : null;
        }

        private static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                CopyDirectory(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
