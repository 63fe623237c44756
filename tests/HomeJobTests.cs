/*
 * Drives scripted player sessions through the home features, which are the courtyard, the dream
 * island and the aquarium, against world.replies and home.replies. Each test runs a click, type,
 * wait and show script after PlayerRun.EnterWorld. It then checks which frames the stub server
 * received, how often, and what the client drew. Several tests check a refused step by asserting
 * that a frame was sent only once or never.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The courtyard's, dream island's and aquarium's jobs, with stubs/GameServer/world.replies and home.replies.</summary>
    public class HomeJobTests
    {
        [Fact]
        public void Courtyard_AStayPastTheWaitSpinnersLimit_KeepsTheGame_ThenPlants()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            // wait 46 keeps the player in the courtyard past the wait spinner's limit before any
            // further click. The second argument gives the run a longer time budget than the
            // default.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nwait 46\n" +
                "click ui_courtyard_external_main m_BtnScenePlant\nwait 1\nclick ui_courtyard_plant_main m_Btn_Start\nwait 1\n" +
                "click ui_plant_showseed m_WrapContentComm/m_PrefabCell(Clone)/m_Obj_BG\nclick ui_courtyard_plant_main m_Btn_Start\nwait 2\nshow\n", 150);
            // The help-point reward info request comes from entering the courtyard.
            run.AssertSent("MSG_C2S_GetHelpPointRewardInfo");
            run.AssertSent("MSG_C2S_Plant");
            // A single login frame shows the long stay did not drop the session and log in again.
            Assert.Single(run.Received, "MSG_ACCOUNT_Login");
            run.AssertShown("ui_courtyard_plant_main");
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Courtyard_HelpPoints_AStageNotReachedShowsItsItems_TheReachedStageIsTaken()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            // Stage 50 is not reached yet, so its click opens only the item preview. Stage 10 is
            // reached, so its click claims the reward.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                "click ui_courtyard_external_main m_Btn_Assist\nwait 2\nclick ui_courtyard_assist 50\nwait 1\nshow\n" +
                "click ui_courtyard_assist 10\nwait 2\nshow\n");
            Assert.Contains("window ui_item_reward_preview ", run.Output);
            // Exactly one reward claim: the click on the unreached stage sent nothing.
            Assert.Single(run.Received, "MSG_C2S_GetHelpPointReward");
            Assert.Equal("20", run.Text("ui_courtyard_assist", "m_LblValue"));
            // The buffer label shows the multiplier from the reply to the claim.
            Assert.Equal("x1.1", run.Text("ui_courtyard_assist", "m_LblBuffer"));
            run.AssertShown("ui_item_reward");
        }

        [Fact]
        public void Courtyard_LevelUp_PaidInGold_ThenTheNextLevelsCostRefused()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Btn_LevelUp\nwait 1\n" +
                "click ui_courtyard_level_up m_Btn_Sure\nwait 2\nclick ui_courtyard_level_up m_Btn_Sure\nwait 1\nshow\n");
            Assert.Single(run.Received, "MSG_C2S_HomeLevelUp");
            Assert.Contains("tip: " + Localization.Get("家园升级成功"), run.Output);
            Assert.Contains(Localization.Get("家园币不足"), run.Text("UI_MessageBoxWnd", "m_Content"));
            // The courtyard's level label moves to 2 after the paid level-up.
            Assert.Equal("2", run.Text("ui_courtyard_external_main", "m_Level"));
            // The level-up window then shows the next level's cost.
            Assert.Equal("100000", run.Text("ui_courtyard_level_up", "m_Label_Cost"));
        }

        [Fact]
        public void Courtyard_Settings_FriendsOnlyVisitsSent_AndShownNextTime()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Setting\nwait 1\n" +
                "click ui_courtyard_setting m_Toggles2\nclick ui_courtyard_setting m_Btn_Sure\nwait 2\n" +
                "click ui_courtyard_external_main m_Setting\nwait 1\nshow\n");
            // Enumerable.Single also fails if the visit change were sent more than once.
            byte[] sent = System.Linq.Enumerable.Single(run.Server.Frames, f => f.Key == "MSG_C2S_ChangeHomeVisit").Value;
            // The first byte of the frame is 2, the index of the m_Toggles2 option that was
            // clicked.
            Assert.Equal(2, sent[0]);
            Assert.Contains("tip: " + Localization.Get("修改成功"), run.Output);
            // Reopening the settings shows the tip matching the saved choice, so the setting
            // outlasts the window.
            Assert.Equal(Localization.Get("Tips:仅情侣、家属、好友拜访"), run.Text("ui_courtyard_setting", "m_Label_Tip"));
        }

        [Fact]
        public void Courtyard_Rename_TheOldNameRefused_ThenTheNewNameShows()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\nclick ui_courtyard_external_main m_Btn_Renamed\nwait 1\n" +
                "type ui_courtyard_renamed InputName Rose Garden\nclick ui_courtyard_renamed btnOk\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOnlyOK\ntype ui_courtyard_renamed InputName Tulip Garden\nclick ui_courtyard_renamed btnOk\nwait 2\nshow\n");
            // Typing the courtyard's current name is refused on the client, with a message box
            // that m_BtnOnlyOK closes.
            Assert.Contains(Localization.Get("不能跟旧名字相同"), run.Output);
            // Only the second, different name is sent.
            Assert.Single(run.Received, "MSG_C2S_ChangeHomeName");
            Assert.Equal("Tulip Garden", run.Text("ui_courtyard_external_main", "m_HomeName"));
        }

        [Fact]
        public void DreamIsland_AStayPastTheWaitSpinnersLimit_KeepsTheGame_TheBetsModelsLoad_TooBigAStakeAsksForGold_ThePrayGiftsDoneText()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nwait 46\n" +
                // Six stakes of 1000 gold, more than the role's 5000: refused with a box that offers gold.
                "click ui_dream_is_land btn_Bet\nwait 2\nclick ui_dreamisland_bet Jettons/2\nclick ui_dreamisland_bet Classes/1\nwait 1\n" +
                "click ui_dreamisland_bet panel_tip/tip/btn_tipJettonAdd\nclick ui_dreamisland_bet panel_tip/tip/btn_tipJettonAdd\n" +
                "click ui_dreamisland_bet panel_tip/tip/btn_tipJettonAdd\nclick ui_dreamisland_bet panel_tip/tip/btn_tipJettonAdd\n" +
                "click ui_dreamisland_bet panel_tip/tip/btn_tipJettonAdd\nclick ui_dreamisland_bet panel_tip/tip/btn_Confirm\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnCancel\nclick ui_dreamisland_bet btn_back\nwait 1\n" +
                // Rose's wish: a flower given, and the done window's words.
                "click Root ui_character_top(Clone)#1/m_root/ui_dream_is_land_player_head/btnGift\nwait 2\n" +
                "click ui_dreamislandpray m_mainBtnTagMgr/m_TagArray2.m_Cell/2\nwait 1\n" +
                "click ui_dreamislandpray scroll/wrapContent/0/m_btnPresent\nwait 2\n" +
                "click ui_dreamislandconfirm_present_gift m_btnConfirm\nwait 10\nshow\n", 180);
            // One login frame shows the stay past the spinner's limit kept the session.
            Assert.Single(run.Received, "MSG_ACCOUNT_Login");
            // The bet window loads its model without the load error being logged.
            Assert.DoesNotContain("LoadAsync exception assetPath:Model/other/mhdBet", run.Output);
            // The content keeps its colour markup, so it is matched in full.
            Assert.Contains("label m_Content: [3C7ACF]Gold不足，是否前往购买？[-]", run.Output);
            // The refused stake never reaches the server.
            run.AssertNotSent("MSG_C2S_DreamIsland_GuessGamble");
            run.AssertSent("MSG_C2S_DreamIsland_BegReward");
            // The done window joins names and the gift text, and the check holds only for the
            // fixed fragment between them.
            Assert.Contains("[-]送给[", run.Text("ui_dreamislandpresent_gift_done", "m_content"));
        }

        [Fact]
        public void DreamIsland_TheBetsRecordAndRank()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land btn_Bet\nwait 2\n" +
                "click ui_dreamisland_bet btn_record\nwait 2\nclick ui_dreamisland_bet btn_rank\nwait 2\nshow\n");
            run.AssertSent("MSG_C2S_DreamIsland_GetGuessRecord");
            // The record row's consumed stake and its result come from the record reply.
            Assert.Equal("100", run.Text("ui_dreamisland_bet", "panel_record/m_root/m_recordItem(Clone)/lb_consume"));
            Assert.Equal(Localization.Get("负"), run.Text("ui_dreamisland_bet", "panel_record/m_root/m_recordItem(Clone)/lb_win"));
            run.AssertSent("MSG_C2S_DreamIsland_GuessBetRank");
            // The rank label is built with the same format string the assertion uses, filled with
            // rank 2.
            Assert.Equal(string.Format(Localization.Get("我的排名：{0}"), 2), run.Text("ui_dreamisland_bet_rank", "lb_myRank"));
            Assert.Equal("100", run.Text("ui_dreamisland_bet_rank", "lb_myGet"));
        }

        [Fact]
        public void Aquarium_OneFeed_AClickInTheCooldownSendsNothing_DeleteAllRefusedWithoutAMode_ThenEmpties()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            // The second feed click comes 0.5 seconds after the first, inside the cooldown, so it
            // must send nothing.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnAquarium\nwait 2\nclick ui_aquarium m_Btn_Feed\nwait 0.5\nclick ui_aquarium m_Btn_Feed\nwait 1\n" +
                "click ui_aquarium m_Btn_DelAll\nwait 1\nclick ui_aquarium_delallfish m_Btn_Sure\nwait 1\n" +
                "click ui_aquarium_delallfish modeChooseArray0\nclick ui_aquarium_delallfish m_Btn_Sure\nwait 2\nshow\n");
            // One feed frame proves the click in the cooldown was dropped.
            Assert.Single(run.Received, "MSG_C2S_Feed");
            // The food count shown comes from the reply to the feed.
            Assert.Equal("7", run.Text("ui_aquarium", "m_Label_AllFoodCount"));
            // The first confirm, with no mode chosen, only raises this tip, so one delete frame is
            // sent.
            Assert.Contains("tip: " + Localization.Get("选择要清除的模式"), run.Output);
            Assert.Single(run.Received, "MSG_C2S_DeleteAquarium");
            // Capacity reads 0 of 10 after the delete-all reply empties the tank.
            Assert.Equal(Localization.Get("容量") + ":0/10", run.Text("ui_aquarium", "m_CapNum"));
        }

        [Fact]
        public void Aquarium_FeedAll_TheHungryFishMode_FeedsTheHungryFish_ThenNoneIsHungry()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            // The first feed-all uses modeChooseArray1. The second picks modeChooseArray0 and then
            // modeChooseArray1, so the last choice made is the same mode.
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BtnAquarium\nwait 2\n" +
                "click ui_aquarium m_Btn_FeedAll\nwait 1\nclick ui_aquarium_feedallfish modeChooseArray1\n" +
                "click ui_aquarium_feedallfish m_Btn_Sure\nwait 2\n" +
                "click ui_aquarium m_Btn_FeedAll\nwait 1\nclick ui_aquarium_feedallfish modeChooseArray0\n" +
                "click ui_aquarium_feedallfish modeChooseArray1\nclick ui_aquarium_feedallfish m_Btn_Sure\nwait 1\nshow\n");
            // Feed is sent once across both feed-all runs, so the second run, with no hungry fish
            // left, sent no feed.
            Assert.Single(run.Received, "MSG_C2S_Feed");
            run.AssertSent("MSG_C2S_Eat");
            // The refusal of the second run appears in the message box's content.
            Assert.Contains(Localization.Get("没有饥饿的鱼"), run.Text("UI_MessageBoxWnd", "m_Content"));
        }
    }
}
