/*
 * Shows one team in the team finder list and sends a join request on click. Show resolves the
 * chapter from the team's settings and then the area from that chapter, and fills the three labels
 * from them. It then fills each player slot with the member at the same index, or with null for a
 * slot past the member list. The entry click sends the stored team's id together with
 * ClientSpirit's CurTrainerTeamId.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_FindTeam : MonoBehaviour
    {
        [SerializeField]
        GameObject m_BtnEntry;

        [SerializeField]
        UILabel m_LblAreaName;

        [SerializeField]
        UILabel m_LblLevel;

        [SerializeField]
        UILabel m_LblDiff;

        [SerializeField]
        UI_Cell_Spirit_Fight_FindTeam_Player[] m_Players;

        ClientData.SpriteTeamInfo m_SpriteTeamInfo;

        void Awake()
        {
            UIEventListener.Get(m_BtnEntry).onClick = OnClickEntry;
        }

        public void Show(ClientData.SpriteTeamInfo teamInfo)
        {
            m_SpriteTeamInfo = teamInfo;

            Item_t_spirit_fight_chapter c = Config_t_spirit_fight_chapter.Singleton.GetConfig(teamInfo.m_set.m_nChapterID);
            Item_t_spirit_fight_area a = Config_t_spirit_fight_area.Singleton.GetConfig(c.f_AreaID);

            m_LblAreaName.text = a.f_AreaName;
            m_LblLevel.text = c.f_ChapterName;
            m_LblDiff.text = c.f_ChapterDifficultyName;

            // With 4 slots and 2 members, slots 0 and 1 get members and slots 2 and 3 get null.
            for (int i = 0, max = m_Players.Length; i < max; ++i)
            {
                m_Players[i].SetInfo(i, i < teamInfo.m_listPlayer.Count ? teamInfo.m_listPlayer[i] : null);
            }
        }

        void OnClickEntry(GameObject go)
        {
            // Uses the team passed to the last Show call.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SendMsgPVPSpriteEnterTeam(m_SpriteTeamInfo.m_nID, JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.CurTrainerTeamId);
        }

        /// <summary>
        /// Does nothing, so the cell stays active.
        /// </summary>
        public void Hide()
        {

        }
    }
}
