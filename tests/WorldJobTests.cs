/*
 * Plays the login and world jobs through PlayerRun scripts answered from the reply files each run
 * names. Tests split Output at "> show", so index n is the text printed by the n-th show and index
 * 0 is everything before the first. LastShow holds the final state. Received keeps requests and
 * messages in the order they were sent, which lets the register test check a sequence, not just
 * membership. The music tests parse the mm:ss clock printed for songTimeLbl to compare the song's
 * position between shows.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The login's and the world's jobs, with stubs/GameServer/world.replies and login.replies.</summary>
    public class WorldJobTests
    {
        [Fact]
        public void NoticeBoard_TheBootsNoticeShowsItsTitleAndPageCaption_TheTextButtonShowsItsTexts()
        {
            // No EnterWorld here, so the run stays on the login screen, where the boot's notice
            // opens by itself.
            var run = new PlayerRun("world.replies", "login.replies");
            run.Run("wait 4\n" +
                "show\nwait 3\nshow\n" +
                "click ui_notice_new m_ButtonClose\n" +
                "click ui_login m_LoginMain/button_Notice_txt\n" +
                "wait 2\n" +
                "show\n");
            // The boot's notice: its title, and its pages turning every 3 s under the reply's captions (the "null" one keeps none).
            Assert.Contains("label m_LabelTitleUp: Summer Festival", run.Output.Split("> show")[1]);
            // Gathers every caption printed across all the shows, deduplicated and with a trailing
            // carriage return cut. The check then holds whichever pages the 3 s turns happen to
            // land on.
            string[] captions = System.Text.RegularExpressions.Regex.Matches(run.Output, "m_LblSelectNotice: (.*)")
                .Select(m => m.Groups[1].Value.TrimEnd('\r')).Distinct().ToArray();
            Assert.NotEmpty(captions);
            Assert.All(captions, c => Assert.Contains(c, new[] { "Festival stage", "New songs", "Weekend rewards" }));
            // The counts are exact, so an extra image or content fetch on a page turn or on the
            // reopen fails the test.
            Assert.Equal(4, run.Received.Count(r => r == "POST /notice/getnoticeimage"));
            Assert.Equal(2, run.Received.Count(r => r == "POST /notice/getnoticecontent"));
            // The close button removed the notice window before the text button was clicked.
            Assert.DoesNotContain("window ui_notice_new", run.LastShow);
            Assert.Equal("Summer Festival", run.Text("ui_notice_text", "m_Label_Title"));
            Assert.Equal("Dance every night this week.", run.Text("ui_notice_text", "m_Label_Content"));
            Assert.Equal("Double rewards on weekends.", run.Text("ui_notice_text", "m_Label_Content1"));
        }

        [Fact]
        public void Register_AShortAccountIsRefused_ANewAccountIsCreatedAndLogsIn()
        {
            var run = new PlayerRun("world.replies", "login.replies");
            // The first account, nina5, is refused by the client before any request is sent; the
            // second, ninadance, goes through. The role name then completes the entry into the
            // world.
            run.Run("wait 5\n" +
                "click ui_login m_BtnRegister\n" +
                "type ui_login m_InputRegAccount nina5\n" +
                "type ui_login m_InputRegPassword pass2024\n" +
                "click ui_login m_BtnRegConfirm\n" +
                "wait 2\n" +
                "type ui_login m_InputRegAccount ninadance\n" +
                "click ui_login m_BtnRegConfirm\n" +
                "wait 3\n" +
                "type ui_create_role_new m_InputName Nina\n" +
                "click ui_create_role_new m_BtnSure\n" +
                "wait 5\n" +
                "show\n");
            Assert.Contains("tip: " + Localization.Get("帐号不能少于6位"), run.Output);
            // Exactly one create request, so the refused attempt sent nothing.
            Assert.Single(run.Received, "MSG_ACCOUNT_CreateAccount");
            // The filter keeps the account-side C messages plus login and create-role, so the
            // order create account, login, create role is checked while other traffic is ignored.
            // Any further MSG_ACCOUNT_C… request would also pass the filter and break the
            // equality.
            Assert.Equal(new[] { "MSG_ACCOUNT_CreateAccount", "MSG_ACCOUNT_Login", "MSG_C2S_CreateRole" },
                run.Received.Where(r => r.StartsWith("MSG_ACCOUNT_C") || r == "MSG_ACCOUNT_Login" || r == "MSG_C2S_CreateRole").ToArray());
            run.AssertShown("ui_world");
        }
        [Fact]
        public void NoviceGuide_TheOldPlayerChoiceSkipsTheGuidesSystem_NoGuideStepShows()
        {
            var run = new PlayerRun("world.replies", "guide.replies");
            run.Run(PlayerRun.EnterWorld +
                "wait 2\n" +
                "show\n" +
                "click ui_novice_select_guide m_BtnSelectOldPlayer\n" +
                "wait 3\n" +
                "show\n");
            // The first show, taken two seconds into the world, has the guide choice window up.
            Assert.Contains("window ui_novice_select_guide", run.Output.Split("> show")[1]);
            // The old-player choice skips the whole system guide with one request; the per-guide
            // skip must not be sent at all.
            Assert.Single(run.Received, "MSG_C2S_SkipSystemGuide");
            run.AssertNotSent("MSG_C2S_SkipGuide");
            Assert.DoesNotContain("window ui_novice", run.LastShow);
            run.AssertShown("ui_world");
        }
        [Fact]
        public void MusicPlayer_TheChatBarPausesAndTheClockHolds_ThePlayerResumesAndPauses_NextAndPreviousSongs()
        {
            var run = new PlayerRun("world.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_BtnOpenMusicBox\n" +
                "wait 3\n" +
                "click ui_music_player wrapContentHelper/1/m_ArrayItem0/m_IconTex\n" +
                "wait 2\n" +
                "click ui_world_chat_ctrl m_btnPlayOrPause\n" +
                "show\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_music_player palyBtnObj\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_music_player palyBtnObj\n" +
                "show\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_music_player afterBtnObj\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_music_player forwardSongBtnObj\n" +
                "wait 1\n" +
                "show\n");
            // Time(n) reads the mm:ss after songTimeLbl in the text of the n-th show; Seconds
            // turns it into seconds, so "01:05" gives 65.
            string Time(int show) => System.Text.RegularExpressions.Regex.Match(run.Output.Split("> show")[show], "label songTimeLbl: (\\d\\d:\\d\\d)").Groups[1].Value;
            int Seconds(int show) => int.Parse(Time(show).Substring(0, 2)) * 60 + int.Parse(Time(show).Substring(3));
            // Paused from the chat bar, the clock holds; the player's button plays again: it goes on, one count at a time.
            Assert.Equal(Time(1), Time(2));
            // Shows 2 and 3 sit on either side of the play click and a 2 s wait; the range 1 to 3
            // allows for frame timing.
            Assert.InRange(Seconds(3) - Seconds(2), 1, 3);
            // The player's button pauses it: the time stands.
            Assert.Equal(Time(4), Time(5));
            // Next (the last song wraps to the first) and previous.
            Assert.Contains("label songNameLbl: Morning Walk", run.Output.Split("> show")[6]);
            Assert.Contains("label m_labelCurMusicName: Morning Walk", run.Output.Split("> show")[6]);
            // Previous goes back from the wrapped-to first song to the one that was playing before
            // Next.
            Assert.Equal("Evening Breeze", run.Text("ui_music_player", "songNameLbl"));
        }
        [Fact]
        public void MusicPlayer_PausedForASpellThenPlayed_TheReopenedPlayerShowsTheSongsPlaceWithoutThePause()
        {
            var run = new PlayerRun("world.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_BtnOpenMusicBox\n" +
                "wait 3\n" +
                "click ui_music_player wrapContentHelper/1/m_ArrayItem0/m_IconTex\n" +
                "wait 3\n" +
                "click ui_music_player palyBtnObj\n" +
                "wait 10\n" +
                "click ui_music_player palyBtnObj\n" +
                "wait 3\n" +
                "click ui_world_chat_ctrl m_BtnOpenMusicBox\n" +
                "show\n");
            // Shown again, the player reads the song's place from the music: about 3 s played before the pause
            // and 3 s after it, not the 10 s paused between.
            var time = System.Text.RegularExpressions.Regex.Match(run.LastShow, "label songTimeLbl: (\\d\\d):(\\d\\d)/03:00");
            Assert.True(time.Success, run.LastShow);
            // About 6 s played; 4 to 9 allows timing slack, while counting the 10 s pause would
            // give at least 16.
            Assert.InRange(int.Parse(time.Groups[1].Value) * 60 + int.Parse(time.Groups[2].Value), 4, 9);
        }
        [Fact]
        public void PersonalInfo_TheSpriteTabShowsTheTrainer_CoupleVisibilityIsSent_ASecondChangeWithinSevenDaysRefused()
        {
            // The settings panel's path, shared by both toggle clicks.
            const string settings = "m_TagManager/m_TagArray5.m_Panel/m_SettingBase/";
            var run = new PlayerRun("world.replies", "couple.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 3\n" +
                "click ui_personal_info_new m_TagManager/m_TagArray3.m_Cell/3\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_personal_info_new m_TagManager/m_TagArray5.m_Cell/5\n" +
                "wait 2\n" +
                "click ui_personal_info_new " + settings + "toggleO6\n" +
                "wait 1\n" +
                "show\n" +
                "click UI_MessageBoxWnd m_BtnOK\n" +
                "wait 2\n" +
                "click ui_personal_info_new " + settings + "toggleO6\n" +
                "wait 1\n" +
                "show\n");
            // shows[1] is the sprite tab, shows[2] is after the first toggle with its confirm box,
            // and shows[3] is after the second toggle.
            string[] shows = run.Output.Split("> show");
            // The sprite tab: the trainer's level (world.replies) and its level's stats (t_master_level).
            Assert.Contains("m_UISpriteCtrl/m_Label_TrainerLevel: 1", shows[1]);
            Assert.Contains("m_UISpriteCtrl/m_Label_Property_Hp: 300", shows[1]);
            Assert.Contains("m_UISpriteCtrl/m_Label_Property_Mp: 12%", shows[1]);
            // Hiding the couple asks first, then is sent; the server's seven-day wait refuses a second change.
            Assert.Contains("m_Content: [3C7ACF]" + Localization.Get("关闭后，七日内不可修改该设置，是否继续？") + "[-]", shows[2]);
            Assert.Single(run.Received, "Msg_C2S_CoupleHide");
            string wait = Localization.Get("距离下次可修改状态还剩{0}天{1}时{2}分");
            // The wait text is cut before its minutes placeholder, so only 6 days and 23 hours
            // must match and the minutes may be anything while the clock runs.
            Assert.Contains("m_Content: [3C7ACF]" + string.Format(wait.Substring(0, wait.IndexOf("{2}")), 6, 23), shows[3]);
            // Nothing in the three reply files may raise an exception in the personal-info
            // windows.
            Assert.DoesNotContain("Exception", run.Output);
        }
        [Fact]
        public void TaskTip_AfterFiveSecondsOnTheMapTheHintShowsTheQuestsRest_ItsJumpClosesIt()
        {
            // The quest reply file supplies the quest list whose remaining count the hint prints.
            var run = new PlayerRun("world.replies", "quests.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "wait 1\n" +
                "click ui_item_reward m_Bg\n" +
                "wait 3\n" +
                "show\n" +
                "wait 3\n" +
                "show\n" +
                "click ui_world m_TaskTips/m_BtnTaskTipsWindOpen\n" +
                "wait 1\n" +
                "show\n");
            // The first show comes before the five seconds have passed and the second after; the
            // third follows the jump click.
            string[] shows = run.Output.Split("> show");
            // Five seconds with only the world's windows up: the hint of quest 1002 (t_quest_hint) with
            // what is left of it (1 of 1, from quests.replies' quest list).
            Assert.DoesNotContain("m_TaskTipsLabel", shows[1]);
            Assert.Contains("label m_TaskTips/m_TaskTipsLabel: [u]Say hello [DAFE03]1[-] more time[/u]", shows[2]);
            // The jump (its quest's event has no window to open) closes the tip.
            Assert.DoesNotContain("m_TaskTipsLabel", shows[3]);
        }
    }
}
