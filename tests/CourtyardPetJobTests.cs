/*
 * Drives one scripted player run through the courtyard's pet manager: it buys the first pet in the
 * shop, opens the placement window and toggles that pet's Cur button twice, dumping the UI after
 * each step. The assertions read those dumps in script order, then count the placement messages
 * the server received.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Profile-group jobs (the courtyard's pets placed), with world.replies and home.replies.</summary>
    public class CourtyardPetJobTests
    {
        [Fact]
        public void CourtyardPets_TheAdoptedPuppyIsPlaced_ThenTakenBack()
        {
            // Path prefix of the first pet cell in the shop panel; only its buy button is appended
            // to it below.
            const string Cell = "ui_courtyard_shop_manager PanelPet/WrapContent2/0/Items0/";
            var run = new PlayerRun("world.replies", "home.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world_map UI_Panel/Names/Courtyard/Sprite\nwait 5\n" +
                "drag ui_courtyard_external_main m_CameraCtrl 620 0\nwait 3\nclick ui_courtyard_external_main m_CameraCtrl 1005 459\nwait 6\n" +
                "click ui_courtyard_external_main m_CameraCtrl 826 474\nwait 3\n" +
                "click ui_courtyard_shop_manager m_BtnPet\nwait 1\nclick ui_courtyard_shop_manager m_BtnPetGet\nwait 2\n" +
                "click " + Cell + "m_btnBuyPet\nwait 2\n" +
                "click ui_courtyard_shop_manager m_BtnPetManager\nwait 2\nclick ui_courtyard_shop_manager PanelPet/btn_SetPetPos\nwait 2\nshow\n" +
                "click ui_courtyard_pet Button1\nwait 1\n" +
                "click ui_courtyard_pet Scroll/WrapContent/0/Cur\nwait 2\nshow\n" +
                "click ui_courtyard_pet Scroll/WrapContent/0/Cur\nwait 2\nshow\n");
            // Each dump follows a '> show' marker, so index 0 holds everything before the first
            // dump and indices 1 to 3 are the three dumps in script order.
            var shows = run.Output.Split("> show");
            Assert.Contains("label Scroll/WrapContent/0/NameLbl: Puppy", shows[1]);
            Assert.Contains("label Scroll/WrapContent/0/CurLabel: " + Localization.Get("放 置"), shows[1]);
            Assert.Contains("label Scroll/WrapContent/0/CurLabel: " + Localization.Get("取 消"), shows[2]);
            Assert.Contains("label Scroll/WrapContent/0/CurLabel: " + Localization.Get("放 置"), shows[3]);
            // Placing and taking back each send exactly one ChangePetShow, so two Cur clicks must
            // give a count of two.
            Assert.Equal(2, run.Received.Count(r => r == "MSG_C2S_ChangePetShow"));
            Assert.DoesNotContain("ReceiveChangeHomeSpriteShow", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
