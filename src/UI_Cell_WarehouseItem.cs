/*
 * Shows one slot of the warehouse grid and drives the window's detail panel. ShowUI binds a
 * HomeHouseData and the owning window. It sets the count and loads the icon. It turns on child 4
 * when the item id is in the window's newItemList, and child 2 (the selection mark) when the
 * window's selected item has the same indexID. A click moves the mark from the window's previously
 * selected cell to this one, stores the item on the window, and fills the window's name,
 * description, gain path and preview icon from the item and warehouse configs. HideUI deactivates
 * the slot and releases its icon asset. Marks are reached by child index, so the prefab's child
 * order must stay as it is.
 */
using ClientData;
using Common;
using Common.Messenger;
using Modules.UI;
using System;
using UnityEngine;
using JallaRa;

public class UI_Cell_WarehouseItem : MonoBehaviour
{
    [SerializeField]
    private GameObject m_cell;

    [SerializeField]
    private UITextureEx m_item_icon;

    [SerializeField]
    private UILabel amount;
    [SerializeField]
    private GameObject m_Obj_Select;

    UI_Courtyard_WarehouseWnd warehouse;

    GameObject m_Obj;
    /// <summary>
    /// Looks up gameObject on first access only and returns the cached reference afterwards.
    /// </summary>
    public GameObject cachedGameObject
    {
        get
        {
            if(m_Obj == null)
            {
                m_Obj = this.gameObject;
            }
            return m_Obj;
        }
    }

    HomeHouseData item;
    MainImageAssetItem iconAsset;

    private uint curCount;

    void Awake()
    {
        UIEventListener.Get(m_cell).onClick = OnItemClicked;

        Messenger.AddListener(ClientCourtyard.OnUpdateWarehouseItem, OnUpdateItem);
    }

    #region// 选中此电池，在详情窗口更新
    private void OnItemClicked(GameObject go)
    {
        // warehouse and item are set in ShowUI, so a click must not come before ShowUI has run.
        // The previous cell is found through the window, not through this cell.
        if(warehouse.selectedCell != null)
        {
            //把上一个电池的选定标识去掉
            warehouse.selectedCell.transform.GetChild(2).gameObject.SetActive(false);
        }
        //展示本电池的选定标识
        go.transform.GetChild(2).gameObject.SetActive(true);
        //暂时存储 方便之后 更换设定UI下的数量
        warehouse.selectedItem = item;
        warehouse.selectedCell = go;
        //从配表获取值刷新　详情
        Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(item.itemID);
        Item_t_home_warehouse itemWHConfig = Config_t_home_warehouse.Singleton.GetConfig(item.itemID);

        warehouse.m_itemName.text = itemConfig.f_Name;
        warehouse.m_itemDesc.text = itemConfig.f_Description;
        warehouse.m_itemGainPath.text = itemWHConfig.f_GainPath;
        // The preview uses the window's own LoadIcon; this cell's private LoadIcon only feeds
        // m_item_icon.
        warehouse.LoadIcon(item, warehouse.m_icon_perview);
        Debug.Log("item indexID:" + item.indexID);
    }

    #endregion

    public void ShowUI(HomeHouseData item, UI_Courtyard_WarehouseWnd warehouseWnd)
    {
        // Cells are reused for different items, so the new mark is cleared before it is decided
        // again below.
        this.transform.GetChild(4).gameObject.SetActive(false);
        //存储物品数据

        this.item = item;
        this.warehouse = warehouseWnd;

        amount.text = item.count.ToString();
        //icon
        LoadIcon(item, m_item_icon);
        //new


        //在newList里就是true
        if(warehouse.newItemList != null && warehouse.newItemList.Contains(item.itemID))
        {
            this.transform.GetChild(4).gameObject.SetActive(true);
        }

        //选中状态需要更新
        if(warehouse.selectedItem != null)
        {
            //如果当前cell所代表的item和进入窗口中就选中的item相同，就要把选中标示打开
            if(warehouse.selectedItem.indexID == item.indexID)
            {

                this.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                this.transform.GetChild(2).gameObject.SetActive(false);
            }
        }

        //基础操作
        this.gameObject.SetActive(true);
    }

    public void HideUI()
    {
        this.gameObject.SetActive(false);

        ClearIcon();
    }
    
    private void OnUpdateItem()
    {
    }

    private void LoadIcon(HomeHouseData item, UITextureEx texture)
    {
        string itemIconName = Config_t_item.Singleton.GetConfig(item.itemID).f_IconName;

        // A reused cell destroys its previous asset before loading the next one. The texture is
        // assigned only in the load callback, once the asset has loaded.
        if(iconAsset != null)
        {
            iconAsset.Destroy();
        }
        iconAsset = new MainImageAssetItem("ItemIcon/", itemIconName);
        iconAsset.Load(() =>
        {
            texture.mainTexture = iconAsset.TexObject;
        });
    }

    private void ClearIcon()
    {
        this.transform.GetChild(4).gameObject.SetActive(false);
        // The texture is cleared only when an asset exists; ClearIcon is a no-op on a cell that
        // never loaded one.
        if(iconAsset != null)
        {
            iconAsset.Destroy();
            iconAsset = null;
            m_item_icon.mainTexture = null;
        }
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener(ClientCourtyard.OnUpdateWarehouseItem, OnUpdateItem);
        ClearIcon();
    }
}
