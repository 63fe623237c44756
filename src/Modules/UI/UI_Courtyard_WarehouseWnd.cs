/*
 * Shows the courtyard warehouse as a scrolling grid of row cells and lets the player filter it by
 * category through a drop-down. It previews one item's icon, name, description and gain path, and
 * opens either the single-item sell popup or the sell-all popup. The full list (allItemList) and
 * the current filtered list (filteredList) both come from ClientItem.GetWarehouseItem.
 * UIWrapContentHelper reuses a fixed set of UI_Cell_WarehouseRow cells and calls an init callback
 * with an index range. That callback is pointed at one list or the other, and the rows are handed
 * this window. Each filter button and each "OnUpdateWarehouseItem" message clears the selection,
 * refills filteredList, rebuilds the wrap content and previews the first item.
 */
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Courtyard_WarehouseWnd : UIWndBase
    {
        [SerializeField] UI_CommonCurrency UI_CommonCurrency;
        [SerializeField] GameObject m_btn_help;

        [SerializeField] GameObject m_btn_all;
        [SerializeField] GameObject m_btn_vegetable; //蔬菜
        [SerializeField] GameObject m_btn_crop; //粮食
        [SerializeField] GameObject m_btn_fruit; //水果
        [SerializeField] GameObject m_btn_seed; //种子
        [SerializeField] GameObject m_btn_fertilizer; //肥料
        [SerializeField] GameObject m_btn_wood; //材料
        [SerializeField] GameObject m_btn_furniture; //家具

        [SerializeField] UITextureEx m_bg_main;
        [SerializeField] UITextureEx m_bg_perview;
        [SerializeField] UITextureEx m_bg_container;
        
        
        [SerializeField] private UIWrapContentHelper m_WrapContentHelp;
        
        [SerializeField] GameObject DropDownBtn;
        [SerializeField] GameObject  DropDownArrow;

        [SerializeField] UILabel lbl_DropDown;
        [SerializeField] UILabel lbl_Empty_hint;

        [SerializeField] UIScrollView scrollView;
        [SerializeField] UIScrollBar  scrollBar;

        [SerializeField] GameObject p_dropDownList;

        /// <summary>
        /// Every UITweener on the drop-down panel. Playtween runs them all forward to open the list
        /// or all in reverse to close it.
        /// </summary>
        private UITweener[] listTweeners;


        [SerializeField] GameObject m_btn_sell;
        [SerializeField] GameObject m_btn_sellAll;

        public UILabel m_itemName;
        public UILabel m_itemDesc;

        public UILabel m_itemGainPath;


        public UITextureEx m_icon_perview;

        /// <summary>
        /// Holds the preview icon asset. LoadIcon replaces it, and OnHideWnd destroys it and clears
        /// the preview texture.
        /// </summary>
        public MainImageAssetItem iconAsset { get; set; }
        /// <summary>
        /// When Clear resets the selection, it deactivates this cell's third child (GetChild(2)).
        /// </summary>
        public GameObject selectedCell { get; set; }

        /// <summary>
        /// Null means nothing is chosen. OnBtnSellClick then shows a tip instead of opening the
        /// sell popup, and Clear and OnHideWnd both set it back to null.
        /// </summary>
        public HomeHouseData selectedItem { get; set; }

        /// <summary>
        /// 全部物品类型类容
        /// </summary>
        List<HomeHouseData> allItemList = new List<HomeHouseData>();
        /// <summary>
        /// 已经进行过过滤后的物品类别列表
        /// </summary>
        List<HomeHouseData> filteredList = new List<HomeHouseData>();
        /// <summary>
        /// Assigned the ClientItem.HomeRefreshList reference itself by NewItemRefresh. The close
        /// button clears that same list.
        /// </summary>
        public List<uint> newItemList { get; set; }

        /// <summary>
        /// 存放列表预设体
        /// </summary>
        List<UI_Cell_WarehouseRow> m_WarehouseRow =new List<UI_Cell_WarehouseRow>() ;

        /// <summary>
        /// 存放资源文件
        /// </summary>
        private List<Common.NGUIAssetItem> m_asset = new List<Common.NGUIAssetItem>();
        /// <summary>
        /// Read from a bool passed as ExData. A later show that passes no data keeps the previous
        /// value, so once true it stays true until a show passes false.
        /// </summary>
        private bool isRefresh;
        /// <summary>
        /// Tracks whether the drop-down is open, so that the arrow's 180-degree turns in each
        /// direction stay paired.
        /// </summary>
        private bool isDropDownListOpen;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_warehouse;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
           
            lbl_DropDown.text = Localization.Get("全部");

            // The close button handler sends the opposite values for these two messages, unless
            // ui_courtyard_plant_main is still showing.
            Messenger<bool>.Broadcast("IsShowGodBlessUI",true);
            Messenger<bool>.Broadcast("ShowWorldChatShowState",false);
            
            // Collects the tweeners once, at awake. Playtween iterates this array, so tweeners
            // added to the panel later are not played.
            listTweeners  = p_dropDownList.GetComponents<UITweener>();
            
            // Both lists start as the unfiltered warehouse contents. This first ShowWarehouseItems
            // call sets the scroll bar, the empty hint and the preview of the first item.
            allItemList = ClientItem.Singleton.GetWarehouseItem();
            filteredList =  ClientItem.Singleton.GetWarehouseItem();
            Debug.Log("仓库物品种类总数：" + allItemList.Count);
            
            ShowWarehouseItems(allItemList);

            m_bg_main.SetMainTexture("Courtyard","warehouse_bg");
            m_bg_perview.SetMainTexture("Courtyard","warehouse_perview_bg");
            m_bg_container.SetMainTexture("Courtyard","warehouse_container_bg");
            //事件注册
            UIEventListener.Get(UI_CommonCurrency.BtnClose).onClick = o =>
            {
                // Close order: clear the refresh list, hide this window, broadcast the red-point
                // message, then restore chat only if the plant window is not showing.
                ClientItem.Singleton.HomeRefreshList.Clear();
                UIManager.HideUIWnd(UIFlag.ui_courtyard_warehouse);
                Messenger.Broadcast("str_OnHideWarehouseRedPointExternal");
                if (!UIManager.IsUIShowing(UIFlag.ui_courtyard_plant_main))
                {
                    Messenger<bool>.Broadcast("ShowWorldChatShowState", true);
                    Messenger<bool>.Broadcast("IsShowGodBlessUI",false);
                }
                
            };
            UIEventListener.Get(m_btn_help).onClick = OnHelpClick;
            UIEventListener.Get(DropDownBtn).onClick = OnBtnDropDownClick;
            UIEventListener.Get(m_btn_all).onClick = OnBtnAllClick;
            UIEventListener.Get(m_btn_vegetable).onClick = OnBtnVegetableClick;
            UIEventListener.Get(m_btn_crop).onClick = OnBtnCropClick;
            UIEventListener.Get(m_btn_fruit).onClick = OnBtnFruitClick;
            UIEventListener.Get(m_btn_seed).onClick = OnBtnSeedClick;
            UIEventListener.Get(m_btn_fertilizer).onClick = OnBtnFertilizerClick;
            UIEventListener.Get(m_btn_wood).onClick = OnBtnWoodClick;
            UIEventListener.Get(m_btn_furniture).onClick = OnBtnFurnitureClick;
            UIEventListener.Get(m_btn_sell).onClick = OnBtnSellClick;
            UIEventListener.Get(m_btn_sellAll).onClick = OnBtnSellAllClick;
            
            //安全区域处理
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_12/Anchor_TL"),ESafeArea.Left);
            // The right-edge safe-area component also receives the listed child path under that
            // anchor.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_12/Anchor_TR"),ESafeArea.Right, new List<string>()
            {
                "CurrencyRoot/Sprite_TopCurrencyBG",
            });
            SafeArea.AddComponent(transform.Find("Panel_10/Anchor_CL"),ESafeArea.Left);
        }


        /// <summary>
        /// 打开界面显示
        /// </summary>
        /// <param name="wndData"></param>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            //打开窗口传递数据，用于刷新数据
            if (wndData!=null && wndData.ExData!=null)
            {
                isRefresh = (bool)wndData.ExData;
            }
            //刷新数据
            if (isRefresh)
            {
                NewItemRefresh();
            }
            // The row prefab is loaded only until the helper reports it initialised. The async
            // callback builds the cells and keeps those that carry UI_Cell_WarehouseRow, in
            // PrepareCell's order, because the init callbacks index m_WarehouseRow by wrapIndex.
            if(!m_WrapContentHelp.WasInitPrefab)
            {
                Common.NGUIAssetItem asset = new Common.NGUIAssetItem(UIFlag.ui_courtyard, "ui_cell_courtyard_warehouseRow");
                m_asset.Add(asset);
                // Adding the asset to m_asset before loading lets OnHideWnd destroy it.
                asset.Load(delegate 
                {
                    GameObject prefab = (asset.Prefab as GameObject);
                    List<GameObject> tmp = m_WrapContentHelp.PrepareCell(prefab);
                    for (int i = 0, count = tmp.Count; i < count; i++)
                    {
                        
                        var cell = tmp[i].GetComponent<UI_Cell_WarehouseRow>() ;
                        if(cell)
                        {
                            m_WarehouseRow.Add(cell);
                        }
                    }
                });
            }
            
           // Each show points the helper back at allItemList and its count, then resets the child
           // positions.
           m_WrapContentHelp.onInitItem = OnInitializeItem;
            //设置所有物品的条数
           m_WrapContentHelp.SetItemRange(allItemList.Count);
                       
           m_WrapContentHelp.ResetChildPositions();

        }
        
        /// <summary>
        /// 滚条跟随滚动
        /// </summary>
        private void Update()
        {
            // Maps the scroll view's y position onto the bar, using integer division by 7 on the
            // filtered count. For example, 30 items give 30/7 = 4, so the divisor is 125*5-428 =
            // 197, and a y of 98.5 sets the value to 0.5.
            scrollBar.value = scrollView.transform.localPosition.y /(125 * (filteredList.Count / 7 + 1) - 428);
        }
        /// <summary>
        /// 点击帮助
        /// </summary>
        /// <param name="go"></param>
        private void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false,HelpType.HomeWarehouse);
        }
        /// <summary>
        /// 下拉框点击事件
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnDropDownClick(GameObject go)
        {
            // Opening plays the tweeners forward and turns the arrow +180 degrees. Closing plays
            // them in reverse and turns it -180, returning the arrow to where it started.
            if (!isDropDownListOpen)
            {
                Playtween(true);
                DropDownArrow.transform.Rotate(new Vector3(0, 0, 180));
                isDropDownListOpen = !isDropDownListOpen;
            }
            else
            {
                Playtween(false);
                DropDownArrow.transform.Rotate(new Vector3(0, 0, -180));
                isDropDownListOpen = !isDropDownListOpen;
            }
        }
        /// <summary>
        /// 全部系列按钮点击
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnAllClick(GameObject go)
        {
            // Every filter button follows this order. First drop the selection, then fetch the
            // list, point the wrap content at filteredList, refresh the scroll bar, empty hint and
            // preview, and finally close and relabel the drop-down.
            Clear();
            // The "all" filter fetches with no filter argument, as InitWndOnAwake does, so its
            // filteredList matches the full warehouse.
            filteredList =  ClientItem.Singleton.GetWarehouseItem();
            UpdateWrapcontent();
            ShowWarehouseItems(filteredList);
            RefreshDropDownListState(Localization.Get("全部"));
        }
        /// <summary>
        /// 蔬菜系列按钮点击
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnVegetableClick(GameObject go)
        {
            Clear();
            filteredList =  ClientItem.Singleton.GetWarehouseItem(ItemWarehouseFilter.Vegetable);
            UpdateWrapcontent();
            ShowWarehouseItems(filteredList);
            RefreshDropDownListState(Localization.Get("蔬菜"));
        }
        /// <summary>
        /// 粮食系列按钮点击
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnCropClick(GameObject go)
        {
            Clear();
            filteredList =  ClientItem.Singleton.GetWarehouseItem(ItemWarehouseFilter.Cereal);
            UpdateWrapcontent();
            ShowWarehouseItems(filteredList);
            RefreshDropDownListState(Localization.Get("粮食"));
        }
        /// <summary>
        /// 水果系列按钮点击
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnFruitClick(GameObject go)
        {
            Clear();
            filteredList =  ClientItem.Singleton.GetWarehouseItem(ItemWarehouseFilter.Fruit);
            UpdateWrapcontent();
            ShowWarehouseItems(filteredList);
            RefreshDropDownListState(Localization.Get("水果"));
        }
        /// <summary>
        /// 种子系列按钮点击
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnSeedClick(GameObject go)
        {
            Clear();
            filteredList =  ClientItem.Singleton.GetWarehouseItem(ItemWarehouseFilter.Seed);
            UpdateWrapcontent();
            ShowWarehouseItems(filteredList);
            RefreshDropDownListState(Localization.Get("种子"));
        }
        /// <summary>
        /// 肥料系列按钮点击
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnFertilizerClick(GameObject go)
        {
            Clear();
            filteredList =  ClientItem.Singleton.GetWarehouseItem(ItemWarehouseFilter.Fertilizer);
            UpdateWrapcontent();
            ShowWarehouseItems(filteredList);
            RefreshDropDownListState(Localization.Get("肥料"));
        }
        /// <summary>
        /// 材料系列按钮点击
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnWoodClick(GameObject go)
        {
            Clear();
            filteredList =  ClientItem.Singleton.GetWarehouseItem(ItemWarehouseFilter.Wood);
            UpdateWrapcontent();
            ShowWarehouseItems(filteredList);
            RefreshDropDownListState(Localization.Get("材料"));
        }
        /// <summary>
        /// 家具系列按钮点击
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnFurnitureClick(GameObject go)
        {
            Clear();
            filteredList =  ClientItem.Singleton.GetWarehouseItem(ItemWarehouseFilter.Furniture);
            UpdateWrapcontent();
            ShowWarehouseItems(filteredList);
            RefreshDropDownListState(Localization.Get("闲置家具"));
        }

        private void OnBtnSellClick(GameObject go)
        {
            // A non-zero panel alpha is taken to mean the drop-down is visible. It is then closed
            // and the arrow turned back before any selling check.
            if (p_dropDownList.GetComponent<UIPanel>().alpha!=0)
            {
                Playtween(false);
                DropDownArrow.transform.Rotate(new Vector3(0, 0, -180));
                isDropDownListOpen = !isDropDownListOpen;
            }
            
            if (selectedItem == null)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请选择出售的物品"));
                return;
            }
            // An item is sellable only when f_Sale_switch is 0. Any other value shows a tip and
            // the popup stays closed.
            if (Config_t_home_warehouse.Singleton.GetConfig(selectedItem.itemID).f_Sale_switch!=0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该物品不能被出售"));
                return;
            }
            // The selected HomeHouseData is passed as ExData. UI_Courtyard_WarehouseSellWnd casts
            // it back in its OnShowWnd.
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_warehouse_sell ,UIFlag.none,false,selectedItem);
           
        }

        /// <summary>
        /// 全部出售
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnSellAllClick(GameObject go)
        {
            if (p_dropDownList.GetComponent<UIPanel>().alpha!=0)
            {
                Playtween(false);
                DropDownArrow.transform.Rotate(new Vector3(0, 0, -180));
                isDropDownListOpen = !isDropDownListOpen;
            }
            
            // allItemList is refetched first, so both the check and the sell-all popup see the
            // current warehouse, whatever filter is active.
            allItemList =  ClientItem.Singleton.GetWarehouseItem();
            
            // The popup opens if at least one item has f_Sale_switch 0. It still receives the
            // whole list, including items that can't be sold.
            if (allItemList.Where(item => Config_t_home_warehouse.Singleton.GetConfig(item.itemID).f_Sale_switch == 0).ToList().Count==0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("没有可出售的物品"));
                return;
            }
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_warehouse_sellAll ,UIFlag.none,false,allItemList);
        }
        /// <summary>
        /// 用于初始化全部类型的一行物品
        /// </summary>
        /// <param name="go"></param>
        /// <param name="wrapIndex"></param>
        /// <param name="minIndex"></param>
        /// <param name="maxIndex"></param>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex picks the reused row cell, and minIndex and maxIndex are passed through
            // with allItemList. This is the callback OnShowWnd installs.
            m_WarehouseRow[wrapIndex].InitData(minIndex,maxIndex,allItemList,this);
        }
        
        /// <summary>
        /// 用于初始化筛选后的一行物品
        /// </summary>
        /// <param name="go"></param>
        /// <param name="wrapIndex"></param>
        /// <param name="minIndex"></param>
        /// <param name="maxIndex"></param>
        private void OnInitializeItem_f(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Same as OnInitializeItem but reads filteredList. UpdateWrapcontent installs it, and
            // it stays in use until the next OnShowWnd.
            m_WarehouseRow[wrapIndex].InitData(minIndex,maxIndex,filteredList,this);
        }
        
        /// <summary>
        /// 控制是否显示"空背包提示"
        /// </summary>
        public void ShowEmptyHint(bool state)
        {
            lbl_Empty_hint.gameObject.SetActive(state);
        }
        /// <summary>
        /// 显示新物品提示改变
        /// </summary>
        private void NewItemRefresh()
        {
            // Only runs when isRefresh is true. It stores a reference, so later changes to
            // HomeRefreshList, including the Clear on close, show through newItemList.
            newItemList = ClientItem.Singleton.HomeRefreshList;
        }
        /// <summary>
        /// 更新warpcontent
        /// </summary>
        private void UpdateWrapcontent()
        {
            // The helper is given the new count and callback before positions are reset and the
            // visible rows redrawn. Updating the rows first would draw them from the old range.
            m_WrapContentHelp.onInitItem = this.OnInitializeItem_f;
            m_WrapContentHelp.SetItemRange(filteredList.Count);
            m_WrapContentHelp.ResetPanelAndClildPos();
            m_WrapContentHelp.UpdateAllItem();
        }
        /// <summary>
        /// 清除选中项
        /// </summary>
        private void Clear()
        {
            // Empties the preview texts and texture too, so no stale details show while nothing is
            // selected.
            m_itemName.text = "";
            m_itemDesc.text = "";
            m_itemGainPath.text = "";
            m_icon_perview.mainTexture = null;
            
            selectedItem = null;
            if (selectedCell!=null)
            {
                // Requires the previously selected cell to have at least three children.
                // selectedCell itself is left set.
                selectedCell.transform.GetChild(2).gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// 重置滚动条状态
        /// </summary>
        void ResetScrollBar(List<HomeHouseData> list)
        {
            // Bar size is one over the row count in whole sevens. For example, 21 items give 21/7
            // = 3 and a size of 1/3, and the value goes back to the top.
            scrollBar.barSize = 1f / (list.Count / 7);
            scrollBar.value = 0;

        }
        /// <summary>
        /// 重置下拉项状态
        /// </summary>
        private void RefreshDropDownListState(string str)
        {
            // Shared by every filter button. It plays the close animation, marks the list closed,
            // turns the arrow back and shows the chosen category's localized name.
            Playtween(false);
            isDropDownListOpen = false;
            DropDownArrow.transform.Rotate(new Vector3(0, 0, -180));
            lbl_DropDown.text =str;
        }
        
        /// <summary>
        /// 展示物品列表
        /// </summary>
        private void ShowWarehouseItems(List<HomeHouseData> list )
        {
            // With items, the empty hint is hidden and the first item previewed. With none, only
            // the hint is shown and the previous preview stays cleared by Clear.
            ResetScrollBar(list);
            if (list.Count != 0)
            {
                ShowEmptyHint(false);
                LoadIcon(list[0],m_icon_perview);
                LoadItemInfo(list[0],this);
            }
            else
            {
                ShowEmptyHint(true);
            }
        }
        
        /// <summary>
        /// 加载ICON
        /// </summary>
        /// <param name="item"></param>
        /// <param name="texture"></param>
        public  void LoadIcon(HomeHouseData item ,UITextureEx texture)
        {
            // The icon name comes from the item config for item.itemID. The texture is set only
            // once the async load completes, so the preview may stay blank briefly.
            var iconName = Config_t_item.Singleton.GetConfig(item.itemID).f_IconName;
            if (iconAsset != null)
            {
                iconAsset = null;
            }
            iconAsset = new MainImageAssetItem("ItemIcon/",iconName);
            iconAsset.Load(delegate
            {
                m_icon_perview.mainTexture = iconAsset.TexObject;
            });

        }
        /// <summary>
        /// 加载显示文字
        /// </summary>
        /// <param name="itemData"></param>
        /// <param name="wnd"></param>
        public void  LoadItemInfo(HomeHouseData itemData ,UI_Courtyard_WarehouseWnd wnd)
        {
            // The name and description come from the item config, and the gain path from the
            // warehouse config, both keyed by itemID. The labels written are the ones on the wnd
            // argument.
            var config = Config_t_item.Singleton.GetConfig(itemData.itemID);
            var configW = Config_t_home_warehouse.Singleton.GetConfig(itemData.itemID);
            
            wnd.m_itemName.text =config.f_Name;
            wnd.m_itemDesc.text =config.f_Description;
            
            wnd.m_itemGainPath.text =configW.f_GainPath;

        }
        /// <summary>
        /// 当改变物品状态时刷新仓库
        /// </summary>
        private void UpdateWarehouseItem()
        {
            // Handles the "OnUpdateWarehouseItem" message that the sell popup broadcasts after a
            // sale. It returns the view to the unfiltered list and the "全部" label without
            // replaying the drop-down tweeners.
            Clear();
            lbl_DropDown.text = Localization.Get("全部");
            
            filteredList =  ClientItem.Singleton.GetWarehouseItem();
            
            UpdateWrapcontent();
            if (filteredList.Count != 0)
            {
                ShowEmptyHint(false);
                LoadIcon(filteredList[0],m_icon_perview);
                LoadItemInfo(filteredList[0],this);
            }
            else
            {
                ShowEmptyHint(true);
            }
        }
        /// <summary>
        /// 播放下拉列表动画
        /// </summary>
        /// <param name="play"></param>
        private void Playtween(bool play)
        {
            // Every tweener gets the same direction, so the drop-down's animations move together.
            if (play)
            {
                foreach (var item in listTweeners)
                {
                    item.PlayForward();
                }
            }
            else
            {
                foreach (var item in listTweeners)
                {
                    item.PlayReverse();
                }
            }
        }
        
        
        #region 事件注册

        public override void RegisterMessage()
        {    
            base.RegisterMessage();
            // Paired with RemoveListener in RemoveMessage, which uses the same name and handler.
            Messenger.AddListener("OnUpdateWarehouseItem",UpdateWarehouseItem);
           
        }
        
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("OnUpdateWarehouseItem",UpdateWarehouseItem);
        }
        
        #endregion

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Destroys every loaded row prefab asset, then the preview icon, and drops the
            // selection, so a later show starts with nothing chosen.
            if (m_asset != null)
            {
                for (int i = 0; i < m_asset.Count; ++i)
                {
                    m_asset[i].Destroy();
                }
                m_asset = null;
            }
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                m_icon_perview.mainTexture = null;
            }
            selectedItem = null;
        }
    }
}
