/*
 * Popup listing every entry of the family head-frame config table, one UI_Cell_FamilyHelp per
 * entry. Each cell's state is judged against the family's highest kinship value. Every time the
 * popup is shown, it reads that value once, destroys the previous cells, builds fresh ones and
 * repositions the grid. A cell's button calls ActiveHeadFrame, which sends the request. When the
 * response message arrives, every cell rechecks ownership against the stored value. The response
 * listener is added and removed through the window's message hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using Common.Messenger;
using ClientData;

namespace Modules.UI
{
    public class UI_FamilyHelp : UI_PopupWnd
    {
        /// <summary>
        /// 单元格预制件
        /// </summary>
        [SerializeField] private GameObject prefabCell;
        /// <summary>
        /// 单元格预制件父物体
        /// </summary>
        [SerializeField] private GameObject cellRoot;
        /// <summary>
        /// 九宫格
        /// </summary>
        [SerializeField] private UIGrid grid;
        /// <summary>
        /// 最大亲密度
        /// </summary>
        private uint maxValue = 0;
        private List<UI_Cell_FamilyHelp> listCell = new List<UI_Cell_FamilyHelp>();

        public static void CreateWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_family_help);
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_family_help;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener(ClientFamily.strGetFamilyHeadFrameRes, OnGetFamilyHeadFrameRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener(ClientFamily.strGetFamilyHeadFrameRes, OnGetFamilyHeadFrameRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Read once per show; OnGetFamilyHeadFrameRes reuses this stored value rather than
            // reading it again.
            maxValue = CSingleton<ClientFamily>.Singleton.MaxKinshipValue;
            // Cells are rebuilt on every show, so the old ones are destroyed first; entries whose
            // objects are already destroyed compare as null and are skipped.
            for(int i = 0; i < listCell.Count; i++)
            {
                if(listCell[i] != null)
                    NGUITools.Destroy(listCell[i].gameObject);
            }
            listCell.Clear();
            for(int i = 0; i < Config_t_family_head_frame.Singleton.Array.Length; i++)
            {
                GameObject go = NGUITools.AddChild(cellRoot, prefabCell);
                // Each child is named by its index in the config array.
                go.name = i.ToString();
                UI_Cell_FamilyHelp cell = go.GetComponent<UI_Cell_FamilyHelp>();
                cell.Show(maxValue, Config_t_family_head_frame.Singleton.Array[i], this);
                listCell.Add(cell);
            }
            // Lays out the children once all of them are added.
            grid.Reposition();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
        public void ActiveHeadFrame(uint itemID)
        {
            CSingleton<ClientFamily>.Singleton.SendMsgGetFamilyHeadFrame(itemID);
        }
        private void OnGetFamilyHeadFrameRes()
        {
            // Uses the same maxValue as Show, so between the show and the response only item
            // ownership can change a cell's state.
            for(int i = 0; i < listCell.Count; i++)
            {
                listCell[i].RefreshActiveState(maxValue);
            }
        }
    }
}
