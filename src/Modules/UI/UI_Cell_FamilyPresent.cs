/*
 * Shows one kinship present with its name, kinship gain per use, owned count and icon. The player
 * gives it with the use button, driven by UIContinuousClick. Each onClick raises a running count
 * and previews the total kinship gain through UI_FamilySendPresent. Releasing the press sends that
 * count to the window, or one item if no click was counted. UpdateItem rereads the stock after a
 * send, so the count label and the usable flag stay current.
 */
using System;
using System.Linq;
using UnityEngine;
using ClientData;
using Modules;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_FamilyPresent : MonoBehaviour
    {
        /// <summary>
        /// 名字
        /// </summary>
        [SerializeField] private UILabel lblName;
        /// <summary>
        /// 亲密度
        /// </summary>
        [SerializeField] private UILabel lblAddValue;
        /// <summary>
        /// 数量
        /// </summary>
        [SerializeField] private UILabel lblCount;
        /// <summary>
        /// 使用按钮
        /// </summary>
        [SerializeField] private GameObject btnUsed;
        /// <summary>
        /// 图标
        /// </summary>
        [SerializeField] private UITexture txIcon;

        private ClientItemData itemData;
        private Common.MainImageAssetItem iconAsset;
        private UI_FamilySendPresent presentWnd;

        /// <summary>
        /// True only while the current stock is above zero; clicks are ignored otherwise.
        /// </summary>
        private bool canUsed;
        private uint curUseCount;
        /// <summary>
        /// Upper bound for one batch; the batch is cast to a byte when sent, and 100 fits in that
        /// range.
        /// </summary>
        private const uint maxUsedCount = 100;

        void Awake()
        {
            UIContinuousClick.Get(btnUsed).onClick = OnClickBtnUsed;
            UIContinuousClick.Get(btnUsed).onPress = OnPressBtnUsed;
        }

        public void Show(ClientItemData item, UI_FamilySendPresent wnd)
        {
            canUsed = false;
            gameObject.SetActive(true);
            presentWnd = wnd;
            lblName.text = item.ConfigData.f_Name;

            lblAddValue.text = "+" + item.ConfigData.f_Assignment.ToString();
            // The count comes from the player's inventory entry with the same SingleID, not from
            // the passed item. With no entry the row shows zero and stays unusable.
            itemData = CSingleton<ClientItem>.Singleton.GetItemBySingleID(item.SingleID);
            if (itemData != null)
            {
                lblCount.text = "X" + itemData.Count.ToString();
                canUsed = itemData.Count != 0;
            }
            else
            {
                lblCount.text = "X0";
            }

            CleanIconAsset();
            iconAsset = new Common.MainImageAssetItem("ItemIcon/", item.ConfigData.f_IconName);
            iconAsset.Load(() =>
            {
                txIcon.mainTexture = iconAsset.TexObject;
            });
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        private void CleanIconAsset()
        {
            if (iconAsset != null)
            {
                txIcon.mainTexture = null;
                iconAsset.Destroy();
                iconAsset = null;
            }
        }

        private void OnClickBtnUsed()
        {
            if (canUsed)
            {
                // Each click raises the batch by one. Past the stock, it is held at the stock.
                // Past 100 while still within stock, it is held at 100. In both held cases the
                // label and preview keep their last values. E.g. with 3 owned, clicks give 1, 2
                // and 3 with previews, then stay at 3.
                curUseCount++;
                
                if(curUseCount > itemData.Count)
                {
                    curUseCount = itemData.Count;
                }
                else if(curUseCount > maxUsedCount)
                {
                    curUseCount = maxUsedCount;
                }
                else
                {
                    lblCount.text = "X" + (itemData.Count - curUseCount).ToString();
                    // The preview is the per-item gain times the batch, e.g. 10 × 3 = 30.
                    presentWnd.UsedItemDisplayKinship(itemData.ConfigData.f_Assignment * curUseCount);
                } 
            }
        }

        private void OnPressBtnUsed(bool isPress)
        {
            // Pressing resets the batch; releasing sends it, and a batch of 0 is sent as a single
            // item.
            if(!isPress)
            {
                if (curUseCount == 0)
                {
                    presentWnd.SendPresent(itemData, 1);
                }
                else
                {
                    presentWnd.SendPresent(itemData, (byte)curUseCount);
                }
            }
            else
            {
                curUseCount = 0;
            }
        }

        void OnDestroy()
        {
            CleanIconAsset();
        }

        public void UpdateItem()
        {
            // Refreshes only a visible row that has an item. If the item has left the inventory,
            // itemData becomes null, and later UpdateItem calls skip this row.
            if (gameObject.activeSelf && itemData != null)
            {
                canUsed = false;
                ClientItemData item = CSingleton<ClientItem>.Singleton.GetItemBySingleID(itemData.SingleID);
                itemData = item;
                if (itemData != null)
                {
                    lblCount.text = "X" + itemData.Count.ToString();
                    canUsed = itemData.Count != 0;
                }
                else
                {
                    lblCount.text = "X0";
                }
            }
        }
    }
}
