using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class GroupJobTests3
    {
        [Fact]
        public void Family_TheShop_AnExchangeWithTooFewTeaSetsRefused_BuyingOneSent()
        {
            var run = new PlayerRun("world.replies", "groups.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_SpriteFamily\nwait 2\nclick ui_family btnShop\nwait 2\nshow\n" +
                "click ui_family_shop cellGrid/1/btnExchange\nwait 1\n" +
                "click ui_family_shop cellGrid/1/btnBuy\nwait 1\nshow\nclick ui_family_shop_buy m_BtnBuy\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("  label cellGrid/1/lblName: Wave card", run.Output);
            Assert.Contains("  label cellGrid/1/lblPrice: 10", run.Output);
            // Sending it to a member costs 10 tea sets, the player has 5: refused before the member list.
            Assert.Contains("tip: 货币不足", run.Output);
            Assert.Contains("  label m_ItemCost: 10", run.Output);
            Assert.Single(run.Received, "MSG_C2S_SendFamilyMemberExchangeGift");
            Assert.Contains("tip: 购买成功", run.Output);
            Assert.DoesNotContain("window ui_family_shop_buy ", run.LastShow);
        }
    }
}
