/*
 * Renders one exchange good with its selection, unlock and exchanged states. A click on the
 * background calls the bulim gather window's ClickItem with this good's id and item data, and a
 * click on the tip button opens the item info window. RefreshSelected, UnlockItemCallback and
 * ExchangeItemCallback then update the entry, and each of them compares the given id with
 * exchangeId and ignores any other id.
 */
using UnityEngine;
using ClientData;
using Common;

namespace Modules.UI
{
    public class ExchangeGoodItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private UISprite bgSpr;

        [SerializeField]
        private GameObject tipBtn;

        [SerializeField]
        private GameObject specialFlagNode, unlockNode;

        [SerializeField]
        private UILabel unlockPriceLbl, costPriceLbl;

        [SerializeField]
        private GameObject agingNode;

        [SerializeField]
        private UILabel nameLbl;

        [SerializeField]
        private GameObject exchangeBtn;

        [SerializeField]
        private UILabel exchangeLbl;

        [SerializeField]
        private UITexture iconTex;

        [SerializeField]
        private UISprite moneyTypeIcon;

        [SerializeField]
        private UISprite exchangedFlag;

        MainImageAssetItem elemAssetItem = null;
        ClientItemData itemData = null;

        [UnityEngine.HideInInspector]
        public bool isSelected = false;
        bool isSpecial = false, isLocked = false, isExchanged = false;

        uint unlockCost = 0, buyCost = 0;

        uint exchangeId;
        public uint GetExchangeId
        {
            get { return exchangeId; }
        }

        UISprite btnSpr;


        void Awake()
        {
            // Listeners are bound once in Awake, and the handlers read exchangeId and itemData at
            // the moment of the click.
            UIEventListener.Get(bgSpr.gameObject).onClick = OnClickBGBtn;
            UIEventListener.Get(tipBtn).onClick = OnClickTipBtn;
        }

        void OnClickBGBtn(GameObject go)
        {
            (UIManager.GetUIWnd(UIFlag.ui_bulim_gather) as UI_BulimGatherWnd).ClickItem(exchangeId,itemData);
        }

        void SetWidgetState()
        {
            bgSpr.spriteName = isSelected ? "new/ItemBG_1" : "new/ItemBG_0";

            // The exchange button appears only on the selected entry, and the unlock node only
            // when that entry is also still locked.
            exchangeBtn.SetActive(isSelected);
            unlockNode.SetActive(isSelected && isLocked);
        }

        void OnClickTipBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_bulim_gather,itemData,UIFlag.none);
        }

        void RefreshExchangeBtn()
        {
            // The button sprite is fetched on the first refresh and kept in btnSpr after that.
            if(null == btnSpr)
            {
                btnSpr = exchangeBtn.GetComponent<UISprite>();
            }

            // An exchanged good gets a grey label outline and a black-tinted button, and any other
            // good gets a red outline and an untinted button.
            if(isExchanged)
            {
                exchangeLbl.effectColor = new Color(164F / 255, 164F / 255, 164F / 255);
                btnSpr.color = Color.black;
            }
            else
            {
                exchangeLbl.effectColor = new Color(189 / 255.0F, 13 / 255.0F, 13 / 255.0F);
                btnSpr.color = Color.white;
            }
        }

        /// <summary>
        /// 清除图片
        /// </summary>
        public void ClearTex()
        {
            if(elemAssetItem!=null)
            {
                elemAssetItem.Destroy();
                elemAssetItem = null;

                iconTex.mainTexture = null;
            }
        }

        public void RefreshSelected(uint selectedId)
        {
            // Only an entry whose exchangeId equals selectedId becomes selected, and every other
            // entry is reset to the unselected look.
            isSelected = selectedId == exchangeId;
            SetWidgetState();
        }

        public void UnlockItemCallback(uint itemId)
        {
            if(itemId==exchangeId)
            {
                // Clearing isLocked means a later SetWidgetState keeps the unlock node hidden even
                // while this entry is selected.
                isLocked = false;
                unlockNode.SetActive(false);
                exchangeLbl.text = Localization.Get("Challenge_Exchange");
            }
        }

        public void ExchangeItemCallback(uint itemId)
        {
            if(itemId == exchangeId)
            {
                isExchanged = true;
                exchangedFlag.gameObject.SetActive(true);
                RefreshExchangeBtn();
            }
        }


    }
}
