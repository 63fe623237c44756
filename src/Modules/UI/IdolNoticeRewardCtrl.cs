/*
 * Shows one reward entry from a GameHelper.RewardItem. Item ID 17 uses the fans node and its
 * label, while any other item loads its icon texture asynchronously and shows its count. Show
 * changes nothing when ClientItemData.CreateItem returns null. Hide releases the loaded icon asset
 * and deactivates the entry.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using ClientData;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    public class IdolNoticeRewardCtrl : MonoBehaviour
    {
        [SerializeField]
        private UITexture iconTex;
        [SerializeField]
        private UILabel countLbl;
        [SerializeField]
        private GameObject fansNode;
        [SerializeField]
        private UILabel fansLbl;

        GameObject cachedGameObject;
        public GameObject CachedGameObject
        {
            get
            {
                if (null == cachedGameObject)
                {
                    cachedGameObject = gameObject;
                }

                return cachedGameObject;
            }
        }

        /// <summary>
        /// Holds the icon asset loaded by the last Show, so that Hide can destroy it.
        /// </summary>
        MainImageAssetItem assetItem;

        public void Show(GameHelper.RewardItem data)
        {
            ClientItemData itemdata = ClientItemData.CreateItem(data.ItemID, (uint)data.ItemCount);
            if (null == itemdata)
            {
                return;
            }

            // The fans node and the icon are toggled opposite to each other, so exactly one of
            // them is visible.
            fansNode.SetActive(data.ItemID == 17u);
            iconTex.cachedGameObject.SetActive(!(data.ItemID == 17u));
            if (itemdata.ItemID != 17u)
            {
                assetItem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(itemdata.ConfigData), true);
                if (null != assetItem)
                {
                    // The texture is assigned when loading completes, which may be after Show has
                    // returned and activated the entry.
                    assetItem.Load(() =>
                        {
                            iconTex.mainTexture = assetItem.TexObject;
                        });
                }
                // A count of 5 shows "x 5".
                countLbl.text = string.Format("x {0}", data.ItemCount.ToString());
            }
            else
            {
                fansLbl.text = string.Format("x {0}", data.ItemCount.ToString());
            }

            CachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            // The icon texture is cleared with the asset, so no released texture stays on the
            // widget.
            if (null != assetItem)
            {
                assetItem.Destroy();
                assetItem = null;
                iconTex.mainTexture = null;
            }

            CachedGameObject.SetActive(false);
        }
    }
}
