using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The fashion battle's next stage, with stubs/GameServer/world.replies and spirits.replies.</summary>
    public class FashionBattleStageJobTests
    {
        [Fact]
        public void FashionBattle_TwoWinsPassingTheOldPants_NextHeldBackForTheStory_ThenTheThirdStageStarts()
        {
            // Each stage's second board holds only the Old Pants (t_catwalk_part: -20 on these stages); passing
            // it without a pick leaves them to the opponent, whose total then falls below any of the player's.
            const string pickTheCoat = "click ui_fashion_battle_main m_partInfoList0/m_equipTexture\n";
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\nwait 1\nclick ui_world_up_button m_Btn_FashionBattle\nwait 25\n" + pickTheCoat + "wait 34\n" +
                "click ui_fashion_battle_actioncard scroll/wrapContent/0/useEquipUnequipBtnGo\nwait 16.5\nshow\n" +
                "click ui_catwalk_settlement m_BtnNext\nwait 8\n" +
                "click ui_fashion_battle m_startBattle\nwait 14\n" + pickTheCoat + "wait 60\nshow\n" +
                "click ui_catwalk_settlement m_BtnNext\nwait 6\nshow\n", 300);
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // Stage 101 won; after a first win the story comes first: Next is hidden, nothing more is sent.
            Assert.Contains("label m_Lbl_NextOrAgain: 下一关", shows[1]);
            Assert.Contains("not active: ui_catwalk_settlement m_BtnNext", run.Output);
            // Then stage 102 from the lobby, won too; its settlement's Next starts stage 103 (nothing sent).
            Assert.Contains("label m_Lbl_NextOrAgain: 下一关", shows[2]);
            var results = run.Server.Frames.Where(f => f.Key == "MSG_C2S_CatWalk_Result").Select(f => f.Value).ToArray();
            Assert.Equal(new uint[] { 101, 102 }, results.Select(r => BitConverter.ToUInt32(r, 0)));
            Assert.All(results, r => Assert.Equal(1, r[8]));
            Assert.Single(run.Received, "MSG_C2S_CatWalk_Info");
            Assert.Equal("第3关", run.Text("ui_fashion_battle_main", "m_mapNameLabel"));
            Assert.Equal("Autumn Walk", run.Text("ui_fashion_battle_main", "m_mapTypeNameLabel"));
            Assert.DoesNotContain("window ui_catwalk_settlement ", run.LastShow);
        }

        [Fact]
        public void FashionBattle_TheThirdStageWon_ItsNextStartsTheLastStage()
        {
            const string pickTheCoat = "click ui_fashion_battle_main m_partInfoList0/m_equipTexture\n";
            var run = new PlayerRun("world.replies", "spirits.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_checkin m_BtnClose\nwait 1\nclick ui_world_up_button m_Btn_FashionBattle\nwait 25\n" + pickTheCoat + "wait 34\n" +
                "click ui_fashion_battle_actioncard scroll/wrapContent/0/useEquipUnequipBtnGo\nwait 16.5\n" +
                "click ui_catwalk_settlement m_BtnNext\nwait 8\n" +
                "click ui_fashion_battle m_startBattle\nwait 14\n" + pickTheCoat + "wait 60\n" +
                "click ui_catwalk_settlement m_BtnNext\nwait 14\n" + pickTheCoat + "wait 60\nshow\n" +
                "click ui_catwalk_settlement m_BtnNext\nwait 6\nshow\n", 420);
            Assert.DoesNotContain("Exception", run.Output);
            // Stage 103, the last but one, won: its Next starts stage 104, with no box saying that no stage is left.
            Assert.Contains("label m_Lbl_NextOrAgain: 下一关", run.Output.Split("> show")[1]);
            Assert.DoesNotContain(Localization.Get("新关卡还在准备中，是否再次进行游玩？"), run.Output);
            Assert.Equal("第4关", run.Text("ui_fashion_battle_main", "m_mapNameLabel"));
        }
    }
}
