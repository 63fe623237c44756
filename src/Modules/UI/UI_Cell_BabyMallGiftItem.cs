/*
 * Shows one reward item inside a gift-pack reward row. Show picks a background texture from the
 * item's label type, loads the icon asynchronously and hides the validity label. Clicking the cell
 * asks UI_BabyMall_Gift to open item info for a fresh item built from the stored id. The icon is
 * released before reloading, on Hide and on destroy.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
//宝宝商城礼包单个单元

namespace Modules.UI
{
    public class UI_Cell_BabyMallGiftItem : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx txBg;
        [SerializeField]
        private UILabel lblValidTime;
        [SerializeField]
        private UITexture txIcon;

        private GameObject obj;
        private MainImageAssetItem iconAsset;

        private uint itemID = 0;
        private UI_BabyMall_Gift mallGiftWnd = null;

        #region INIT
        public GameObject cachedGameObject
        {
            get
            {
                if (obj == null)
                {
                    obj = this.gameObject;
                }
                return obj;
            }
        }
        void Start()
        {
            UIEventListener.Get(cachedGameObject).onClick = OnClickItem;
        }
        #endregion

        #region 初始化数据
        public void Show(RewardItem itemElem, UI_BabyMall_Gift mallGift)
        {
            mallGiftWnd = mallGift;
            itemID = itemElem.ItemID;
            Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(itemElem.ItemID);

            //背景按Rare来显示颜色
            string bgTexName = "item_bg_new_0";
            // Label types above 1 use their own background: 3 selects item_bg_new_3, while 0 and 1
            // both use item_bg_new_0.
            if (itemConfig.f_LabelType > 1)
            {
                bgTexName = string.Format("item_bg_new_{0}", itemConfig.f_LabelType);
            }
            txBg.SetMainTexture("CommonTex/", bgTexName, true);

            // Releases the icon of the item this cell showed before.
            ClearIcon();
            iconAsset = new MainImageAssetItem("ItemIcon/", itemConfig.f_IconName, true);
            iconAsset.Load(() => { txIcon.mainTexture = iconAsset.TexObject; });
            lblValidTime.cachedGameObject.SetActive(false);
            cachedGameObject.SetActive(true);
        }
        /// <summary> 隐藏当前内容 </summary>
        public void Hide()
        {
            if (cachedGameObject.activeSelf)
            {
                cachedGameObject.SetActive(false);
            }
            ClearIcon();
        }
        void OnDestroy()
        {
            ClearIcon();
        }
        void ClearIcon()
        {
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                txIcon.mainTexture = null;
            }
        }
        #endregion
        #region 请求数据
        void OnClickItem(GameObject go)
        {
            // Builds a new item from the stored id rather than keeping the RewardItem.
            mallGiftWnd.ShowGiftInfo(ClientItemData.CreateItem(itemID));
        }
        #endregion
    }
}
