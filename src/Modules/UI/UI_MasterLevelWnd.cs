/*
 * Lists master rank level groups. Each time the window shows, it creates one cell under the grid
 * for every group in the rank config's group dictionary, gives each cell a level title and a bonus
 * line, and then repositions the grid.
 */
using Modules.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MasterLevelWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private UIGrid grid;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_level);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_level;
        protected override void OnShowWndEx(UIWndData wndData)
        {
            foreach (var item in Config_t_master_rank.Singleton.groupDic)
            {
                GameObject obj = Instantiate(cellPrefab, grid.transform);
                UI_Cell_Master_Level ui = obj.GetComponent<UI_Cell_Master_Level>();
                List<Item_t_master_rank> list = item.Value;
                // The title uses the first and last entries of the group in list order: levels 3,
                // 4, 5 give LV3-5, and a one-entry group at level 3 gives LV3.
                string title = item.Value.Count == 1 ? string.Format("LV{0}", list[0].f_MasterLevId) 
                    : string.Format("LV{0}-{1}", list[0].f_MasterLevId, list[list.Count - 1].f_MasterLevId);
                // Both bonuses come from the group's first entry only, each taken modulo 100, so
                // an exp multiplier of 120 shows as 20.
                string content = string.Format(Localization.Get("经验+{0}%;金币+{1}%"), list[0].f_ExpMul % 100, list[0].f_GoldMul % 100);
                ui.Show(title, content);
            }
            grid.Reposition();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
    }

}
