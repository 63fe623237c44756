/*
 * Shows a popup that previews the possible rewards of one spirit hatch pool. OnShowWnd takes the
 * pool id from the window data and sets the description from the pool's constant config. It then
 * rebuilds the grid with one cell per hatch config row of that pool, and finally attaches click
 * handlers to those cells. The dictionary from config row to cell links the build step and the
 * click step. On click, the row is looked up by its cell and turned into a reward for the captured
 * gender, which opens either the item info window or the spirit window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SpiritHatchDetailWnd : UI_PopupWnd
    {
        [SerializeField]
        private UITextureEx m_Bg;
        [SerializeField]
        private UILabel m_DescInfo;
        [SerializeField]
        private GameObject m_Cell;
        [SerializeField]
        private UIGrid m_Grid;

        /// <summary>
        /// Rebuilt on every show; OnItemClick finds the clicked row by searching these values for
        /// the cell.
        /// </summary>
        private Dictionary<Item_t_spirit_hatch, GameObject> rewardPerviewDic;
        /// <summary>
        /// Captured once in InitWndOnAwake and passed to ConvertStringToReward by both the cell
        /// builder and the click handler.
        /// </summary>
        private Sex_Type gender;
        private uint pool_id;

        #region Init

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_spirit_hatch_detailwnd;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            rewardPerviewDic = new Dictionary<Item_t_spirit_hatch, GameObject>();

            gender = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            this.m_Bg.SetMainTexture("CommonTex", "panel_bg_new_big", true, false, false);

            // The unboxing cast needs ExData to hold a boxed uint; any other boxed type throws
            // InvalidCastException.
            this.pool_id = (uint)wndData.ExData;

            LoadInfo();
            LoadRewards();

            // Must run after LoadRewards, because it attaches handlers only to cells already
            // stored in rewardPerviewDic.
            AddEventListener();
        }

        #endregion

        #region Logics

        private void LoadInfo()
        {
            // Uses the first constant row whose f_HatchPoolID matches the pool.
            m_DescInfo.text = Config_t_spirit_hatch_constant.Singleton.Array.FirstOrDefault(x => x.f_HatchPoolID == pool_id).f_Pooldescription;
        }

        private void LoadRewards()
        {
            // Old cells are destroyed and the map is cleared so that showing the window again does
            // not stack a second set of cells.
            if (m_Grid.transform.childCount != 0)
            {
                foreach (Transform c in m_Grid.transform)
                {
                    Destroy(c.gameObject);
                }
            }
            rewardPerviewDic.Clear();

            List<Item_t_spirit_hatch> l = new List<Item_t_spirit_hatch>();
           // Rows are sorted by f_ProduceType descending, so spirits (type 1) come before items
           // (type 0). Within each type they are ordered by reward item id, then count, using the
           // female or male reward field. For example, types 0, 1, 0 are shown as 1, 0, 0.
           if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl)
            {
                l = Config_t_spirit_hatch.Singleton.Array.Where(s => s.f_HatchPoolID == pool_id)
                    .OrderByDescending(s => s.f_ProduceType).ThenBy(s => s.ProduceItem_F.ItemID).ThenBy(s => s.ProduceItem_F.ItemCount).ToList();
            }

            else
            {
                l = Config_t_spirit_hatch.Singleton.Array.Where(s => s.f_HatchPoolID == pool_id)
                    .OrderByDescending(s => s.f_ProduceType).ThenBy(s => s.ProduceItem_M.ItemID).ThenBy(s => s.ProduceItem_M.ItemCount).ToList();
            }

            foreach (Item_t_spirit_hatch config in l)
            {
                GameObject o = NGUITools.AddChild(m_Grid.gameObject, m_Cell);
                o.SetActive(true);
                rewardPerviewDic[config] = o;
                LoadSingleReward(o.transform, config);
            }
            // Reposition lays the grid out at once, and repositionNow asks NGUI to lay it out
            // again on its next update.
            m_Grid.Reposition();
            m_Grid.repositionNow = true;
        }

        /// <summary>
        /// Fills one cell from a config row. It needs child 0 of the cell to be a UILabel that
        /// shows "X" plus the count (count 5 gives "X5") and child 1 to be a UITextureEx for the
        /// icon. Both early returns leave the cell without a label or icon.
        /// </summary>
        private void LoadSingleReward(Transform trans, Item_t_spirit_hatch item)
        {
            string path;
            RewardItemElem reward = ConvertStringToReward(item, gender);

            if (reward == null)
            {
                Debug.Log("Gender Settings Error");
                return;
            }

            // Type 0 takes its icon name from the item config and type 1 takes its resource name
            // from the spirit config; any other type is logged and left blank.
            switch (item.f_ProduceType)
            {
                case 0:
                    path = Config_t_item.Singleton.GetConfig(reward.m_nItemID).f_IconName;
                    break;
                case 1:
                    path = Config_t_spirit.Singleton.GetConfigById(reward.m_nItemID).f_SpiritResources;
                    break;
                default:
                    Debug.Log("Settings Error");
                    return;
            }

            // Set Number of Item
            trans.GetChild(0).GetComponent<UILabel>().text = "X" + reward.m_nCount.ToString();

            // Set Item Texture
            trans.GetChild(1).GetComponent<UITextureEx>().SetMainTexture("ItemIcon", path);
        }

        #endregion

        #region Events

        private void AddEventListener()
        {
            foreach (GameObject go in rewardPerviewDic.Values)
            {
                UIEventListener.Get(go).onClick = OnItemClick;
            }
        }

        private void OnItemClick(GameObject go)
        {
            // Find itemConfig
            if (rewardPerviewDic.ContainsValue(go))
            {
                // Linear search by value; ContainsValue above guarantees a match, so Key is never
                // the default.
                Item_t_spirit_hatch itemConfig = rewardPerviewDic.Select(s => s).Where(s => s.Value == go).FirstOrDefault().Key;

                RewardItemElem rewardItem = ConvertStringToReward(itemConfig, gender);

                if (rewardItem == null)
                {
                    Debug.Log("Gender Settings Error");
                    return;
                }

                // Send To ItemInfo
                switch (itemConfig.f_ProduceType)
                {
                    // Items
                    case 0:
                        // The item info window receives a new ClientItemData built from the
                        // reward's id, count and m_nMatune.
                        ClientItemData clientItemData = ClientItemData.CreateItem(rewardItem.m_nItemID, rewardItem.m_nCount, rewardItem.m_nMatune);
                        UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, clientItemData);
                        break;
                    // Spirits
                    case 1:
                        // For a spirit, the window opens by the spirit's group id instead of the
                        // spirit id.
                        uint curFragmentGroupId = Config_t_spirit.Singleton.GetConfigById(rewardItem.m_nItemID).f_Group;
                        UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_evolve_chain, UIFlag.ui_spirit_cultivate, false, curFragmentGroupId);
                        break;
                    default:
                        Debug.Log("Settings Error");
                        break;
                }
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Selects the male or female produce field by gender and passes it to RewardItemElem. Both
        /// and any other value give null, which both callers log as a gender settings error before
        /// returning.
        /// </summary>
        private RewardItemElem ConvertStringToReward(Item_t_spirit_hatch item, Sex_Type gender)
        {
            switch(gender)
            {
                case Sex_Type.Boy:
                    return new RewardItemElem(item.f_ProduceIDM);
                case Sex_Type.Girl:
                    return new RewardItemElem(item.f_ProduceIDF);
                case Sex_Type.Both:
                    return null;
                default:
                    return null;
            }
        }

        #endregion
    }

}
