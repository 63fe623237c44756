/*
 * Reuses the create-team window as a team filter: it shows every filter option with its own
 * background. On OK it broadcasts the chosen area, group and difficulty to the find-team window,
 * then closes.
 */
using UnityEngine;
using Modules.UI;
using UnityEngine.Internal;
using DG.Tweening;
using Modules;
using JallaRa.Network.Utility;
using Common.Messenger;
using ClientData;

namespace Modules.UI
{
    public class UI_Spirit_Fight_FindTeam_FilterWnd : UI_Spirit_Fight_CreateTeamWnd
    {
        public static void CreateWnd(SpiritCreateTeamExData exData)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_find_team_filter, UIFlag.none, false, exData);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_fight_find_team_filter;
        }

        protected override void InitShowWnd()
        {
            m_ShowAllFilter = true;
            m_TexBg.SetMainTexture("SpiritImage/", "spirit_fight_find_team_filter");
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            // An unchanged selection sends nothing, so the find-team list and its page stay as
            // they are.
            if (m_AreaChange || m_GroupChange || m_DiffChange)
            {
                Messenger<uint, uint, uint>.Broadcast("Str_OnSpriteFightFilterFinishClick", m_AreaID, m_GroupID, m_Diff);
            }
            Close();
        }
    }
}
