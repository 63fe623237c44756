 /*
  * Drives a single item slot. ShowUI fills it from an item config: it loads the icon, sets the
  * name, and shows a not-owned marker when the player holds none of the item. ShowEmpty blanks the
  * slot and disables clicks. Clicking a filled slot opens the item-info window with the item data
  * created in ShowUI. HideUI releases the icon asset.
  */
 using Common;
using ClientData;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Modules.UI
{
    public class UI_IllCloth_Copoment : MonoBehaviour
    {
        [SerializeField]
        private UISprite bgSprite;
        
        [SerializeField] private UITexture IconTexture;

        [SerializeField]
        private Transform UnGetTrans;

        [SerializeField]
        private UILabel Name;

        private MainImageAssetItem iconAsset;
        private BoxCollider boxCollider;
        private ClientItemData CurrItemData;

        /// <summary>
        /// Caches the collider that ShowUI enables and ShowEmpty disables, which turns the click
        /// handler on and off.
        /// </summary>
        private void Awake()
        {
            boxCollider = gameObject.GetComponent<BoxCollider>();
            UIEventListener.Get(gameObject).onClick = (go) =>
            {
                UIManager.ShowUISync(UIFlag.ui_item_info, CurrItemData);
            };
        }

        public void ShowUI(Item_t_item config, bool forceCollected=false)
        {
            bgSprite.spriteName = "bg_7";
            UnGetTrans.gameObject.SetActive(true);
            iconAsset = new MainImageAssetItem(
                "ItemIcon/", config.f_IconName,true);
            iconAsset.Load(
                () => { IconTexture.mainTexture = iconAsset.TexObject; });
            CurrItemData = ClientItemData.CreateItem(config.f_ItemID);
            Name.text = config.f_Name;
            boxCollider.enabled = true;
            // The marker shows when the player's total count of the item is zero; forceCollected
            // then hides it regardless.
            UnGetTrans.gameObject.SetActive(CSingleton<ClientItem>.Singleton.GetItemAllCount(config.f_ItemID) == 0);
            if (forceCollected)
            {
                UnGetTrans.gameObject.SetActive(false);
            }
        }

        public void ShowEmpty()
        {
            bgSprite.spriteName = "bg_6";
            UnGetTrans.gameObject.SetActive(false);
            IconTexture.mainTexture = null;
            Name.text = "";
            boxCollider.enabled = false;
        }

        public void HideUI()
        {
            // Releases the icon asset loaded by the last ShowUI and clears the texture.
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                IconTexture.mainTexture = null;
            }
        }
    }
}
