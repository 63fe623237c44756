/*
 * Shows the master reward tips. Each time the window shows, it instantiates one cell under the
 * grid for every row of the master tips config, in array order, and repositions the grid once all
 * cells are added.
 */
using Modules.UI;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MasterRewardWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private UIGrid grid;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_reward);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_reward;

        protected override void InitWndOnAwakeEx()
        {

        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            int max = Config_t_master_tips.Singleton.Array.Length;
            for (int i = 0; i < max; i++)
            {
                GameObject obj = Instantiate(cellPrefab, grid.transform);
                UI_Cell_Master_Reward cell = obj.GetComponent<UI_Cell_Master_Reward>();
                // Each cell gets its whole config row and draws itself from it.
                cell.Show(Config_t_master_tips.Singleton.Array[i]);

            }
            grid.Reposition();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

    }

}
