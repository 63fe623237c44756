/*
 * Drives one cell in a gift-mall list. Show fills it from a ClientGoodsData, covering its name,
 * asynchronously loaded icon, currency, plain or discounted price, optional sale countdown and
 * up-probability tag. Its buy and tips buttons forward the stored goods to the owning UI_Mall_Gift
 * window. The icon asset is destroyed on every re-show, on Hide and on destroy, so a reused cell
 * never holds two loaded icons.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
	public class UI_Cell_MallGiftGoods : MonoBehaviour
	{
		[SerializeField]
		private UILabel lblName;

		[SerializeField]
		private UILabel lblLeftTime;

		[SerializeField]
		private UILabel lblPrice;

		[SerializeField]
		private GameObject timeLimitTag;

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

		/// <summary>
		/// Lazily cached by cachedGameObject and cachedTransform.
		/// </summary>
		private GameObject m_Obj;

		private Transform m_Trans;

		[HideInInspector]
		public int dataIndex;

		private MainImageAssetItem iconAsset;

		/// <summary>
		/// Always the goods' first price type, which every price label in Show reads from.
		/// </summary>
		private ePriceType m_CurrChoosePrice;

		private UI_Mall_Gift mallGiftWnd;

		private ClientGoodsData goodsData;

		public GameObject cachedGameObject
		{
			get
			{
				if (m_Obj == null)
				{
					m_Obj = base.gameObject;
				}
				return m_Obj;
			}
		}

		public Transform cachedTransform
		{
			get
			{
				if (m_Trans == null)
				{
					m_Trans = base.transform;
				}
				return m_Trans;
			}
		}

		private void Start()
		{
			UIEventListener.Get(btnBuy.cachedGameObject).onClick = OnClickBtnBuy;
			UIEventListener.Get(btnTips).onClick = OnClickBtnItemTips;
		}

		public void Show(ClientGoodsData goodsData, UI_Mall_Gift giftCtrl, int index)
		{
			this.goodsData = goodsData;
			mallGiftWnd = giftCtrl;
			dataIndex = index;
			// Releases the previous icon before loading a new one so that a reused cell does not
			// keep the old asset.
			ClearIcon();
			m_CurrChoosePrice = goodsData.FirstPrice.PriceType;
			iconAsset = new MainImageAssetItem("ItemIcon/", JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.GetItemIconName(goodsData.ItemData.ConfigData));
			iconAsset.Load(delegate
			{
				// Runs when loading finishes, so the texture appears after Show has already
				// returned.
				txIcon.mainTexture = iconAsset.TexObject;
			});
			lblName.text = goodsData.ItemData.ConfigData.f_Name;
			lblPrice.text = goodsData.GetGoodsPrices(m_CurrChoosePrice).OriginalPrice.ToString();
			lblOriginalPrice.cachedGameObject.SetActive(goodsData.IsDiscount);
			discountLine.gameObject.SetActive(goodsData.IsDiscount);
			// Without a discount only the current label is shown, holding the original price at y
			// 0. With one, the label moves up to y 15 and shows the current price, while
			// lblOriginalPrice and the strike line show the original.
			if (!goodsData.IsDiscount)
			{
				lblPrice.transform.localPosition = new Vector3(21f, 0f, 0f);
			}
			else
			{
				lblPrice.transform.localPosition = new Vector3(21f, 15f, 0f);
				lblOriginalPrice.text = goodsData.GetGoodsPrices(m_CurrChoosePrice).OriginalPrice.ToString();
				lblPrice.text = goodsData.GetGoodsPrices(m_CurrChoosePrice).CurrentPrice.ToString();
			}
			spriteCurrency.spriteName = BagWndData_Def.GetUICurrencySpriteName(goodsData.CurrencyType);
			if (goodsData.IsLimitSell)
			{
				timeLimitTag.SetActive(value: true);
				leftTimeObj.SetActive(value: true);
				bool noticeNeedFullTime = false;
				// The helper takes CloseSellTime as an int and a ref flag; the flag's result is
				// not used here.
				lblLeftTime.text = string.Format(Localization.Get("剩余{0}"), BagWndData_Def.GetStringOfLeftTime((int)goodsData.CloseSellTime, ref noticeNeedFullTime));
			}
			else
			{
				timeLimitTag.SetActive(value: false);
				leftTimeObj.SetActive(value: false);
			}
			// The buy button is tinted white when the owning window reports IsSelf and black
			// otherwise; clicks are forwarded in both cases.
			if (mallGiftWnd.IsSelf)
			{
				btnBuy.color = Color.white;
			}
			else
			{
				btnBuy.color = Color.black;
			}
			cachedGameObject.SetActive(value: true);
			Item_t_gift config_t_gift = Config_t_gift.Singleton.GetConfig(goodsData.ItemID);
			// The tag shows only when the goods have a gift config and that config reports the
			// player's saved server time as inside its up-probability window.
			bool flag = config_t_gift != null && config_t_gift.IsInUpProbabilityTime(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.SavedServerTime);
			upProbability.SetActive(flag);
		}

		public void Hide()
		{
			cachedGameObject.SetActive(value: false);
			ClearIcon();
		}

		private void OnDestroy()
		{
			ClearIcon();
		}

		private void ClearIcon()
		{
			if (iconAsset != null)
			{
				iconAsset.Destroy();
				iconAsset = null;
				txIcon.mainTexture = null;
			}
		}

		private void OnClickBtnBuy(GameObject go)
		{
			mallGiftWnd.BuyGift(goodsData.ItemID);
		}

		private void OnClickBtnItemTips(GameObject go)
		{
			mallGiftWnd.ShowGiftInfo(goodsData.ItemData);
		}
	}
}
