/*
 * Shows the master-apprentice bonds as a pooled scroll list. Start loads every bond config row
 * once. RefreshWrapContent then reads the player's bond value and the m_setBond ID list from
 * ClientMaster and lays out the cells, which OnInitializeItem fills from those fields. Other code
 * can call RefreshWrapContent again to redraw in place.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Master_BondWnd : MonoBehaviour
    {
        [SerializeField]
        private GameObject btnGotoQuest;

        // 师徒羁绊

        [SerializeField]
        private GameObject cellPrefab;

        [SerializeField]
        private UIWrapContentHelper contentHelper;

        [SerializeField]
        private UILabel labelValue;

        private List<Item_t_master_bond> listBond = new List<Item_t_master_bond>();
        private List<UI_Cell_Master_Bond> listCell = new List<UI_Cell_Master_Bond>();
        private List<byte> listBondRewards;
        private uint bondValue;
        private void Awake()
        {
            contentHelper.onInitItem = OnInitializeItem;

            UIEventListener.Get(btnGotoQuest).onClick = OnClickGotoQuest;
        }

        /// <summary>
        /// Row order follows the enumeration order of the config dictionary.
        /// </summary>
        private void Start()
        {
            foreach (var kv in Config_t_master_bond.Singleton.configDic)
            {
                listBond.Add(kv.Value);
            }

            RefreshWrapContent(true);
        }

        /// <summary>
        /// Each cell gets its config row, whether that row's f_BondId cast to byte is in
        /// listBondRewards, and the current bond value.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (listBond.Count > minIndex)
            {
                //如果nowConfigCount条目数小于minIndex的话，则不应该刷新
                listCell[wrapIndex].Show(listBond[minIndex], listBondRewards.Contains((byte)listBond[minIndex].f_BondId), bondValue);
            }
            else
            {
                listCell[wrapIndex].Hide();
            }
        }

        /// <summary>
        /// Player values are read before the item range is applied, so the cells drawn afterwards
        /// use them; listBondRewards stays null until this runs. The default of false keeps the
        /// scroll position.
        /// </summary>
        public void RefreshWrapContent(bool refresh = false)
        {

            if (!contentHelper.WasInitPrefab)
            {
                List<GameObject> gos = contentHelper.PrepareCell(cellPrefab);
                for (int i = 0, count = gos.Count; i < count; i++)
                {
                    UI_Cell_Master_Bond bond = gos[i].GetComponent<UI_Cell_Master_Bond>();
                    listCell.Add(bond);
                }
            }

            var info = CSingleton<ClientMaster>.Singleton.MasterInfo.Player;
            bondValue = info.m_nBond;
            labelValue.text = bondValue.ToString();
            listBondRewards = info.m_nBase.m_setBond;


            contentHelper.SetItemRange(listBond.Count);

            if (refresh)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.UpdateAllItem();
            }
        }

        private void OnClickGotoQuest(GameObject go)
        {
            TaskExtendData data = new TaskExtendData();
            data.tagIndex = 7; //师徒任务
            UIManager.ShowUISync(UIFlag.ui_task, UIFlag.none, data, UIFlag.ui_master_info);
        }
    }
}
