/*
 * The aquarium test starts from the world's aquarium button, and the others open the dream island
 * from the world map. Each test builds its own PlayerRun over world.replies and home.replies, with
 * more reply files where a test needs them. One test writes its replies to a temp file and loads
 * them through run.Server.LoadReplies after the run is built and before its script runs. Checks
 * read sent frames by message name at fixed byte offsets, and read labels, tips and
 * inactive-button lines from the output. Every test ends by checking that the output holds no
 * "Exception".
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>A fish deleted from the aquarium; the dream island's room change, holding hands with Rose and its task,
    /// with stubs/GameServer/world.replies and home.replies.</summary>
    public class DreamIslandRoomJobTests
    {
        /// <summary>
        /// A 0.5 s press counts as a tap and a 1.5 s press as a long press. The delete box is first
        /// cancelled, then confirmed.
        /// </summary>
        [Fact]
        public void Aquarium_DeletingOneFish_ATapShowsNoDelete_TheBoxsCancelSendsNothing_ThenDeleted()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnAquarium\nwait 2\npress ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_ObjRoot 0.5\n" +
                "click ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_BtnDel\n" +
                "press ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_ObjRoot 1.5\n" +
                "click ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_BtnDel\nwait 0.5\nshow\nclick UI_MessageBoxWnd m_BtnCancel\nwait 0.5\n" +
                "click ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_BtnDel\nwait 0.5\nclick UI_MessageBoxWnd m_BtnOK\nwait 2\nshow\n");
            // A tap (held under 1 s) changes the fish's state; only a long press shows the delete button.
            Assert.Contains("not active: ui_aquarium m_FishOpRoot/m_FishOpObj(Clone)/m_BtnDel", run.Output);
            // The confirm box text is looked up through Localization, so it matches whatever the
            // table holds.
            Assert.Contains(Localization.Get("删除后将消失，是否继续?"), run.Output);
            // Single proves that the cancelled box sent nothing and only the confirmed one did.
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_DeleteAquarium").Value;
            // The fish's id, 5001, is a 64-bit value in the body's last eight bytes.
            Assert.Equal(5001L, System.BitConverter.ToInt64(sent, sent.Length - 8));
            // After the deletion the capacity label reads 0 of 10.
            Assert.Equal("容量:0/10", run.Text("ui_aquarium", "m_CapNum"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// OK is first pressed with the role's own room selected, then again with cell 1, room 302.
        /// </summary>
        [Fact]
        public void DreamIsland_RoomChange_TheSameRoomRefused_ThenAnnsRoom()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land btnChangeRoom\nwait 2\n" +
                "show\nclick ui_change_room btnOK\nwait 1\nclick ui_change_room m_WrapContentHelp/1\nclick ui_change_room btnOK\nwait 5\nshow\n");
            // Asking for the current room gives only a tip; the single SwitchRoom frame found
            // below shows that no switch was sent for it.
            Assert.Contains("tip: " + Localization.Get("您已在当前房间！"), run.Output);
            // Cell 1's name is the localized island name formatted with 302, the same room that is
            // then sent.
            Assert.Contains("m_WrapContentHelp/1/m_labelName: " + string.Format(Localization.Get("派对岛{0}"), 302), run.Output);
            // The room id is the first four bytes of the SwitchRoom body.
            Assert.Equal(302u, System.BitConverter.ToUInt32(run.Server.Frames.Single(f => f.Key == "MSG_C2S_SwitchRoom").Value, 0));
            // The island entered again: room 302, with Ann.
            Assert.Equal("302", run.Text("ui_dream_is_land", "lblRoomID"));
            Assert.Equal("Ann", run.Text("ui_dream_is_land", "m_PlayerContentHelper/1/lblName"));
            // The switch enters the new room directly, without an EnterLobby frame.
            run.AssertNotSent("MSG_C2S_EnterLobby");
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// home-hands.replies is loaded as well. The player in cell 1 is asked twice, and then the
        /// hands are let go.
        /// </summary>
        [Fact]
        public void DreamIsland_HoldingHandsWithRose_ASecondInviteSendsNothing_ThenLetGo()
        {
            var run = new PlayerRun("world.replies", "home.replies", "home-hands.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land btnCancelHand\n" +
                "click ui_dream_is_land m_PlayerContentHelper/1/m_BtnHoldHands\nwait 2\nshow\n" +
                "click ui_dream_is_land m_PlayerContentHelper/1/m_BtnHoldHands\nwait 1\nclick ui_dream_is_land btnCancelHand\nwait 2\nshow\n");
            // Nothing to let go of before the hands are held: the button is hidden.
            Assert.Contains("not active: ui_dream_is_land btnCancelHand", run.Output);
            // The first invite gives a waiting tip, and cell 1's label then shows the holding
            // text, both looked up through Localization.
            Assert.Contains("tip: " + Localization.Get("你正在向该玩家发起牵手，静待对方应答"), run.Output);
            Assert.Contains("m_PlayerContentHelper/1/m_LblHoldHands: " + Localization.Get("牵手中"), run.Output);
            // The second click, while holding hands, sends nothing.
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_DreamIsland_InvitePlayer").Value;
            // Byte 0 of the invite is 1, and the four bytes after it hold the invited role, 20002.
            Assert.Equal(1, sent[0]);
            Assert.Equal(20002u, System.BitConverter.ToUInt32(sent, 1));
            // Letting go sends the cancel frame, and cell 1's label goes back to the plain
            // hold-hands text.
            run.AssertSent("MSG_C2S_DreamIsland_CancelPullHands");
            Assert.Equal(Localization.Get("牵手"), run.Text("ui_dream_is_land", "m_PlayerContentHelper/1/m_LblHoldHands"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void DreamIsland_RoseLeavesWhileHoldingTheRolesHand_TheEndStillReturnsToSpriteMode()
        {
            // On a mood, Rose takes the role's hand, leaves the island (seat 1), then the hands' end arrives.
            string left = System.IO.Path.GetTempFileName();
            // The file holds one rule keyed on the mood change frame, with three replies played in
            // the order the comment above gives. Both pulled-hands notices carry roles 20002 and
            // 10001.
            System.IO.File.WriteAllText(left, "on MSG_C2S_DreamIsland_ChangeState also\n" +
                "reply MSG_S2C_DreamIsland_NotifyPullHands bool false u32 20002 u32 10001\n" +
                "reply MSG_S2C_NotifyQuitePlayer u8 0 i16 1 u8 0 i16 0 str \"\"\n" +
                "reply MSG_S2C_DreamIsland_NotifyPullHands bool true u32 20002 u32 10001\n");
            var run = new PlayerRun("world.replies", "home.replies");
            // The replies are loaded into the stub after the run is built and before its script
            // runs.
            run.Server.LoadReplies(left);
            // The file is deleted right after loading, so LoadReplies must read it at once.
            System.IO.File.Delete(left);
            // Cell 2 of the state panel sends the mood change that sets off the three replies.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land btnGreet\nwait 1\n" +
                "click ui_dream_is_land statePanel/grid/2\nwait 3\n");
            // Sprite mode on entering (3), walking for the hands (0), back to sprite mode at their end (3).
            Assert.Equal(new byte[] { 3, 0, 3 }, run.Server.Frames.Where(f => f.Key == "MSG_C2S_ChangeRoomMoveType").Select(f => f.Value[0]).ToArray());
            Assert.DoesNotContain("Exception", run.Output);
        }

        /// <summary>
        /// Cell 1's reward is clicked first and cell 0's second, and only the done quest may be
        /// submitted.
        /// </summary>
        [Fact]
        public void DreamIsland_TheTask_ADoneDayQuestsRewardTaken_AnUnfinishedOneHasNoReward()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land m_BtnEnterTask\nwait 1\n" +
                "click ui_dream_is_land m_TaskContentHelper/1/m_BtnReward\nclick ui_dream_is_land m_TaskContentHelper/0/m_BtnReward\nwait 2\nshow\n");
            // t_quest 9201 and 9202 (story 16), pushed done (1/1) and not begun (0/3).
            Assert.Equal("Walk on the island", run.Text("ui_dream_is_land", "m_TaskContentHelper/0/m_LblTaskName"));
            // The unfinished quest in cell 1 shows 0/3 and its reward button is inactive, so its
            // click is only logged.
            Assert.Equal("0/3", run.Text("ui_dream_is_land", "m_TaskContentHelper/1/m_LblTaskTimes"));
            Assert.Contains("not active: ui_dream_is_land m_TaskContentHelper/1/m_BtnReward", run.Output);
            // Exactly one SubmitQuest frame goes out, with quest 9201 in its first four bytes.
            Assert.Equal(9201u, System.BitConverter.ToUInt32(run.Server.Frames.Single(f => f.Key == "MSG_C2S_SubmitQuest").Value, 0));
            // The reward window is shown after the submit.
            run.AssertShown("ui_item_reward");
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
