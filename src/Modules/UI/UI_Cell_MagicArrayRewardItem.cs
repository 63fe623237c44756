/*
 * Shows one reward from a magic array run and then plays a slide tween and a fade tween. It picks
 * the output by the player's sex and produce type, as the preview cell does. A critical result
 * moves the end of the slide along x by xOffsetSize. When the slide finishes, the cell notifies
 * its reward window, which it keeps from Show until Hide clears it.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_MagicArrayRewardItem : MonoBehaviour
    {
        [SerializeField] private UISprite spBG;
        [SerializeField] private UITexture txIcon;
        [SerializeField] private UILabel lblCount;
        [SerializeField] private GameObject btnTips;
        /// <summary>
        /// End x of the slide for critical rewards; non-critical rewards end at x 0.
        /// </summary>
        [SerializeField] private float xOffsetSize;

        private Transform trans;
        public Transform cachedTransform
        {
            get
            {
                if (trans == null)
                {
                    trans = transform;
                }
                return trans;
            }
        }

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

        private TweenPosition TP { get; set; }
        private TweenAlpha TA { get; set; }

        private Common.MainImageAssetItem imageAsset;
        private ClientData.ClientItemData tempItemData = null;
        private UI_MagicArrayReward wnd;

        void Start()
        {
            UIEventListener.Get(btnTips).onClick = OnClickShowItemInfo;
        }

        public void Show(ushort magicID, bool isCrit, UI_MagicArrayReward rewardWnd)
        {
            wnd = rewardWnd;
            cachedGameObject.SetActive(true);
            // Any icon from a previous Show is released before a new one is created.
            ClearIcon();
            Item_t_spirit_magic magicConfig = Config_t_spirit_magic.Singleton.GetConfig(magicID);
            ClientData.Sex_Type sex = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
            uint itemID = sex == ClientData.Sex_Type.Boy ? magicConfig.ProduceItem_M.ItemID : magicConfig.ProduceItem_F.ItemID;
            int itemCount = sex == ClientData.Sex_Type.Boy ? magicConfig.ProduceItem_M.ItemCount : magicConfig.ProduceItem_F.ItemCount;
            if (magicConfig.f_ProduceType == 1)
            {
                Item_t_spirit spirit = Config_t_spirit.Singleton.GetConfigById(itemID);
                imageAsset = new Common.MainImageAssetItem("ItemIcon/", spirit.f_SpiritResources, true);
                btnTips.SetActive(false);
            }
            else
            {
                // Only item outputs set tempItemData, and the tips button passes it to the info
                // window.
                tempItemData = ClientData.ClientItemData.CreateItem(itemID);
                imageAsset = new Common.MainImageAssetItem("ItemIcon/",
                    CSingleton<ClientData.ClientItem>.Singleton.GetItemIconName(tempItemData.ConfigData), true);
                btnTips.SetActive(true);
            }
            imageAsset.Load(() =>
            {
                txIcon.mainTexture = imageAsset.TexObject;
            });
            if (itemCount > 1)
            {
                lblCount.cachedGameObject.SetActive(true);
                lblCount.text = string.Format("x{0}", itemCount.ToString());
            }
            else
                lblCount.cachedGameObject.SetActive(false);


            // Both tweens are fetched from this object on the first Show. The finish handler is
            // attached only then, and EventDelegate.Set replaces rather than adds, so repeated
            // Shows do not stack handlers.
            if (TP == null)
            {
                TP = cachedGameObject.GetComponent<TweenPosition>();
                EventDelegate.Set(TP.onFinished, OnTweenFinish);
            }

            if (TA == null)
            {
                TA = cachedGameObject.GetComponent<TweenAlpha>();
            }

            if (isCrit)
            {
                // Only the end x changes; the start point and the other axes keep their inspector
                // values.
                TP.to.x = xOffsetSize;
            }
            else
            {
                TP.to.x = 0;
            }

            // Resetting before playing restarts both tweens from their start, so a reused cell
            // animates again on every Show.
            TP.ResetToBeginning();
            TP.PlayForward();
            TA.ResetToBeginning();
            TA.PlayForward();
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
            ClearIcon();
            // Hide clears the data and the window that Show set, so the next Show starts without
            // leftovers.
            tempItemData = null;
            wnd = null;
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

        private void OnTweenFinish()
        {
            // Tells the reward window that this cell's slide has ended.
            wnd.CellItemTweenFinish();
        }

        private void OnClickShowItemInfo(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_spirit_magic_array, tempItemData);
        }
    }
}
