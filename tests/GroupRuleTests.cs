using System.Reflection;
using Modules.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dance group's title-reward control, placed by a prefab: its click shows the reward item.</summary>
    [Collection("Engine")]
    public class GroupRuleTests : IClassFixture<BootedGame>
    {
        private readonly BootedGame m_Game;

        public GroupRuleTests(BootedGame game)
        {
            m_Game = game;
        }

        [Fact]
        public void TitleRewardControl_WindowKind_ClickShowsTheItemInfo()
        {
            // The control as a prefab places it: a window kind showing item 30501.
            var prefab = (DanceGroupTitleRewardCtrl)PlaceholderFactory.Create(typeof(DanceGroupTitleRewardCtrl), "title_reward");
            typeof(DanceGroupTitleRewardCtrl).GetField("rewardType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(prefab, DanceGroupTitleRewardType.Wnd);
            typeof(DanceGroupTitleRewardCtrl).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(prefab, 30501u);
            var ctrl = Object.Instantiate(prefab.gameObject).GetComponent<DanceGroupTitleRewardCtrl>();
            var tex = (UITexture)typeof(DanceGroupTitleRewardCtrl).GetField("tex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ctrl);
            m_Game.RunUntil(() => false, 0.2f);

            Assert.True(NGUIInput.Click(tex.gameObject));
            Assert.True(m_Game.RunUntil(() => UIManager.IsUIShowing(UIFlag.ui_item_info), 5), "the item info did not show");
            var shown = (ClientData.ClientItemData)typeof(UI_ItemInfoWnd).GetField("oneItem", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(UIManager.GetUIWnd(UIFlag.ui_item_info));
            Assert.Equal(30501u, shown.ItemID);
            // The window kind neither opens the base window nor hides itself.
            Assert.False(UIManager.IsUIShowing(UIFlag.ui_dance_base));
            Assert.True(ctrl.gameObject.activeSelf);
        }
    }
}
