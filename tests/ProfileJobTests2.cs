using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>More profile-group jobs (star avenue, the top bar's gifts), with world.replies, profile.replies
    /// and the job's own file.</summary>
    public class ProfileJobTests2
    {
        [Fact]
        public void StarAvenue_Explore()
        {
            var run = new PlayerRun("world.replies", "profile.replies", "star-avenue.replies");
            run.Run(PlayerRun.EnterWorld + "wait 3\nshow\nclick ui_world_up_button m_BtnStarLight\nwait 3\nshow\n");
            System.IO.File.WriteAllText("/tmp/i33b.out", run.Output + "\n---\n" + string.Join("\n", run.Received));
        }
    }
}
