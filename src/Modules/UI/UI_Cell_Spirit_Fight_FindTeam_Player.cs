/*
 * A player slot in the team finder whose head click opens the player board for the inherited
 * m_RoleID, with the team finder UI flag, when that id is not 0.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_FindTeam_Player : UI_Cell_Spirit_Fight_Player_Base
    {
        void Awake()
        {
            UIEventListener.Get(m_HeadItem.gameObject).onClick = OnClickHead;
        }

        void OnClickHead(GameObject go)
        {
            if (m_RoleID != 0)
            {
                UI_Chat_PlayerBoardWnd.CreateUI(m_RoleID, UIFlag.ui_spirit_fight_find_team, null);
            }
        }
    }
}
