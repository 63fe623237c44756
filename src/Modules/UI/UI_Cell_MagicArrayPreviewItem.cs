/*
 * Shows one possible output of a magic array: its icon, a count badge and, for item outputs, a
 * tips button that opens the item info window. The output depends on the player's sex. Produce
 * type 1 is read from the spirit table, and other types are read as items. Hide turns the cell off
 * and releases the icon.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_MagicArrayPreviewItem : MonoBehaviour
    {
        [SerializeField] private UITexture txIcon;
        [SerializeField] private GameObject btnTips;
        [SerializeField] private UILabel lblCount;

        private GameObject obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (obj == null)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }

        private Common.MainImageAssetItem imageAsset;
        private ClientData.ClientItemData tempItemData = null;

        void Start()
        {
            UIEventListener.Get(btnTips).onClick = OnClickShowItemInfo;
        }

        public void Show(Item_t_spirit_magic config)
        {
            cachedGameObject.SetActive(true);
            ClientData.Sex_Type sex = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
            // Male and female players have separate produce entries; the ID and the count both
            // come from the same entry.
            uint itemID = sex == ClientData.Sex_Type.Boy ? config.ProduceItem_M.ItemID : config.ProduceItem_F.ItemID;
            int itemCount = sex == ClientData.Sex_Type.Boy ? config.ProduceItem_M.ItemCount : config.ProduceItem_F.ItemCount;
            // Spirit outputs have no item data to show, so the tips button is hidden and
            // tempItemData keeps whatever it held.
            if (config.f_ProduceType == 1)
            {
                Item_t_spirit spirit = Config_t_spirit.Singleton.GetConfigById(itemID);
                imageAsset = new Common.MainImageAssetItem("ItemIcon/", spirit.f_SpiritResources, true);
                btnTips.SetActive(false);
            }
            else
            {
                tempItemData = ClientData.ClientItemData.CreateItem(itemID);
                imageAsset = new Common.MainImageAssetItem("ItemIcon/",
                    CSingleton<ClientData.ClientItem>.Singleton.GetItemIconName(tempItemData.ConfigData), true);
                btnTips.SetActive(true);
            }
            // The texture is assigned only when loading completes, so the icon can appear after
            // Show has returned.
            imageAsset.Load(() =>
            {
                txIcon.mainTexture = imageAsset.TexObject;
            });
            // A count of 1 or less shows no badge; a count of 3 shows "x3".
            if(itemCount > 1)
            {
                lblCount.cachedGameObject.SetActive(true);
                Common.NGUtil.SetLblText(lblCount, string.Format("x{0}", itemCount.ToString()));
            }
            else

                lblCount.cachedGameObject.SetActive(false);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
            // Releasing the asset on Hide means a cell that is shown again starts from an empty
            // texture.
            ClearIcon();
        }

        private void ClearIcon()
        {
            if (imageAsset != null)
            {
                imageAsset.Destroy();
                imageAsset = null;
                txIcon.mainTexture = null;
            }
        }

        private void OnClickShowItemInfo(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_spirit_magic_array, tempItemData);
        }
    }
}
