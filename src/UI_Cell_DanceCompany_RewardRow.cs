/*
 * Fills a fixed set of reward cells from the list, starting at position min. Cells past the list's
 * end are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Cell_DanceCompany_RewardRow : MonoBehaviour {

    [SerializeField]
    private UI_Cell_DanceCompany_Reward[] m_ArryItem;

    public void InitData(int min, int max, List<Item_t_dancecompany_war_reward> list) {
        var count = list.Count;
        for (int i = 0, len = m_ArryItem.Length; i < len; i++) {
            // With 4 cells, min 8 and 10 entries, cells 0 and 1 show entries 8 and 9, and cells 2
            // and 3 are hidden.
            if (min + i >= count) {
                m_ArryItem[i].Show = false;
                continue;
            }
            m_ArryItem[i].ShowUI(list[min + i]);
        }
    }
}
