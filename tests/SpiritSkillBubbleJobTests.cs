using Xunit;

namespace Game.Tests
{
    /// <summary>The carried spirit's skill bubble (profile group), through the boot with PlayerRun.</summary>
    public class SpiritSkillBubbleJobTests
    {
        [Fact]
        public void SpiritSkillBubble_ItsClickTakesTheCarrySkillsReward_ThenItIsGone()
        {
            var run = new PlayerRun("world.replies", "spirits.replies", "spirit-bubble.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnSpiritCity\nwait 5\nshow\n" +
                "click ui_spirit_skill_reward btnGet\nwait 2\nshow\n" +
                "click ui_item_reward m_Bg\nwait 1\nshow\n");
            string[] shows = run.Output.Split("> show");
            // Pip's skill fired: its bubble over Pip; its click takes the reward (2 times 100 gold).
            Assert.Contains("window ui_spirit_skill_reward ", shows[1]);
            Assert.Single(run.Received, "MSG_C2S_Sprite_GetCarrySkillReward");
            Assert.Contains("window ui_item_reward ", shows[2]);
            Assert.Contains("m_countLabel: 200", shows[2]);
            Assert.DoesNotContain("window ui_spirit_skill_reward ", run.LastShow);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
