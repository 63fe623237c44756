using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The yacht party room's jobs of the sixth pass (the reward, love and wish), with
    /// stubs/GameServer/world.replies and home.replies (home-yacht-started.replies: a party already started).</summary>
    public class HomeJobTests6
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
            // The love window: t_partyroom 1's game rewards (50 gold, 10 gems) as the least bonus; no game played today.
            Assert.Contains("input m_Add_GemInput: 10", run.Output);
            Assert.Contains("input m_Add_GoldInput: 50", run.Output);
            Assert.Contains("label m_LeftTimesTips: " + string.Format(Localization.Get("剩余游戏次数：{0}/{1}"), 0, 3), run.Output);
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
    }
}
