/*
 * Displays one reward slot of a spirit egg preview. Show chooses the male or female reward from a
 * hatch config by the player's sex, loads its icon asynchronously and shows the count; Hide
 * deactivates the slot and releases the loaded icon. For item and equipment rewards it keeps a
 * ClientItemData that the tips button passes to the item info window, while spirit rewards hide
 * that button.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Common;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_SpiritHatchPreviewItem : MonoBehaviour
    {
        [SerializeField]
        private UITexture txIcon;
        [SerializeField]
        private GameObject btnTips;
        [SerializeField]
        private UILabel lblCount;

        /// <summary>
        /// Filled on the first read of cachedGameObject, so later reads return the stored
        /// reference.
        /// </summary>
        private GameObject obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (this.obj == null)
                {
                    this.obj = base.gameObject;
                }
                return this.obj;
            }
        }

        MainImageAssetItem imageAsset;
        ClientItemData tempItemData;

        void Start()
        {
            UIEventListener.Get(btnTips).onClick = OnClickShowItemInfo;
        }


        public void Show(Item_t_spirit_hatch config)
        {
            cachedGameObject.SetActive(true);
            bool isBoy = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy;
            //筛选当前精灵蛋奖励
            var rewardID = isBoy ? config.ProduceItem_M.ItemID : config.ProduceItem_F.ItemID;
            var rewardCount = isBoy ? config.ProduceItem_M.ItemCount : config.ProduceItem_F.ItemCount;
            // Produce type 1 means the reward is a spirit. Its icon comes from the spirit config's
            // resource name, and no ClientItemData is built, so the tips button is hidden.
            if (config.f_ProduceType == 1)
            {
                //精灵
                var data = Config_t_spirit.Singleton.GetConfigById(rewardID);
                imageAsset = new MainImageAssetItem("ItemIcon/", data.f_SpiritResources);
                

                btnTips.SetActive(false);
            }
            else
            {
                //道具和装备
                tempItemData = ClientItemData.CreateItem(rewardID, (uint)rewardCount);
                string iconName = CSingleton<ClientItem>.Singleton.GetItemIconName(tempItemData.ConfigData);
                imageAsset = new MainImageAssetItem("ItemIcon/", iconName);
                btnTips.SetActive(true);
            }

            // The texture is assigned only when the load callback runs, so txIcon keeps its
            // previous texture until then.
            imageAsset.Load(() =>
            {
                txIcon.mainTexture = imageAsset.TexObject;
            });

            // A count of 1 or less hides the label; a count of 3, for example, shows "x3".
            if (rewardCount > 1)
            {
                lblCount.cachedGameObject.SetActive(true);
                lblCount.text = string.Format("x{0}", rewardCount.ToString());
            }
            else
            {
                lblCount.cachedGameObject.SetActive(false);
            }
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
            ClearIcon();
        }

        void ClearIcon()
        {
            // The asset is destroyed and the fields are nulled together, so a second Hide finds
            // imageAsset null and does nothing.
            if (imageAsset != null)
            {
                imageAsset.Destroy();
                imageAsset = null;
                txIcon.mainTexture = null;
            }
        }

        void OnClickShowItemInfo(GameObject go)
        {
            // Passes the item data built by the last Show that handled an item or equipment
            // reward.
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_spirit_hatch_eggs, tempItemData, UIFlag.none);
        }
    }
}
