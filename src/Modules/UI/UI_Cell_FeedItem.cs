/*
 * Shows one food item in the spirit feed window: its name, feeding value, icon and held count,
 * with a Buy button when none are held and a Use button otherwise. Button clicks go back to the
 * owning feed window with the item's ID. OnHide releases the loaded icon so that the next OnShow
 * loads it again.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_FeedItem : MonoBehaviour
    {
        [SerializeField] private UILabel lblName;
        [SerializeField] private UILabel lblCount;
        [SerializeField] private UILabel lblExplain;
        [SerializeField] private GameObject btnUse;
        [SerializeField] private GameObject btnBuy;
        [SerializeField] private UITexture txIcon;

        private UI_SpiritFeedWnd feedWnd;
        private ClientData.ClientItemData itemData;
        private Common.MainImageAssetItem iconElem;
        private uint count;

        void Awake()
        {
            // The handlers read itemData and feedWnd, which only OnShow sets, so the buttons rely
            // on OnShow having run first.
            UIEventListener.Get(btnUse).onClick = OnClickBtnUse;
            UIEventListener.Get(btnBuy).onClick = OnClickBtnBuy;
        }
        public void OnShow(uint itemID, UI_SpiritFeedWnd feedWnd)
        {
            // Item data, window and text are set up only on the first call; later calls keep them
            // and refresh only the icon and count.
            if(itemData == null)
            {
                this.feedWnd = feedWnd;
                itemData = ClientData.ClientItemData.CreateItem(itemID);
                lblName.text = itemData.ConfigData.f_Name;
                lblExplain.text = string.Format(Localization.Get("饱食度+{0}"), itemData.ConfigData.f_Assignment);
            }
            // The icon is created again only after OnHide has cleared it; the texture is assigned
            // in the load callback, once the asset is ready.
            if(iconElem == null)
            {
                iconElem = new Common.MainImageAssetItem("ItemIcon/", itemData.GetTxIconName(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex), true);
                iconElem.Load(() =>
                {
                    txIcon.mainTexture = iconElem.TexObject;
                });
            }
            // The count is read again on every call, so reopening the cell shows the current
            // total.
            count = JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(itemID);
            if(count == 0)
            {
                btnBuy.SetActive(true);
                btnUse.SetActive(false);
            }
            else
            {
                btnBuy.SetActive(false);
                btnUse.SetActive(true);
                lblCount.cachedGameObject.SetActive(true);
            }
            lblCount.text = count.ToString();

        }
        private void ClearTxIcon()
        {
            if (iconElem != null)
            {
                iconElem.Destroy();
                iconElem = null;
                txIcon.mainTexture = null;
            }

        }
        public void OnHide()
        {
            ClearTxIcon();
        }
        private void OnClickBtnUse(GameObject go)
        {
            feedWnd.UseFood(itemData.ItemID);
        }
        private void OnClickBtnBuy(GameObject go)
        {
            feedWnd.BuyFood(itemData.ItemID);
        }
    }
}
