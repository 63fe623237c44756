/*
 * Lets the player pick at most one discount coupon for a purchase and hands the choice back
 * through the caller's callback. OnShowWnd takes the cost per currency from the
 * SelectCouponBackParam, or else from the shopping cart totals. ResetCellPanel then loads all
 * coupon items, sorts the usable ones first and feeds recycled rows through OnInitializeItem. Rows
 * call SelectCoupon to toggle the selection, which updates the discount label and icon. Confirm
 * reports the selected coupon's config or null, and close always reports null.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_ShoppingSelectCoupon : UI_WndExBase
	{
		[SerializeField]
		UIWrapContentHelper m_WrapContentHelp;

		[SerializeField]
		GameObject m_objCellRow;

		[SerializeField]
		GameObject m_noPropsLabel;

		[SerializeField]
		GameObject m_bgSprite;

		[SerializeField]
		GameObject m_lineRoot;

		[SerializeField]
		UILabel m_discountLabel;

		[SerializeField]
		UISprite m_discountIcon;

		private List<UI_Cell_ShoppingSelectCoupon> m_ListGoodsRow = new List<UI_Cell_ShoppingSelectCoupon>();

		public List<ClientItemData> m_ListCurGoods = new List<ClientItemData>();

		int m_CurDataCount;

		SelectCouponBackParam m_backParam;

		/// <summary>
		/// Cost per currency that CheckCouponCanUse compares against coupon thresholds. It may be
		/// the caller's own dictionary rather than a copy.
		/// </summary>
		public Dictionary<MallCurrencyType, uint> m_needCost = new Dictionary<MallCurrencyType, uint>();

		UI_Cell_ShoppingSelectCoupon m_oldSelectCoupon;

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_shopping_selectcoupon;
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			m_WrapContentHelp.onInitItem = OnInitializeItem;
		}

		public override void InitWndOnStart()
		{
			base.InitWndOnStart();
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			if (wndData != null)
			{
				m_backParam = (SelectCouponBackParam)wndData.ExData;
				if (m_backParam.m_needCost != null && m_backParam.m_needCost.Count > 0)
				{
					m_needCost = m_backParam.m_needCost;
				}
			}
			// The cart totals for gem, Pt and gold are added only when no costs are held yet, and
			// costs kept from an earlier show are used as they are.
			if (m_needCost == null || m_needCost.Count <= 0)
			{
				m_needCost.Add(MallCurrencyType.MallCurrencyType_Gem, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gem));
				m_needCost.Add(MallCurrencyType.MallCurrencyType_Pt, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Pt));
				m_needCost.Add(MallCurrencyType.MallCurrencyType_Gold, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gold));
			}
			InitInfo();
			ResetCellPanel(true);
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
		}

		/// <summary>
		/// A coupon is usable when its deduction currency has a cost above 0 and, if f_ThresholdNum
		/// is nonzero, the cost reaches that threshold. For example, threshold 100 fails with a gem
		/// cost of 80 and passes with 120, while threshold 0 passes for any cost above 0.
		/// </summary>
		bool CheckCouponCanUse(ClientItemData item)
		{
			Item_t_activity_coupon config = Config_t_activity_coupon.Singleton.GetConfig(item.ItemID);
			MallCurrencyType key = (MallCurrencyType)config.f_DeductionID;
			uint value = 0u;
			m_needCost.TryGetValue(key, out value);
			return (value > 0 && ((config.f_ThresholdNum != 0) ? ((value >= config.f_ThresholdNum) ? true : false) : true)) ? true : false;
		}

		void ResetCellPanel(bool isResetPanel)
		{
			m_ListCurGoods = CSingleton<ClientItem>.Singleton.GetAllCouponItem();
			// Usable coupons sort before unusable ones, and within each group a larger
			// f_DeductionNum comes first.
			m_ListCurGoods.Sort(delegate(ClientItemData a, ClientItemData b)
			{
				bool flag = CheckCouponCanUse(a);
				bool flag2 = CheckCouponCanUse(b);
				if (flag != flag2)
				{
					return flag ? (-1) : 1;
				}
				Item_t_activity_coupon config = Config_t_activity_coupon.Singleton.GetConfig(a.ItemID);
				Item_t_activity_coupon config2 = Config_t_activity_coupon.Singleton.GetConfig(b.ItemID);
				// Ties in deduction return 0, so equal coupons may come out in any order.
				return (config.f_DeductionNum > config2.f_DeductionNum) ? (-1) : ((config.f_DeductionNum < config2.f_DeductionNum) ? 1 : 0);
			});
			m_CurDataCount = m_ListCurGoods.Count;
			bool isEmpty = m_CurDataCount == 0;
			m_noPropsLabel.gameObject.SetActive(isEmpty);
			m_bgSprite.gameObject.SetActive(!isEmpty);
			m_lineRoot.gameObject.SetActive(!isEmpty);
			// Row cells are made once by the helper and kept in m_ListGoodsRow, and objects
			// without the cell script are skipped.
			if (!m_WrapContentHelp.WasInitPrefab)
			{
				List<GameObject> cells = m_WrapContentHelp.PrepareCell(m_objCellRow);
				for (int i = 0; i < cells.Count; i++)
				{
					UI_Cell_ShoppingSelectCoupon cell = cells[i].GetComponent<UI_Cell_ShoppingSelectCoupon>();
					if ((bool)cell)
					{
						m_ListGoodsRow.Add(cell);
					}
				}
			}
			if (isResetPanel)
			{
				m_WrapContentHelp.ResetPanelAndClildPos();
			}
			else
			{
				m_WrapContentHelp.ResetChildPositions();
			}
		}

		void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
		{
			// minIndex is the coupon index for this row, and rows past the list are hidden.
			if (minIndex >= m_CurDataCount)
			{
				m_ListGoodsRow[wrapIndex].HideUI();
			}
			else
			{
				m_ListGoodsRow[wrapIndex].ShowUI(m_ListCurGoods[minIndex], wrapIndex, this);
			}
		}

		protected override void OnClickConfirm(GameObject go)
		{
			if (m_oldSelectCoupon != null)
			{
				if (m_backParam != null)
				{
					m_backParam.m_selectBack(m_oldSelectCoupon.GetDiscountCouponConfig());
				}
			}
			else if (m_backParam != null)
			{
				m_backParam.m_selectBack(null);
			}
			Close();
		}

		protected override void OnClickClose(GameObject go)
		{
			if (m_backParam != null)
			{
				m_backParam.m_selectBack(null);
			}
			base.OnClickClose(go);
		}

		/// <summary>
		/// Clicking the selected row again clears the selection and resets the label to 0. Clicking
		/// another row unselects the old one first, so only one row is selected at a time.
		/// </summary>
		public void SelectCoupon(UI_Cell_ShoppingSelectCoupon box)
		{
			if (m_oldSelectCoupon != null)
			{
				m_oldSelectCoupon.UnSelectCoupon();
				if (m_oldSelectCoupon == box)
				{
					InitInfo();
					m_oldSelectCoupon = null;
					return;
				}
				m_oldSelectCoupon = null;
			}
			box.SelectCoupon();
			m_oldSelectCoupon = box;
			Item_t_activity_coupon discountCouponConfig = box.GetDiscountCouponConfig();
			m_discountLabel.text = string.Format(Localization.Get("\u7ea2\u5305\u4f18\u60e0\uff1a{0}"), discountCouponConfig.f_DeductionNum.ToString());
			// f_DeductionID values 1, 2 and 3 pick the gem, Pt and gold icons, and any other value
			// keeps the previous icon.
			if (discountCouponConfig.f_DeductionID == 1)
			{
				m_discountIcon.spriteName = "new/gem";
			}
			if (discountCouponConfig.f_DeductionID == 2)
			{
				m_discountIcon.spriteName = "new/pt";
			}
			if (discountCouponConfig.f_DeductionID == 3)
			{
				m_discountIcon.spriteName = "new/gold";
			}
		}

		/// <summary>
		/// Sets the discount label to 0 and the icon to gem, which is the state shown when no
		/// coupon is selected.
		/// </summary>
		void InitInfo()
		{
			m_discountLabel.text = string.Format(Localization.Get("\u7ea2\u5305\u4f18\u60e0\uff1a{0}"), 0);
			m_discountIcon.spriteName = "new/gem";
		}
	}
}
