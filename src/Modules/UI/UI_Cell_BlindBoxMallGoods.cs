/*
 * Shows one blind-box series in the mall list and opens the purchase window for it when clicked.
 * ShowUI clears any previous binding and loads the series icon. It then sets the currency sprites,
 * price, name, new/hot/sale tags, discounted price and limited-time label from the series config.
 * A click creates UI_BlindBoxBuyWnd with the mall window's shown sex and this series ID. HideUI
 * deactivates the cell and releases its icon and references.
 */
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_BlindBoxMallGoods : MonoBehaviour
    {
        #region 字段

        /// <summary>
        /// Set from the config in ShowUI and passed on to SetCurrencyType.
        /// </summary>
        private MallCurrencyType currCurrencyType = MallCurrencyType.MallCurrencyType_Gem;

        #endregion

        #region SerializeField

        /// <summary>
        /// 商店展示图标
        /// </summary>
        [SerializeField] private UITexture m_TxIcon;

        /// <summary>
        /// 货币类型显示
        /// </summary>
        [SerializeField] private UISprite m_CurrencyType;

        /// <summary>
        /// 价格数字显示
        /// </summary>
        [SerializeField] private UILabel m_LabelPrice;

        /// <summary>
        /// 商品名称栏
        /// </summary>
        [SerializeField] private UILabel m_LabelName;

        /// <summary>
        /// RECOMMEND周年庆
        /// NEW新品
        /// HOT热卖
        /// </summary>
        [SerializeField] private UISprite m_SpriteHotOrNewTag;

        /// <summary>
        /// Label on the new/hot tag sprite that receives the localized tag word.
        /// </summary>
        [SerializeField] private UILabel m_LabelHotOrNewTagDic;

        /// <summary>
        /// SALE打折
        /// </summary>
        [SerializeField] private UISprite m_SpriteDiscountTag;

        /// <summary>
        /// 折扣标签,当折扣开启时显示
        /// </summary>
        [SerializeField] private UISprite m_DiscountCurrencyType;

        //原价标签,当折扣开启时显示
        [SerializeField] private UISprite m_OriginalCurrencyType;

        /// <summary>
        /// Filled by SetPrice with the discounted price; m_LabelOriginalPrice below receives the
        /// original price.
        /// </summary>
        [SerializeField] private UILabel m_LabelDiscountPrice;

        [SerializeField] private UILabel m_LabelOriginalPrice;

        /// <summary>
        /// 显示限時時間
        /// </summary>
        [SerializeField] private UILabel m_LabelTime;

        #endregion

        /// <summary>
        /// Icon loader for the current series, held so CleanData can destroy it.
        /// </summary>
        private MainImageAssetItem m_IconElem;
        private Item_t_blindbox_series m_config;

        public UnityEngine.GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }

                return m_Obj;
            }
        }

        /// <summary>
        /// Backing field for cachedGameObject.
        /// </summary>
        private GameObject m_Obj;

        #region 接口

        /// <summary>
        /// Read-only access to the bound series; null after HideUI.
        /// </summary>
        public Item_t_blindbox_series Config
        {
            get { return m_config; }
        }

        public void Start()
        {
            UIEventListener.Get(cachedGameObject).onClick = ClickSelf;
        }
        
        private void ClickSelf(UnityEngine.GameObject go)
        {
            // Needs ShowUI to have bound both the mall window and the config. The buy window
            // receives the series ID and the sex the mall window is showing.
            UI_BlindBoxBuyWnd.Create(new BliendBuyExtend()
            {
                m_Sex = m_BlindBoxWnd.GetShowSex,
                m_SeriesID = m_config.f_BlindBoxSeriesID,
            });
        }

        /// <summary>
        /// Owning mall window, read only for the shown sex on click.
        /// </summary>
        private UI_BlindBoxWnd m_BlindBoxWnd;

        /// <summary>
        /// 清楚当前数据
        /// </summary>
        private void CleanData()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }

            m_config = null;
            m_BlindBoxWnd = null;
        }

        /// <summary>
        /// 必备的隐藏接口
        /// </summary>
        public void HideUI()
        {
            cachedGameObject.SetActive(false);
            //必须在隐藏的时候清除数据 否则图片没释放
            CleanData();
        }

        public void ShowUI(Item_t_blindbox_series config, UI_BlindBoxWnd m_Wnd)
        {
            // Clearing first destroys any loader from an earlier series, so reusing a cell without
            // HideUI does not keep the old one alive.
            CleanData();
            m_config = config;
            m_BlindBoxWnd = m_Wnd;
            //1. 设置玩家IconBG
            m_IconElem = new MainImageAssetItem("ItemIcon/", config.f_IconID);
            m_IconElem.Load(() => { m_TxIcon.mainTexture = m_IconElem.TexObject; });
            //2. 设置当前物品的货币类型
            currCurrencyType = (MallCurrencyType) config.f_Currency;
            SetCurrencyType(currCurrencyType);

            //3. 设置当前类型的价格
            m_LabelPrice.text = config.f_Price.ToString();

            //4. 设置标签名字
            m_LabelName.text = config.f_BlindBoxSeriesName;

            //7. 设置折扣
            var isDiscount = config.f_Discount != 100;

            // f_Discount is a percentage where 100 means full price, and any other value counts as
            // a discount.
            SetTag(config.f_NewHot, isDiscount);

            //2.3 设置折扣后的价格
            var originalPrice = config.f_Price;
            // Integer arithmetic that multiplies before dividing. Price 250 at discount 80 gives
            // 250*80/100 = 200, and fractions are dropped: 99 at 50 gives 49.
            var discountPrice = config.f_Price * config.f_Discount / 100;
            SetPrice(originalPrice, discountPrice);

            // SetTime asks Config_t_blindbox_series.isLimitedTime whether to show the end date.
            SetTime(m_config);
            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 设置当前商店的价格类型
        /// </summary>
        /// <param name="currType"></param>
        public void SetCurrencyType(MallCurrencyType currType)
        {
            //1. 设置钻石
            if (currType == MallCurrencyType.MallCurrencyType_Gem)
            {
                // The plain, discounted and original currency icons get the same sprite, so
                // whichever group is visible matches. An unknown currency leaves all three as they
                // were.
                m_CurrencyType.spriteName = "new/gem";
                m_DiscountCurrencyType.spriteName = "new/gem";
                m_OriginalCurrencyType.spriteName = "new/gem";
            }
            //2. 设置购物券
            else if (currType == MallCurrencyType.MallCurrencyType_Pt)
            {
                m_CurrencyType.spriteName = "new/pt";
                m_DiscountCurrencyType.spriteName = "new/pt";
                m_OriginalCurrencyType.spriteName = "new/pt";
            }
            //3. 设置金币
            else if (currType == MallCurrencyType.MallCurrencyType_Gold)
            {
                m_CurrencyType.spriteName = "new/gold";
                m_DiscountCurrencyType.spriteName = "new/gold";
                m_OriginalCurrencyType.spriteName = "new/gold";
            }
        }

        /// <summary>
        /// 缓存标签
        /// TagType_Sale = 0, //打折
        /// TagType_Recommend = 1, //热卖
        /// TagType_Hot = 2, //新品
        /// </summary>
        /// <param name="currTag"></param>
        public void SetTag(uint currTag, bool isDiscount)
        {
            //1. 设置类型标签
            if (currTag == 0)
            {
                // Tag 0 shows the sale sprite and hides the new/hot sprite, tag 2 uses s_new and
                // tag 1 uses s_hot. Any other value leaves the new/hot sprite as before. The
                // discount block below sets the sale sprite again, so with no discount it ends
                // hidden even for tag 0.
                m_SpriteHotOrNewTag.cachedGameObject.SetActive(false);
                m_SpriteDiscountTag.cachedGameObject.SetActive(true);
            }
            else if (currTag == 2)
            {
                m_SpriteHotOrNewTag.cachedGameObject.SetActive(true);
                m_SpriteHotOrNewTag.spriteName = "s_new";
                m_LabelHotOrNewTagDic.text = Localization.Get("新品");
            }
            else if (currTag == 1)
            {
                m_SpriteHotOrNewTag.cachedGameObject.SetActive(true);
                m_SpriteHotOrNewTag.spriteName = "s_hot";
                m_LabelHotOrNewTagDic.text = Localization.Get("热卖");
            }

            //2. 设置折扣SALE标签
            //2.1 开启折扣SALE标签 关闭原价还有货币类型显示
            if (isDiscount)
            {
                // With a discount, the single price and its currency icon are hidden; the
                // discounted and original price widgets are not toggled here.
                m_SpriteDiscountTag.cachedGameObject.SetActive(true);
                m_CurrencyType.cachedGameObject.SetActive(false);
                m_LabelPrice.cachedGameObject.SetActive(false);
            }
            //2.2 关闭折扣SALE标签 启动原价还有货币类型显示
            else
            {
                m_SpriteDiscountTag.cachedGameObject.SetActive(false);
                m_CurrencyType.cachedGameObject.SetActive(true);
                m_LabelPrice.cachedGameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 设置价格
        /// </summary>
        public void SetPrice(uint originalPrice, uint discountPrice)
        {
            // m_LabelPrice and m_LabelOriginalPrice both receive the original price; ShowUI
            // already wrote the same value to m_LabelPrice.
            m_LabelPrice.text = originalPrice.ToString();
            m_LabelOriginalPrice.text = originalPrice.ToString();
            m_LabelDiscountPrice.text = discountPrice.ToString();
        }

        /// <summary>
        /// 设置时间
        /// </summary>
        public void SetTime(Item_t_blindbox_series config)
        {
            //1. 如果当前物品为限时物品 显示限时时间
            if (Config_t_blindbox_series.Singleton.isLimitedTime(config))
            {
                // The f_EndDate string is shown as stored, with no date formatting.
                m_LabelTime.cachedGameObject.SetActive(true);
                m_LabelTime.text = config.f_EndDate;
            }
            //2. 关闭限时时间
            else
            {
                m_LabelTime.cachedGameObject.SetActive(false);
            }
        }

        #endregion
    }
}
