/*
 * Shows three cells for one team, passing each its index, the team, the group id and null.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// CF_Main_UI_Spirit_Team_Edit_Group的行为组件
    /// </summary>
    public class UI_Spirit_Team_Edit_Group : MonoBehaviour
    {
        byte GroupID = 1;

        [SerializeField] private UI_Spirit_Team_Edit_GroupCell[] cellItems = new UI_Spirit_Team_Edit_GroupCell[3];

        public void Show(SpriteTeam team, byte groupID)
        {
            GroupID = groupID;
            for (int i = 0; i < 3; i++)
            {
                cellItems[i].Init(i, team, groupID, null);
            }
        }
    }
}
