/*
 * Fills another player's achievement panel. ClientHonor turns the player's achievement list into
 * display items and a point total. Each item is shown in a pooled cell under the grid, and HideUI
 * hides every cell created so far.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
using System.Collections.Generic;

namespace Modules.UI
{

    public class OtherPlayer_AchievementCtrl : MonoBehaviour
    {

        [SerializeField] private UIWrapContent m_UIWrapContent;
        [SerializeField] private UILabel m_LabelAchievement;
        [SerializeField] private UIGrid m_grid;
        [SerializeField] private UI_Cell_Achievement m_template;

        private List<UI_Cell_Achievement> m_AchItemList = new List<UI_Cell_Achievement>();
        private List<PernalShowAchievementItem> achievementDataList = new List<PernalShowAchievementItem>();
        private int m_TotalCount = 5;
        private uint totalPoint;

        public void Reset(OtherPlayerInfo info)
        {
            // Both the item list and the point total are filled by reference, so the same list
            // object is reused on every call.
            CSingleton<ClientHonor>.Singleton.SetOtherRoleAchDataList(info.ListAchievement, ref achievementDataList, ref totalPoint);

            for (var i = 0; i < achievementDataList.Count; i++)
            {
                UI_Cell_Achievement ach;
                // Cells are reused by index. A new cell is cloned from the template only when
                // there are more items than cells already created.
                if (i < m_AchItemList.Count)
                {
                    ach = m_AchItemList[i];
                }
                else
                {
                    ach = NGUITools.AddChild(m_grid.gameObject, m_template.gameObject).GetComponent<UI_Cell_Achievement>();
                    m_AchItemList.Add(ach);
                }
                ach.ShowUI(achievementDataList[i]);
            }

            // The grid is repositioned after all cells are filled, so it lays out any newly added
            // children.
            m_grid.Reposition();
            m_LabelAchievement.text = totalPoint.ToString();
        }

        public void HideUI()
        {
            for (int i = 0, length = m_AchItemList.Count; i < length; i++)
            {
                m_AchItemList[i].HideUI();
            }
        }
    }
}
