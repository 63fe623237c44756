using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>World jobs (the music player's loop, the task tip, the personal info's mood and birthday), each through the player.</summary>
    public class MusicPlayerAndInfoJobTests
    {
        [Fact]
        public void MusicPlayer_SingleLoopKeepsTheSongOnNext_OrderMovesOn()
        {
            var run = new PlayerRun("world.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_chat_ctrl m_BtnOpenMusicBox\n" +
                "wait 3\n" +
                "click ui_music_player wrapContentHelper/1/m_ArrayItem0/m_IconTex\n" +
                "wait 1\n" +
                "click ui_music_player playModeBtnObj\n" +
                "click ui_music_player playModeBtnObj\n" +
                "click ui_music_player afterBtnObj\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_music_player playModeBtnObj\n" +
                "click ui_music_player afterBtnObj\n" +
                "wait 1\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // Random, then single loop: next plays the same song again.
            Assert.Contains("label songNameLbl: Evening Breeze\n", shows[1]);
            // Back to order: next goes on (the last song wraps to the first).
            Assert.Contains("label songNameLbl: Morning Walk\n", shows[2]);
            Assert.Contains("label m_labelCurMusicName: Morning Walk\n", shows[2]);
            Assert.DoesNotContain("Exception", run.Output);
        }
        [Fact]
        public void TaskTip_AFriendQuestsHintJumpsToTheSocietyWindow()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\n" +
                "wait 6\n" +
                "show\n" +
                "click ui_world m_TaskTips/m_BtnTaskTipsWindOpen\n" +
                "wait 2\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // Quest 2002 (pushed at the world entry, 0 of 1) is the one hinted at.
            Assert.Contains("label m_TaskTips/m_TaskTipsLabel: [u]Add [DAFE03]1[-] more friend[/u]", shows[1]);
            // Its event (adding a friend) opens the friends' window, which asks for its lists; the tip closes.
            Assert.Contains("window ui_society (UI_SocietyWnd)\n  label m_SocietyFriend/m_LabelFriendCount: [b]2/200[-]", shows[2]);
            Assert.Contains("MSG_C2S_GetRecentlyDanceMate", run.Received);
            Assert.DoesNotContain("m_TaskTipsLabel", shows[2]);
            Assert.DoesNotContain("Exception", run.Output);
        }
        [Fact]
        public void PersonalInfo_TheMoodWheelDraggedCentresAnotherMood_ItIsSentAndShown()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 3\n" +
                "click ui_personal_info_new m_ChangeMood\n" +
                "wait 2\n" +
                "show\n" +
                "drag ui_fix_mood m_ContentMood/m_CenterOnChild/3 0 -100\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_fix_mood m_OkBtn\n" +
                "wait 2\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            // t_mood's three moods on the wheel, the one at its centre (Happy) under it; no mood yet.
            Assert.Contains("label m_ContentMood/m_CenterOnChild/2/m_LabelContent: Calm\n", shows[1]);
            Assert.Contains("label m_ContentMood/m_CenterOnChild/3/m_LabelContent: Sleepy\n", shows[1]);
            Assert.Contains("label m_ContentMood/m_CenterLabel: Happy\n", shows[1]);
            Assert.DoesNotContain("m_labelMood", shows[1]);
            // Dragged down a row, the wheel centres Calm; OK sends it (2) and the answer's mood shows on the info tab.
            Assert.Contains("label m_ContentMood/m_CenterLabel: Calm\n", shows[2]);
            Assert.Equal(new byte[] { 2 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_ChangeMood").Value);
            Assert.Contains("label m_TagManager/m_TagArray0.m_Panel/m_labelMood: Calm\n", shows[3]);
            Assert.DoesNotContain("window ui_fix_mood", shows[3]);
            Assert.DoesNotContain("Exception", run.Output);
        }
        [Fact]
        public void PersonalInfo_AnUnchangedBirthdayIsNotSent_TheDayWheelDraggedSendsTheNewDay()
        {
            var run = new PlayerRun("world.replies", "social.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnPersonalInfo\n" +
                "wait 3\n" +
                "click ui_personal_info_new m_ChangeBirthday\n" +
                "wait 2\n" +
                "show\n" +
                "click ui_fix_birthday m_OkBtn\n" +
                "wait 1\n" +
                "click ui_personal_info_new m_ChangeBirthday\n" +
                "wait 2\n" +
                "drag ui_fix_birthday m_ContentDay/m_CenterOnChild/1 0 -100\n" +
                "wait 1\n" +
                "show\n" +
                "click ui_fix_birthday m_OkBtn\n" +
                "wait 2\n" +
                "show\n");
            string[] shows = run.Output.Split("> show");
            string day = Localization.Get("{0}日"), born = Localization.Get("{0}月{1}日出生");
            // The role's birthday (20000101) on the wheels: 1 January at their centres.
            Assert.Contains("label m_TagManager/m_TagArray0.m_Panel/m_labelBirthday: " + string.Format(born, 1, 1) + "\n", shows[1]);
            Assert.Contains("label m_ContentDay/m_CenterLabel: " + string.Format(day, 1) + "\n", shows[1]);
            Assert.Contains("label m_ContentMonth/m_CenterOnChild/12/m_LabelContent: " + string.Format(Localization.Get("{0}月"), 12) + "\n", shows[1]);
            // OK on the unchanged birthday sends nothing; the day wheel dragged a row centres the 2nd, which is sent.
            Assert.Contains("label m_ContentDay/m_CenterLabel: " + string.Format(day, 2) + "\n", shows[2]);
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_ChangeBirthday").Value;
            Assert.Equal(new byte[] { 4, 0, (byte)'2', (byte)'0', (byte)'0', (byte)'0', 1, 0, (byte)'1', 1, 0, (byte)'2' }, sent);
            // The answer's birthday shows on the info tab.
            Assert.Contains("label m_TagManager/m_TagArray0.m_Panel/m_labelBirthday: " + string.Format(born, 1, 2) + "\n", shows[3]);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
