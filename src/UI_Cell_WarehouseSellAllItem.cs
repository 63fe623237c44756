/*
 * Shows a toggle cell in the sell-all window; a selected cell counts toward the sale. The window
 * keeps two lists. sellAllItemList holds one entry per itemID with the counts of all selected
 * stacks summed. sellAllItemList_original holds the HomeHouseData stacks that are currently
 * deselected. Each click moves the item between the two lists, flips the mark on child 2, and asks
 * the window to redraw the reward list. ShowUI starts a cell as selected unless its indexID is
 * found in the deselected list, so selection survives when cells are reused while scrolling.
 */
using ClientData;
using Common;
using Common.Messenger;
using Modules.UI;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;

public class UI_Cell_WarehouseSellAllItem : MonoBehaviour
{
    [SerializeField] private GameObject m_cell;

    [SerializeField]
    private UITextureEx m_item_icon;

    [SerializeField]
    private UILabel amount;

    Modules.UI.UI_Courtyard_WarehouseSellAllWnd warehouse;

    GameObject m_Obj;

    HomeHouseData item;
    MainImageAssetItem iconAsset;
    //初始化状态
    bool isSelected = true;

    bool isShow;

    void Awake()
    {
        UIEventListener.Get(m_cell).onClick = OnItemClicked;
    }

    #region// 选中就上色，在奖励处显示奖励，没选中就去色
    private void OnItemClicked(GameObject go)
    {
        if(!isSelected)
        {
            // The entry is a new object, so counts summed into it later never change this cell's
            // warehouse item.
            if(warehouse.sellAllItemList.Count == 0)
            {
                HomeHouseData tempDate = new HomeHouseData
                {
                    count = this.item.count,
                    itemID = this.item.itemID
                };
                warehouse.sellAllItemList.Add(tempDate);
            }
            else
            {
                // isNewItem becomes true when an entry with the same itemID already exists, and
                // then no new entry is appended.
                bool isNewItem = false;
                for(int i = 0;i < warehouse.sellAllItemList.Count;i++)
                {
                    if(this.item.itemID == (warehouse.sellAllItemList[i].itemID))
                    {
                        // Two stacks of one item, with 5 and 3 pieces, both selected give a single
                        // entry with count 8.
                        warehouse.sellAllItemList[i].count += this.item.count;
                        isNewItem = true;
                    }
                }
                if(isNewItem == false)
                {
                    HomeHouseData tempDate = new HomeHouseData
                    {
                        count = this.item.count,
                        itemID = this.item.itemID
                    };
                    warehouse.sellAllItemList.Add(tempDate);
                }
            }
            // Removal is by reference, so it relies on ShowUI having bound the same HomeHouseData
            // object that is stored in the list.
            warehouse.sellAllItemList_original.Remove(this.item);
            go.transform.GetChild(2).gameObject.SetActive(true);
            warehouse.ShowRewardList();

        }
        else
        {
            //去色,从sellAllItemList中删掉this.item，归位
            for(int i = 0;i < warehouse.sellAllItemList.Count;i++)
            {
                if(this.item.itemID == (warehouse.sellAllItemList[i].itemID))
                {
                    //数量相同删掉本条
                    if(this.item.count == warehouse.sellAllItemList[i].count)
                    {
                        warehouse.sellAllItemList.RemoveAt(i);
                    }
                    //数量小的情况下,将this.item的数量减去删掉的
                    else
                    {
                        warehouse.sellAllItemList[i].count -= this.item.count;
                    }
                }
            }
            // Recording the stack here is what makes ShowUI show it as unselected when the cell is
            // bound again.
            warehouse.sellAllItemList_original.Add(this.item);
            go.transform.GetChild(2).gameObject.SetActive(false);
            warehouse.ShowRewardList();

        }
        // Flipped after both branches, so the next click takes the other path.
        isSelected = !isSelected;
        Debug.Log("item indexID:" + item.indexID);
    }

    #endregion

    public void ShowUI(HomeHouseData item, Modules.UI.UI_Courtyard_WarehouseSellAllWnd warehouseWnd)
    {

        //存储物品数据

        this.item = item;
        this.warehouse = warehouseWnd;

        amount.text = item.count.ToString();
        //icon
        LoadIcon(item, m_item_icon);


        //开启
        this.transform.GetChild(2).gameObject.SetActive(true);
        isSelected = true;
        //遍历拿到的sellAll数据
        for(int i = 0;i < warehouse.sellAllItemList_original.Count;i++)
        {
            if(warehouse.sellAllItemList_original[i].indexID == item.indexID)
            {
                this.transform.GetChild(2).gameObject.SetActive(false);
                isSelected = false;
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

        if(iconAsset != null)
        {
            iconAsset.Destroy();
        }
        // Any earlier asset of this reused cell is destroyed first; the texture is set once
        // loading finishes.
        iconAsset = new MainImageAssetItem("ItemIcon/", itemIconName);
        iconAsset.Load(() =>
        {
            texture.mainTexture = iconAsset.TexObject;
        });
    }

    private void ClearIcon()
    {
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
