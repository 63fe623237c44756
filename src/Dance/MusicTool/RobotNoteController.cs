/*
 * Reports the total note count of whichever chart controller is in play to the casual battle
 * singleton, as its robot note number. Each constructor takes one controller kind (bubble,
 * audition, dynamic or track) and does the same thing. The object keeps no state, so constructing
 * it is its whole effect.
 */
using ClientData;
using Modules.UI;
using JallaRa.Network.Utility;

namespace Dance.MusicTool
{
    public class RobotNoteController
    {
        /// <summary>
        /// 泡泡
        /// </summary>
        /// <param name="controller"></param>
        public RobotNoteController(BubbleNoteController controller)
        {
            // A count is reported only when m_PvpTeamInfo is set; otherwise the controller is
            // never asked for its count.
            if (CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo != null)
            {
                CSingleton<ClientCasualBattle>.Singleton.SetRobotNoteNum(controller.GetTotalNoteNum());
            }
        }

        /// <summary>
        /// 试听
        /// </summary>
        /// <param name="controller"></param>
        public RobotNoteController(AuditionArrowsController controller)
        {
            if (CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo != null)
            {
                CSingleton<ClientCasualBattle>.Singleton.SetRobotNoteNum(controller.GetTotalNoteNum());
            }
        }

        /// <summary>
        /// 动态
        /// </summary>
        /// <param name="controller"></param>
        public RobotNoteController(DynamicArrowsController controller)
        {
            if (CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo != null)
            {
                CSingleton<ClientCasualBattle>.Singleton.SetRobotNoteNum(controller.GetTotalNoteNum());
            }
        }

        /// <summary>
        /// 轨迹
        /// </summary>
        /// <param name="controller"></param>
        public RobotNoteController(TrackNoteController controller)
        {
            if (CSingleton<ClientCasualBattle>.Singleton.m_PvpTeamInfo != null)
            {
                CSingleton<ClientCasualBattle>.Singleton.SetRobotNoteNum(controller.GetTotalNoteNum());
            }
        }
    }
}
