using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The yacht party's jobs (the room's reward, love, wish, stand-up and the bullet screen's
    /// cash gift; the party tab's search) and the island fireworks' lucky pool, with
    /// stubs/GameServer/world.replies and home.replies (home-yacht-started.replies: a party already started;
    /// home-yacht-guest.replies: Rose's party).</summary>
    public class YachtPartyJobTests
    {
        const string PartyTab = "click ui_world_map UI_Panel/Names/DanceHall/Sprite\nwait 2\nclick ui_select_room tagManager/m_TagArray2.m_Cell/2\nwait 2\n";

        [Fact]
        public void Yacht_TheRoomsReward_NothingTickedSendsNothing_AnAmountOverTheCapIsCut_ThenAddedOnTheSecondSure()
        {
            const string reward = "ui_yacht_party_addreward ";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld + PartyTab + "click ui_select_room m_QuickJoin\nwait 6\n" +
                "click ui_yacht_partyroom downBtns/m_RewardBtn\nwait 1\nclick " + reward + "m_SureBtn\n" +
                "click " + reward + "m_CheckBoxAddGem\ntype " + reward + "m_Add_GemInput 150\nsubmit " + reward + "m_Add_GemInput\nwait 1\nshow\n" +
                "click " + reward + "m_SureBtn\nwait 1\nclick " + reward + "m_SureBtn\nwait 2\nshow\n");
            // t_partyroom 1's gem cap (100 of "1,100") cuts the 150 typed.
            Assert.Contains("input m_Add_GemInput: 100", run.Output);
            // One request only (the unticked and the first sure send nothing): no gold, 100 gems.
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_Party_Storage").Value;
            Assert.Equal(new byte[] { 0, 0, 0, 0, 100, 0, 0, 0 }, sent);
            Assert.Contains("tip: " + Localization.Get("设置奖励成功！"), run.Output);
            Assert.Equal("100", run.Text("ui_yacht_partyroom", "gameReward/m_RewardGemLabel"));
            Assert.DoesNotContain("window ui_yacht_party_addreward ", run.LastShow);
        }

        [Fact]
        public void Yacht_TheRoomsReward_AnAmountTooLargeForANumberCountsAsNone()
        {
            const string reward = "ui_yacht_party_addreward ";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld + PartyTab + "click ui_select_room m_QuickJoin\nwait 6\n" +
                "click ui_yacht_partyroom downBtns/m_RewardBtn\nwait 1\nclick " + reward + "m_CheckBoxAddGem\n" +
                "type " + reward + "m_Add_GemInput 99999999999\nsubmit " + reward + "m_Add_GemInput\nwait 1\nshow\n");
            // Past uint's range the typed text counts as 0: the box shows 0 (no least reward here), nothing thrown.
            Assert.Equal("0", run.Text("ui_yacht_party_addreward", "m_Add_GemInput"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Yacht_Create_AGoldRewardTypedOverTheCapButNotSubmitted_IsCutToTheCap()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld + PartyTab + "click ui_select_room m_CreateRoomBtn\nwait 2\n" +
                "type ui_yacht_createroom goldInput 999\nclick ui_yacht_createroom m_CreateBtn\nwait 1\nshow\n");
            // t_partyroom 1's gold cap (500 of "3,500") cuts the 999 typed, as the field's submit does.
            Assert.Equal("500", run.Text("ui_yacht_createroom", "m_RewardGlodCost"));
            Assert.Equal("500", run.Text("ui_yacht_createroom", "m_AllGoldCost"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Yacht_AStartedParty_LoveStartsAGameWithItsBonus_FewerThanThreeAboardRefused_ThenAWishReachesRose()
        {
            const string love = "ui_yacht_party_lovemore ";
            var run = new PlayerRun("world.replies", "home.replies", "home-yacht-started.replies");
            run.Run(PlayerRun.EnterWorld + PartyTab + "click ui_select_room m_QuickJoin\nwait 6\n" +
                "click ui_yacht_partyroom m_LoveMoreBtn\nwait 1\nclick " + love + "m_StartBtn\nwait 1\nshow\n" +
                "click UI_MessageBoxWnd m_BtnOnlyOK\nclick " + love + "m_CloseBtn\nclick ui_yacht_partyroom m_InviteBtn\nwait 2\n" +
                "click ui_yacht_partyinvite cellContent/0/m_CheckBox\nclick ui_yacht_partyinvite cellContent/1/m_CheckBox\n" +
                "click ui_yacht_partyinvite m_InviteBtn\nwait 3\nclick ui_yacht_partyinvite m_CloseBtn\n" +
                "click ui_yacht_partyroom m_LoveMoreBtn\nwait 1\nclick " + love + "m_StartBtn\nclick " + love + "m_StartBtn\nwait 2\n" +
                "click ui_yacht_partyroom m_SendWishBtn\nclick ui_yacht_partyroom m_SendWishBtn\nwait 2\nshow\n");
            // The love window: t_partyroom 1's game rewards (50 gold, 10 gems) as the least bonus; no game played today, all three left.
            Assert.Contains("input m_Add_GemInput: 10", run.Output);
            Assert.Contains("input m_Add_GoldInput: 50", run.Output);
            Assert.Contains("label m_LeftTimesTips: " + string.Format(Localization.Get("剩余游戏次数：{0}/{1}"), 3, 3), run.Output);
            Assert.Contains(string.Format(Localization.Get("房间人数少于{0}人，不能开启游戏哟!"), 3), run.Output);
            // With Rose and Lily aboard: one game started (party 701, 50 gold, 10 gems), then one wish
            // (the second click falls in its cooldown), thrown at Rose, the one blessed.
            byte[] start = run.Server.Frames.Single(f => f.Key == "MSG_C2S_PartyGameStart").Value;
            Assert.Equal(new byte[] { 0xBD, 2, 0, 0, 50, 0, 0, 0, 10, 0, 0, 0 }, start);
            byte[] wish = run.Server.Frames.Single(f => f.Key == "MSG_C2S_PartyGameWish").Value;
            Assert.Equal(new byte[] { 0xBD, 2, 0, 0, 0x22, 0x4E, 0, 0 }, wish);
            Assert.Equal("1", run.Text("ui_yacht_partyroom", "lblHighScore"));
            Assert.Equal("10", run.Text("ui_yacht_partyroom", "gameReward/m_RewardGemLabel"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Yacht_AStartedParty_LovesAmountsNegativeOrTooLargeCountAsItsLeastBonus()
        {
            const string love = "ui_yacht_party_lovemore ";
            var run = new PlayerRun("world.replies", "home.replies", "home-yacht-started.replies");
            run.Run(PlayerRun.EnterWorld + PartyTab + "click ui_select_room m_QuickJoin\nwait 6\n" +
                "click ui_yacht_partyroom m_LoveMoreBtn\nwait 1\n" +
                "type " + love + "m_Add_GemInput -20\nsubmit " + love + "m_Add_GemInput\n" +
                "type " + love + "m_Add_GoldInput 99999999999\nsubmit " + love + "m_Add_GoldInput\nwait 1\nshow\n");
            // Text that is no uint counts as 0, raised to t_partyroom 1's least bonus (10 gems, 50 gold); nothing thrown.
            Assert.Equal("10", run.Text("ui_yacht_party_lovemore", "m_Add_GemInput"));
            Assert.Equal("50", run.Text("ui_yacht_party_lovemore", "m_Add_GoldInput"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Yacht_TheSkyWheel_FromItsKeeper_TheStandUpButtonOnlyWhileSeated()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld + PartyTab + "click ui_select_room m_QuickJoin\nwait 6\nclick ui_yacht_partyroom m_StandUpBtn\n" +
                // The keeper (t_world_npc 301) stands 1.5 m to the role's side: tapped, she speaks.
                "click ui_yacht_partyroom cameraOperationController 160 300\nwait 1\nshow\nclick ui_npc_dialog m_grid/8\nwait 2\n" +
                "click ui_yacht_partyroom m_StandUpBtn\nwait 2\nclick ui_yacht_partyroom m_StandUpBtn\n");
            Assert.Equal("Wheel Keeper", run.Text("ui_npc_dialog", "m_labelNPCName"));
            Assert.Equal("Sky wheel", run.Text("ui_npc_dialog", "m_grid/8/_@Label"));
            // Seated on the wheel's seat 60 (type 1), then up from it (type 0); before and after, the button is hidden.
            Assert.Equal(new[] { "01-3C-00-00-00-00", "00-3C-00-00-00-00" },
                run.Server.Frames.Where(f => f.Key == "MSG_C2S_ObjectInterection").Select(f => System.BitConverter.ToString(f.Value)).ToArray());
            Assert.Equal(2, run.Output.Split("not active: ui_yacht_partyroom m_StandUpBtn").Length - 1);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Yacht_ThePartyTabsSearch_ANonNumberRefused_ThenTheNumberJoinsTheParty()
        {
            const string search = "ui_select_room searchRoomCtrl/";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld + PartyTab + "click ui_select_room m_FindBtn\ntype " + search + "input 7O1\nclick " + search + "okBtn\nwait 1\n" +
                "type " + search + "input 701\nclick " + search + "okBtn\nwait 6\nshow\n");
            // The refusal's text is its key: the texts table has no row for it (as in the dance hall's search).
            Assert.Contains("tip: InputCorrectRoomNum", run.Output);
            Assert.Equal(new byte[] { 0xBD, 2, 0, 0 }, run.Server.Frames.Single(f => f.Key == "MSG_C2S_Party_Join").Value);
            Assert.Equal("701", run.Text("ui_yacht_partyroom", "m_RoomNum"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void Yacht_TheBulletScreensCashGift_InRosesParty_ThenTheDaysLastOneUsedRefused()
        {
            const string barrage = "ui_yacht_barrage ";
            var run = new PlayerRun("world.replies", "home.replies", "home-yacht-guest.replies");
            run.Run(PlayerRun.EnterWorld + PartyTab + "click ui_select_room m_FindBtn\ntype ui_select_room searchRoomCtrl/input 702\n" +
                "click ui_select_room searchRoomCtrl/okBtn\nwait 6\nclick ui_yacht_partyroom m_GiftBtn\nwait 1\nshow\n" +
                "click " + barrage + "costs/m_BarrageCost0\ntype " + barrage + "m_TextInput Happy birthday Rose!\nclick " + barrage + "m_SendBtn\nwait 2\n" +
                "click ui_yacht_partyroom m_GiftBtn\nwait 1\nclick " + barrage + "costs/m_BarrageCost0\ntype " + barrage + "m_TextInput Again!\n" +
                "click " + barrage + "m_SendBtn\nwait 1\nclick " + barrage + "m_CloseBtn\nwait 1\nshow\n");
            // A guest's window offers t_partyroom 1's cash gift (10 gold); two of three given today, one left.
            Assert.Contains("label costs/m_BarrageCost0/_@lblCount: 10", run.Output);
            Assert.Contains("label m_LeftTimesTips: " + string.Format(Localization.Get("剩余礼金赠送次数：{0}/{1}"), 1, 3), run.Output);
            // One line sent (party 702, gold 3, 10): it shows as a cash gift's line; the next is refused.
            byte[] sent = run.Server.Frames.Single(f => f.Key == "MSG_C2S_PartyBulletScreen").Value;
            Assert.Equal(new byte[] { 0xBE, 2, 0, 0, 3, 10, 0, 0, 0 }, sent.Take(9).ToArray());
            Assert.Contains("tip: " + Localization.Get("您今日礼金次数已用完"), run.Output);
            Assert.Equal("Happy birthday Rose!", run.Text("ui_yacht_partybuttlescreen", "prefabRoot/bsPrefabs1/lblContent"));
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void DreamIsland_TheFireworksLuckyPool_ThisOnesRanking_ThenTheLastOnesWinners()
        {
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld + "click ui_world_map UI_Panel/Names/DreamIsLand/Sprite\nwait 5\nclick ui_dream_is_land btnLuckyFireworks\nwait 1\n" +
                "click ui_dreamisland_fireworks m_BtnLuck\nwait 3\nshow\nclick ui_luckylottery m_btnClose\nwait 1\n" +
                "click ui_dreamisland_fireworks m_BtnLastLuck\nwait 3\nshow\n");
            run.AssertSent("MSG_C2S_DreamIsland_Rank");
            // This pool: 1000 gems (half the 2000 gathered); its lucky prize 20% of it, half to the first: 100. The role
            // second: t_partyisland_firework_rank's 30% of the 80% left, 240.
            Assert.Contains("label m_lblJiangChiCount: 1000", run.Output);
            Assert.Contains("label lbl_PreRewardCount: 100", run.Output);
            Assert.Contains("label m_wrapContentHelper/0/m_PlayerName: Rose", run.Output);
            Assert.Contains("label m_selfRank: 2", run.Output);
            Assert.Contains("label m_selfGem: " + string.Format(Localization.Get("预期可获得钻石：{0}"), 240), run.Output);
            // The last pool (t_partyisland_firework_opentime 0, ended): 300 gems shown, Rose its winner and lucky star.
            run.AssertSent("MSG_C2S_DreamIsland_PreRank");
            Assert.Equal(Localization.Get("上期奖池(已结束)"), run.Text("ui_luckylottery", "m_lblTitle"));
            Assert.Equal("300", run.Text("ui_luckylottery", "m_lblJiangChiCount"));
            Assert.Equal("Rose", run.Text("ui_luckylottery", "m_TopInfoList0/lb_name"));
            Assert.Equal("150", run.Text("ui_luckylottery", "lbl_RewardCount"));
            Assert.Equal(Localization.Get("未上榜"), run.Text("ui_luckylottery", "m_selfRank"));
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
