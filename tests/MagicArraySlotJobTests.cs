using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The magic array's slots, with stubs/GameServer/world.replies, spirits.replies and spirits-array.replies.</summary>
    public class MagicArraySlotJobTests
    {
        [Fact]
        public void MagicArray_SolPutInTheOpenSlot_TwiceRefused_PipTakenOut()
        {
            // The slots as the stage's prefab places them: 0 left of the screen's centre, 1 at it.
            const string array = "click ui_spirit_magic_array ";
            const string slot0 = array + "txModel 390 360\nwait 1\n", slot1 = array + "txModel 640 360\nwait 1\n";
            const string put = array + "spiritCellRoot/prefabSpirit(Clone)/btnPut\nwait 1\n";
            var run = new PlayerRun("world.replies", "spirits.replies", "spirits-array.replies");
            run.Run(PlayerRun.EnterWorld +
                "click ui_world m_BRBtnCtrl/m_BtnSprite\nwait 1\nclick ui_world m_BRBtnCtrl/m_BtnArrayDeployment\nwait 2\n" +
                array + "btnLaunch\nwait 8\n" + array + "rewardWnd/btnOK\nwait 1\n" + slot1 + "show\n" + put + "show\n" +
                slot0 + array + "btnPutSpirit\nwait 1\n" + put + array + "btnCloseSpiritRoot\nwait 1\n" +
                slot0 + array + "btnRemoveSpirit\nwait 1\n");
            Assert.DoesNotContain("Exception", run.Output);
            string[] shows = run.Output.Split("> show");
            // The open slot offers the full-star spirits: Sol (t_spirit 103, crit 250 hundredths).
            Assert.Contains("label spiritCellRoot/prefabSpirit(Clone)/lblName: Sol", shows[1]);
            Assert.Contains("label lblTotalCrit: 0%", shows[1]);
            Assert.Contains("label lblTotalCrit: 2%", shows[2]);
            // Sol, now in slot 1, can't be put in Pip's slot too: its put button is gone, nothing sent.
            Assert.Contains("not active: ui_spirit_magic_array spiritCellRoot/prefabSpirit(Clone)/btnPut", run.Output);
            var frames = run.Server.Frames.Where(f => f.Key == "MSG_C2S_Sprite_MagicArrayReplace").Select(f => f.Value).ToArray();
            Assert.Equal(2, frames.Length);
            Assert.Equal(1, frames[0][0]);
            Assert.EndsWith("S7", System.Text.Encoding.ASCII.GetString(frames[0]));
            // Pip taken out of slot 0: an empty spirit id.
            Assert.Equal(0, frames[1][0]);
            Assert.Equal(3, frames[1].Length);
        }
    }
}
