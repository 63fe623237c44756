/*
 * Fills one recycled cell of the gift-pack scroll with a gift's icon, name, rarity sprite, price,
 * currency, time limit and boosted-rate tag. UI_BabyMall_Gift calls Show each time the wrap
 * content reuses the cell and stores the gift's list index in dataIndex, which the centring
 * callback reads. The buy and tips buttons call back into that controller to open quick buy or
 * item info. The icon is released before each reload, on Hide and on destroy.
 */
using UnityEngine;
using Common;
using JallaRa;
using ClientData;
using JallaRa.Network;

using JallaRa.Network.Utility;
using Baby;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;

//宝宝商城礼包内单行

namespace Modules.UI
{
    public class UI_Cell_BabyMallGiftGoods : MonoBehaviour
    {
        [SerializeField]
        private UISprite spriteRate;
        [SerializeField]
        private UILabel lblName;
        [SerializeField]
        private UILabel lblLeftTime;
        [SerializeField]
        private UILabel lblPrice;
        [SerializeField]
        private GameObject timeLimitTag;        //限时标
        [SerializeField]
        private GameObject leftTimeObj;
        [SerializeField]
        private GameObject btnTips;
        [SerializeField]
        private UITexture txIcon;
        [SerializeField]
        private UISprite spriteCurrency;
        [SerializeField]
        private UISprite btnBuy;
        [SerializeField]
        private GameObject upProbability;
        [SerializeField]
        private UILabel lblOriginalPrice;
        [SerializeField]
        private UILabel discountLine;

        private GameObject m_Obj;
        /// <summary>
        /// Lazily cached gameObject and transform; the parent reads cachedTransform every frame to
        /// scale the cell.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = this.gameObject;
                }
                return m_Obj;
            }
        }
        private Transform m_Trans;
        public Transform cachedTransform
        {
            get
            {
                if (m_Trans == null)
                {
                    m_Trans = this.transform;
                }
                return m_Trans;
            }
        }
        /// <summary>
        /// Index into the controller's gift list; read when this cell is centred.
        /// </summary>
        [HideInInspector]
        public int dataIndex;
        private MainImageAssetItem iconAsset;

        private ClientData.ePriceType m_CurrChoosePrice = ClientData.ePriceType.ePriceType_SevenDay;
        private UI_BabyMall_Gift mallGiftWnd;
        private ClientGoodsData goodsData;

        #region INIT
        void Start()
        {
            UIEventListener.Get(btnBuy.cachedGameObject).onClick = OnClickBtnBuy;
            UIEventListener.Get(btnTips).onClick = OnClickBtnItemTips;
        }
        #endregion

        #region 初始化数据
        /// <summary>
        /// 显示当前内容
        /// </summary>
        public void Show(ClientGoodsData goodsData, UI_BabyMall_Gift giftCtrl, int index)
        {
            this.goodsData = goodsData;
            mallGiftWnd = giftCtrl;
            dataIndex = index;
            // Cells are recycled, so the previous gift's icon is released before the new one
            // loads.
            ClearIcon();
            // The first price entry decides which price type every label below reads.
            m_CurrChoosePrice = goodsData.FirstPrice.PriceType;
            iconAsset = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(goodsData.ItemData.ConfigData), true);
            iconAsset.Load(()=> { txIcon.mainTexture = iconAsset.TexObject; });
            lblName.text = goodsData.ItemData.ConfigData.f_Name;
            lblPrice.text = goodsData.GetGoodsPrices(m_CurrChoosePrice).OriginalPrice.ToString();
            spriteRate.spriteName = string.Format("s_rate_{0}", goodsData.ItemData.ConfigData.f_LabelType);

            // Without a discount only the original price is shown, at y 0. With a discount the
            // original price and its strike line appear, and the current price moves up to y 10.
            lblOriginalPrice.cachedGameObject.SetActive(goodsData.IsDiscount);
            discountLine.gameObject.SetActive(goodsData.IsDiscount);
            if (!goodsData.IsDiscount)
            {
                lblPrice.transform.localPosition = new Vector3(21, 0, 0);
            }
            else
            {
                lblPrice.transform.localPosition = new Vector3(21, 10, 0);
                lblOriginalPrice.text = goodsData.GetGoodsPrices(m_CurrChoosePrice).OriginalPrice.ToString();
                lblPrice.text = goodsData.GetGoodsPrices(m_CurrChoosePrice).CurrentPrice.ToString();
            }
            spriteCurrency.spriteName = BagWndData_Def.GetUICurrencySpriteName(goodsData.CurrencyType);
            if (goodsData.IsLimitSell)
            {
                timeLimitTag.SetActive(true);
                leftTimeObj.SetActive(true);
                bool needPerCent = false;
                // The close-sell time is turned into a text with
                // BagWndData_Def.GetStringOfLeftTime and placed in the localized "remaining"
                // format.
                lblLeftTime.text = string.Format(Localization.Get("剩余{0}"), BagWndData_Def.GetStringOfLeftTime((int)goodsData.CloseSellTime, ref needPerCent));
            }
            else
            {
                timeLimitTag.SetActive(false);
                leftTimeObj.SetActive(false);
            }

            // The buy button is white when the shown sex matches the window's selected sex and
            // black otherwise.
            if (mallGiftWnd.IsSelf)
            {
                btnBuy.color = Color.white;
            }
            else
            {
                btnBuy.color = Color.black;
            }
            cachedGameObject.SetActive(true);

            var config = Config_t_gift.Singleton.GetConfig(goodsData.ItemID);
            // The boosted-rate tag needs a gift config whose up-probability period includes the
            // player's saved server time.
            var isInUp = config != null && config.IsInUpProbabilityTime(CSingleton<ClientPlayer>.Singleton.SavedServerTime);
            upProbability.SetActive(isInUp);
        }
        /// <summary> 隐藏当前内容 </summary>
        public void Hide()
        {
            cachedGameObject.SetActive(false);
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
        void OnClickBtnBuy(GameObject go)
        {
            mallGiftWnd.BuyGift(goodsData.ItemID);
        }
        void OnClickBtnItemTips(GameObject go)
        {
            mallGiftWnd.ShowGiftInfo(goodsData.ItemData);
        }
        #endregion
    }
}
