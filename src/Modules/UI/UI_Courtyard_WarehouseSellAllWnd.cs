/*
 * Confirms a bulk sale of courtyard warehouse items and previews what the sale will pay. OnShowWnd
 * takes the selected HomeHouseData list from ExData and keeps the items whose f_Sale_switch is 0.
 * It binds those items to recycled row cells and merges them by item ID into sellAllItemList.
 * ShowRewardList turns the merged list into one total per reward item. Selling sends one
 * GameMsg_C2S_HomeSellItems, asking first when any item has grade 3 or higher, and the
 * OnShowRewardItem message then opens the reward window and closes this one.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using System.Linq;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Courtyard_WarehouseSellAllWnd : UI_PopupWnd
    {
        [SerializeField]
        private GameObject m_btn_sellall;
        [SerializeField]
        private GameObject m_btn_close;
        [SerializeField]
        private GameObject m_btn_cancel;
        [SerializeField]
        private UITextureEx m_bg;
        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp;
        [SerializeField]
        private GameObject m_reward_grid;
        [SerializeField]
        private GameObject rewardCell;

        List<HomeHouseData> ItemList = new List<HomeHouseData>();              //符合选择的类型的物品列表
        public List<HomeHouseData> sellAllItemList = new List<HomeHouseData>();    //选中的列表
        public List<HomeHouseData> sellAllItemList_original = new List<HomeHouseData>();
        /// <summary>
        /// Reward totals built by ShowRewardList, with one entry per reward item ID.
        /// </summary>
        List<RewardItemElem> rewardPerviewList = new List<RewardItemElem>();
        UI_Cell_Warehosue_SellIncome cell;
        /// <summary>
        /// Asset handles for the row prefab loaded in OnShowWnd.
        /// </summary>
        List<NGUIAssetItem> m_asset = new List<NGUIAssetItem>();
        /// <summary>
        /// Row components taken from the prepared cells. OnInitializeItem indexes this list by
        /// wrapIndex.
        /// </summary>
        List<UI_Cell_WarehouseSellAllRow> m_WarehouseRow = new List<UI_Cell_WarehouseSellAllRow>();
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_warehouse_sellAll;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            m_bg.SetMainTexture("Courtyard", "warehouse_popup_bg", true);

            UIEventListener.Get(m_btn_sellall).onClick = OnClickSell;
            UIEventListener.Get(m_btn_close).onClick = OnClickCancel;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Without ExData, ItemList keeps its previous contents.
            if (wndData != null && wndData.ExData != null)
            {
                List<HomeHouseData> selectList = wndData.ExData as List<HomeHouseData>;
                //按出售开关筛选物品
                ItemList = selectList.Where(item => Config_t_home_warehouse.Singleton.GetConfig(item.itemID).f_Sale_switch == 0).ToList();
            }

            // The row prefab is loaded and the cells are prepared only on the first show. This
            // list of rows is filled inside the load callback.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                NGUIAssetItem asset = new NGUIAssetItem(UIFlag.ui_courtyard, "ui_cell_courtyard_sellall_warehouseRow");
                m_asset.Add(asset);
                asset.Load(() =>
                {
                    GameObject realPrefab = (GameObject)asset.Prefab;
                    var wrapCells = m_WrapContentHelp.PrepareCell(realPrefab);
                    for (int i = 0, max = wrapCells.Count; i < max; i++)
                    {
                        var row = wrapCells[i].GetComponent<UI_Cell_WarehouseSellAllRow>();
                        if (row)
                        {
                            m_WarehouseRow.Add(row);
                        }
                    }
                });
            }
            m_WrapContentHelp.onInitItem = OnInitializeItem;
            // The wrap range uses the filtered item count, not the merged count.
            m_WrapContentHelp.SetItemRange(ItemList.Count);
            m_WrapContentHelp.ResetChildPositions();

            //将出售的物品放到一个新的列表里面
            foreach (var item in ItemList)
            {
                // Each entry is copied into a new HomeHouseData, so adding counts never changes
                // ItemList. Entries with the same itemID have their counts summed; for example,
                // [(A,2),(B,1),(A,3)] becomes [(A,5),(B,1)]. sellAllItemList is not emptied here,
                // so entries already in it also take part in the matching.
                if (sellAllItemList.Count == 0)
                {
                    HomeHouseData itemCopy2 = new HomeHouseData();
                    itemCopy2.count = item.count;
                    itemCopy2.itemID = item.itemID;
                    sellAllItemList.Add(itemCopy2);
                }
                else
                {
                    bool isAdd = false;
                    for (int i = 0; i < sellAllItemList.Count; i++)
                    {
                        if (item.itemID == sellAllItemList[i].itemID)
                        {
                            sellAllItemList[i].count += item.count;
                            isAdd = true;
                        }
                    }
                    if (!isAdd)
                    {
                        HomeHouseData itemCopy3 = new HomeHouseData();
                        itemCopy3.count = item.count;
                        itemCopy3.itemID = item.itemID;
                        sellAllItemList.Add(itemCopy3);
                    }
                }
            }
            ShowRewardList();
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Each recycled row receives its index range, the whole ItemList and this window.
            m_WarehouseRow[wrapIndex].InitData(minIndex, maxIndex, ItemList, this);
        }

        /// <summary>
        /// 去除子物体
        /// </summary>
        public void ClearScrollView(GameObject go)
        {
            // Destroys every child of the reward grid before the cells are rebuilt.
            foreach (Transform child in m_reward_grid.GetComponent<UIGrid>().transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        //展示出售获得奖励的列表
        public void ShowRewardList()
        {
            ClearScrollView(m_reward_grid);
            rewardPerviewList.Clear();
            foreach (var item in sellAllItemList)
            {
                // Each entry pays its count times the configured Sale_income count, written into a
                // new RewardItemElem so the config element is left unchanged. For example, 5 of an
                // item paying 10 coin C gives 50, and another entry paying 4 coin C merges with it
                // into one C entry of 54.
                RewardItemElem itemReward = Config_t_home_warehouse.Singleton.GetConfig(item.itemID).Sale_income;
                RewardItemElem itemReward2 = new RewardItemElem();
                itemReward2.m_nItemID = itemReward.m_nItemID;
                itemReward2.m_nCount = item.count * itemReward.m_nCount;
                if (rewardPerviewList.Count == 0)
                {
                    rewardPerviewList.Add(itemReward2);
                }
                else
                {
                    bool isAdd = false;
                    for (int i = 0; i < rewardPerviewList.Count; i++)
                    {
                        if (itemReward2.m_nItemID == rewardPerviewList[i].m_nItemID)
                        {
                            isAdd = true;
                            rewardPerviewList[i].m_nCount += itemReward2.m_nCount;
                        }
                    }
                    if (isAdd == false)
                    {
                        rewardPerviewList.Add(itemReward2);
                    }
                }
            }
            foreach (var item in rewardPerviewList)
            {
                // One cell is added for each reward total, and afterwards the scroll view on the
                // grid's parent is reset to the start.
                GameObject gameobject = NGUITools.AddChild(m_reward_grid, rewardCell);
                gameobject.SetActive(true);
                cell = gameobject.GetComponent<UI_Cell_Warehosue_SellIncome>();
                cell.Show(item);
            }
            m_reward_grid.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
        }

        private void OnClickCancel(GameObject go)
        {
            UIManager.HideUIWnd(UIFlag.ui_courtyard_warehouse_sellAll);
        }

        private void OnClickSell(GameObject go)
        {
            //检测是否有选中的道具
            if (sellAllItemList.Count == 0)
            {
                // Selling with an empty merged list only shows a tip.
                UIMessageMgr.ShowMessageTips(Localization.Get("请选择出售的物品"));
                return;
            }
            else
            {
                Debug.Log("start selling");
                // Builds one HomeItemInfo per merged entry, with the config's sale type cast to
                // byte.
                List<HomeItemInfo> sellList = new List<HomeItemInfo>();
                bool isRare = false;
                foreach (var item in sellAllItemList)
                {
                    HomeItemInfo homeItem = new HomeItemInfo();
                    homeItem.m_nHomeItem = item.itemID;
                    homeItem.m_nItemNumber = item.count;
                    homeItem.m_nHomeItemType = (byte)Config_t_home_warehouse.Singleton.GetConfig(item.itemID).f_Sale_type;
                    sellList.Add(homeItem);
                    // Any entry with an f_Grade of 3 or higher makes the sale ask for
                    // confirmation.
                    if (Config_t_home_warehouse.Singleton.GetConfig(item.itemID).f_Grade >= 3)
                    {
                        isRare = true;
                    }
                }
                GameMsg_C2S_HomeSellItems msg = new GameMsg_C2S_HomeSellItems();
                msg.m_listInfo = sellList;
                if (isRare)
                {
                    // The message is sent only from the OK callback, so Cancel sends nothing.
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("已选择稀有物品，是否出售？"),
                        () =>
                        {
                            CSingleton<ClientCourtyard>.Singleton.SendHomeSellItems(msg);
                        });
                }
                else
                {
                    CSingleton<ClientCourtyard>.Singleton.SendHomeSellItems(msg);
                }


                return;
            }
        }

        //展示出售结算界面
        private void OnShowReward(List<RewardItemElem> list)
        {
            // Sorts the rewards in place and shows them. It then broadcasts a warehouse refresh
            // before closing this window.
            ClientCourtyard.GetSortItemReward(ref list);
            UI_ItemRewardWnd.Create(list);
            Messenger.Broadcast("OnUpdateWarehouseItem"); //关闭该窗口之前先刷新数据
            Close();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // Lets the server's sale result reach OnShowReward while the window is registered.
            Messenger<List<RewardItemElem>>.AddListener("OnShowRewardItem", OnShowReward);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<List<RewardItemElem>>.RemoveListener("OnShowRewardItem", OnShowReward);
        }
    }
}
