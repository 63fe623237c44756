/*
 * A popup that previews match rewards. From config row 1 it fills the time and explanation labels.
 * It then adds one cell per preview entry, names each cell by its index, and fills it from the
 * male or female list according to the player's sex. The grid is repositioned once all cells are
 * added. UI_Cell_RewardPerview reads the cell name back to know which entry was clicked.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using Common.Messenger;
using System.Collections.Generic;
using Common;

namespace Modules.UI
{
    public class UI_Match_RewardPreviewWnd : UI_PopupWnd
    {
        [SerializeField] UILabel timeConstraint;
        [SerializeField] UILabel desc;
        [SerializeField] UILabel details;
        [SerializeField] GameObject prefabCell;
        [SerializeField] GameObject cellRoot;
        [SerializeField] UIGrid grid;
        UI_Cell_RewardPerview cell;
        List<string> explanationList;
        bool isBoy;
        bool isGirl;

        public static void CreateWnd()
        {
            // Opens the preview popup synchronously, with ui_casual_battle passed as the first
            // argument.
            UIManager.ShowUISync(UIFlag.ui_casual_battle, UIFlag.ui_match_reward_preview, UIFlag.none);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_match_reward_preview;
        }

        /// 显示时被调用
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            isBoy = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy;
            isGirl = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl;

            timeConstraint.text = Config_t_match_reward_pre.Singleton.GetConfig(1).f_Time;
            desc.text = Config_t_match_reward_pre.Singleton.GetConfig(1).f_Explanation;

            // The loop count comes from RewardPreviewF. RewardPreviewM is read with the same
            // index, so it needs at least as many entries.
            for (int i = 0; i < Config_t_match_reward_pre.Singleton.GetConfig(1).RewardPreviewF.Count; i++)
            {
                GameObject rewards = NGUITools.AddChild(cellRoot, prefabCell);
                // The cell parses this name back with Convert.ToInt32 to find its entry.
                rewards.name = i.ToString();
                rewards.SetActive(true);
                cell = rewards.GetComponent<UI_Cell_RewardPerview>();
                if (isBoy)
                {
                    cell.Show(Config_t_match_reward_pre.Singleton.GetConfig(1).RewardPreviewM[i], this);
                }
                if (isGirl)
                {
                    cell.Show(Config_t_match_reward_pre.Singleton.GetConfig(1).RewardPreviewF[i], this);
                }
            }
            // Repositioning after the loop lays out every added cell at once.
            grid.Reposition();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();          
        }
    }
}
