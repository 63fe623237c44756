/*
 * One cell in the aquarium exchange list. It shows the reward item, its duration and count, the
 * material cost, and whether the player holds enough material to exchange. UI_Aquarium_ExchangeWnd
 * creates each cell and calls Init with a config row, the reward's item data and the window
 * itself. The cell reports tip and item clicks through Messenger broadcasts, sends exchange
 * requests straight to ClientFish, and asks the window for try-on state. The window calls
 * OnRefreshCount after an exchange to update the affordability display, and OnHide to release the
 * two icon assets.
 */
using UnityEngine;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Aquarium_ExchangeItem : MonoBehaviour
    {
        #region OldUI
        [SerializeField] private GameObject m_Btn_Tips;
        [SerializeField] private GameObject m_Obj_Equip;
        [SerializeField] private UITexture m_Tex_Icon;
        [SerializeField] private GameObject m_Obj_Light;
        [SerializeField] private UITextureEx m_Sprite_Choose;
        [SerializeField] private GameObject m_Btn_Exchange;
        [SerializeField] private GameObject m_Obj_UnExchange;
        [SerializeField] private UILabel m_Lab_Name;
        [SerializeField] private UILabel m_Lab_TimeLess;
        [SerializeField] private UILabel m_Lab_Num;
        [SerializeField] private UITexture m_Tex_Cost;
        [SerializeField] private UILabel m_Lab_CostCount;

        /// <summary>
        /// Icon assets are created once and reused until OnHide releases them and sets the fields
        /// back to null.
        /// </summary>
        private Common.MainImageAssetItem IconAsset;
        private Common.MainImageAssetItem CostAsset;
        #endregion

        /// <summary>
        /// Id of the item the exchange gives, used to look up its icon.
        /// </summary>
        private uint itemID;
        /// <summary>
        /// Id of the material the exchange consumes; UpdateBtnShow compares the bag count of this
        /// item with the required amount.
        /// </summary>
        private uint costID;

        private JallaRa.RewardItemElem materialItem;
        private JallaRa.RewardItemElem exchangeItem;
        public ClientData.ClientItemData ItemData;
        private UI_Aquarium_ExchangeWnd exchangeWnd;

        private bool isClick = false;
        /// <summary>
        /// Wraps isClick; SetStyle reads it to choose the cell background.
        /// </summary>
        public bool isSelect
        {
            get { return isClick; }
            set { isClick = value; }
        }
        /// <summary>
        /// Click handlers are bound in Start, so clicks only work once Unity has started this
        /// object.
        /// </summary>
        private void Start()
        {
            UIEventListener.Get(m_Btn_Tips).onClick = OnClickTip;
            UIEventListener.Get(m_Btn_Exchange).onClick = OnClickExchange;
            UIEventListener.Get(this.gameObject).onClick = OnClickItem;          
        }

        private Item_t_aquarium_exchange itemConfig;
        public void Init(Item_t_aquarium_exchange config, ClientData.ClientItemData _data,UI_Aquarium_ExchangeWnd wnd)
        {
            // Equipment gets a different tips button sprite from other items.
            if (_data.IsEquip())
            {
                m_Btn_Tips.GetComponent<UISprite>().spriteName = "new/btn_tips_new";
            }
            else
            {
                m_Btn_Tips.GetComponent<UISprite>().spriteName = "new/btn_tips";
            }
            exchangeWnd = wnd;
            ItemData = _data;
            itemConfig = config;
            materialItem = config.GetMaterialItem();
            exchangeItem = config.GetExchangeItem();

            itemID = exchangeItem.m_nItemID;
            costID = materialItem.m_nItemID;

            // Config for the reward item, used here only for its icon name.
            Item_t_item configData = Config_t_item.Singleton.GetConfig(itemID);

            m_Lab_Name.text = config.f_ItemName;
            // The reward's m_nMatune value is turned into a day string for display.
            m_Lab_TimeLess.text = Common.CommonFunc.GetItemDaysStr(exchangeItem.m_nMatune);
            m_Lab_Num.text = exchangeItem.m_nCount.ToString();
            // A cell that is initialised again without OnHide keeps its old icon, because a load
            // starts only when the field is null.
            if (IconAsset == null)
            {
                IconAsset = new Common.MainImageAssetItem("ItemIcon/", configData.f_IconName, true, false);
                IconAsset.Load(() => {
                    m_Tex_Icon.mainTexture = IconAsset.TexObject;
                });
            }

            Item_t_item CostconfigData = Config_t_item.Singleton.GetConfig(materialItem.m_nItemID);
            m_Lab_CostCount.text = materialItem.m_nCount.ToString();
            if (CostAsset == null)
            {
                CostAsset = new Common.MainImageAssetItem("ItemIcon/", CostconfigData.f_IconName, true, false);
                CostAsset.Load(() => {
                    m_Tex_Cost.mainTexture = (Texture)CostAsset.TexObject;
                });
            }

            // The light effect object is shown for any nonzero f_LightEffect.
            if (ItemData.ConfigData.f_LightEffect != 0)
            {
                m_Obj_Light.SetActive(true);
            }
            else
            {
                m_Obj_Light.SetActive(false);
            }

            UpdateBtnShow();
            // The try-on marker depends on the window's fitting state, so the window's fitting
            // logic must be set up before Init runs.
            CheckClothEquiped(exchangeWnd);

            // The selection is restored after the list is rebuilt, because the selected id is kept
            // in the window's static SelectSingleID.
            if (ItemData.SingleID.Equals(UI_Aquarium_ExchangeWnd.SelectSingleID))
            {
                isSelect = true;
            }
            SetStyle();
        }

        private void UpdateBtnShow()
        {
            // Counts every copy of the material in the bag. For example, holding 3 with a cost of
            // 5 shows the unavailable marker and hides the exchange button.
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(costID) < materialItem.m_nCount)
            {
                m_Obj_UnExchange.SetActive(true);
                m_Btn_Exchange.SetActive(false);
            }
            else
            {
                m_Obj_UnExchange.SetActive(false);
                m_Btn_Exchange.SetActive(true);
            }
        }

        private void OnClickTip(GameObject go)
        {
            // The exchange window listens for this message and opens either the item info window
            // or the spirit preview.
            Messenger<ClientData.ClientItemData>.Broadcast("BagWndOnClickTip", this.ItemData);
        }

        private void OnClickExchange(GameObject go)
        {
            JallaRa.GameMsg_C2S_Exchange request = new JallaRa.GameMsg_C2S_Exchange();
            // The request carries only the config's exchange id, cast to a byte.
            request.m_nExchangeID = (byte)itemConfig.f_ExchangeID;
            JallaRa.Network.Utility.CSingleton<ClientData.ClientFish>.Singleton.SendExchangeFish(request);
        }

        private void OnClickItem(GameObject go)
        {
            // The cell only announces itself; the window handles selection and try-on.
            Messenger<UI_Aquarium_ExchangeItem>.Broadcast("str_OnExchangeClickItem", this);
        }

        public void CheckClothEquiped(UI_Aquarium_ExchangeWnd exchangeWnd)
        {
            // Returns early when Init has not yet set ItemData.
            if (null == ItemData)
            {
                return;
            }

            if (exchangeWnd.IsTryOnByItem(ItemData))
            {
                m_Obj_Equip.SetActive(true);
            }
            else
            {
                m_Obj_Equip.SetActive(false);
            }
        }

        /// <summary>
        /// 选中状态发生变化时调用
        /// </summary>
        /// <param name="_isSelected"></param>
        public void RefreshCellItemStyle(bool _isSelected)
        {
            isSelect = _isSelected;
            SetStyle();
        }

        private void SetStyle()
        {
            if (isSelect)
            {
                // Index 1 of SpriteName_ItemBG is used for the selected background and index 2 for
                // the unselected one.
                m_Sprite_Choose.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[1], true, false, false);
            }
            else
            {
                m_Sprite_Choose.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2], true, false, false);
            }
        }

        public void OnRefreshCount()
        {
            // The window calls this after an exchange response, because the material count may
            // have dropped.
            UpdateBtnShow();
        }

        /// <summary>
        /// Must run before the cell is reused or dropped; otherwise the loaded textures are kept.
        /// </summary>
        public void OnHide()
        {
            if (IconAsset != null)
            {
                IconAsset.Destroy();
                IconAsset = null;
                m_Tex_Icon.mainTexture = null;
            }
            if (CostAsset != null)
            {
                CostAsset.Destroy();
                CostAsset = null;
                m_Tex_Cost.mainTexture = null;
            }
        }
    }
}
