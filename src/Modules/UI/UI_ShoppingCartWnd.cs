/*
 * Drives the cart window used to buy goods or give them as gifts. Create and BabyMallCreate pass a
 * Content holding the open type and buyer sex through UIManager. OnShowWnd then takes that type's
 * goods from ShoppingCartData, sets the title and send mode, and a coroutine loads the row prefab
 * once before filling the wrap list. Totals come from ShoppingCartData using the coupon selected
 * in ClientMall, and RefreshCartGoodsPrice checks that coupon again whenever the selection
 * changes. Confirm runs its checks and then asks ClientMall to buy. Send runs its own checks,
 * shows the send sub-window and ends in SendGoodsForFriend. Server results arrive as Messenger
 * events.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI;

public sealed class UI_ShoppingCartWnd : UI_WndExBase
{
	/// <summary>
	/// Payload that reaches OnShowWnd as wndData.ExData. The BuyerSex default reads the player's
	/// sex when an instance is built.
	/// </summary>
	private class Content
	{
		public OpenShoppingCartType OpenType = OpenShoppingCartType.OpenShoppingCart;

		public Sex_Type BuyerSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
	}

	[SerializeField]
	private UILabel m_LabelTotalGold;

	[SerializeField]
	private UILabel m_LabelTotalGem;

	[SerializeField]
	private UILabel m_LabelTotalPt;

	[SerializeField]
	private UILabel m_LabelTitle;

	[SerializeField]
	private GameObject m_BtnSend;

	[SerializeField]
	private UICheckBox m_CheckBoxCheckAll;

	[SerializeField]
	private UIWrapContentHelper m_WrapContentHelp;

	[SerializeField]
	private UI_MallSendWnd m_SendWnd;

	[SerializeField]
	private GameObject m_couponRoot;

	[SerializeField]
	private GameObject m_couponSelectBtn;

	[SerializeField]
	private UILabel m_noSelectCouponLabel;

	[SerializeField]
	private UILabel m_couponNumLabel;

	[SerializeField]
	private UISprite m_couponSprite;

	/// <summary>
	/// Pooled row views from the prefab, indexed by wrapIndex in OnInitializeItem.
	/// </summary>
	private List<UI_Cell_ShoppingCartGoods> m_ListGoodsRow = new List<UI_Cell_ShoppingCartGoods>();

	/// <summary>
	/// Goods for the current open type, taken from ShoppingCartData in OnShowWnd and set to null in
	/// OnHideWnd. Rows index into it by data index.
	/// </summary>
	private List<ShoppingCart_Goods> m_ListCurGoods;

	/// <summary>
	/// Count taken in ResetCellPanel; OnInitializeItem hides any row whose data index reaches it.
	/// </summary>
	private int m_CurDataCount;

	private Content m_content;

	/// <summary>
	/// True for the Send, SendShoppingCart and SendAll types. It is passed to each RefreshPrice
	/// call.
	/// </summary>
	private bool isSend;

	/// <summary>
	/// Filled by reference in OnClickBtnSend and handed to the send window.
	/// </summary>
	private Sex_Type _TempSex = Sex_Type.Both;

	/// <summary>
	/// Row prefab asset; it is created only while the wrap helper lacks a prefab and is destroyed
	/// on hide.
	/// </summary>
	private Common.NGUIAssetItem m_asset;

	/// <summary>
	/// VIP level parsed from system config 221. A missing config keeps the previous value, which
	/// starts at 0; an unparsable value makes it 0, since TryParse writes 0 on failure.
	/// </summary>
	private uint m_canSendVIPLevel;

	private UIFlag ui_PreUIID;

	public static void Create(OpenShoppingCartType openType, Sex_Type buyerSex)
	{
		Content o = new Content
		{
			OpenType = openType,
			BuyerSex = buyerSex
		};
		// Passes ui_mall where BabyMallCreate passes ui_baby_mall.
		UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_shopping_cart, UIFlag.ui_mall, false, o);
	}

	public static void BabyMallCreate(OpenShoppingCartType openType, Sex_Type buyerSex)
	{
		Content o = new Content
		{
			OpenType = openType,
			BuyerSex = buyerSex
		};
		UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_shopping_cart, UIFlag.ui_baby_mall, false, o);
	}

	public static void Create(OpenShoppingCartType openType)
	{
		// Uses the current player's sex as the buyer sex.
		Create(openType, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);
	}

	protected override void SetWndFlag()
	{
		m_UIID = UIFlag.ui_shopping_cart;
	}

	public override void InitWndOnAwake()
	{
		base.InitWndOnAwake();
		UIEventListener.Get(m_BtnSend).onClick = OnClickBtnSend;
		UIEventListener.Get(m_couponSelectBtn).onClick = OnClickSelectCouponBox;
		m_WrapContentHelp.onInitItem = OnInitializeItem;
		m_CheckBoxCheckAll.onChange = OnCheckAllChange;
	}

	public override void InitWndOnStart()
	{
		base.InitWndOnStart();
	}

	public override void RegisterMessage()
	{
		base.RegisterMessage();
		Messenger<byte>.AddListener("MallBuyResHandle", OnMallBuyResCallback);
		Messenger.AddListener("MallSendResHandle", OnMallSendResCallback);
		Messenger.AddListener("MallBuyFailResHandle", OnMallBuyFailResCallback);
	}

	public override void RemoveMessage()
	{
		base.RemoveMessage();
		Messenger<byte>.RemoveListener("MallBuyResHandle", OnMallBuyResCallback);
		Messenger.RemoveListener("MallSendResHandle", OnMallSendResCallback);
		Messenger.RemoveListener("MallBuyFailResHandle", OnMallBuyFailResCallback);
	}

	public override void OnShowWnd(UIWndData wndData)
	{
		base.OnShowWnd(wndData);
		ui_PreUIID = wndData.PreUIID;
		// Stays false until OnShowWndAsync has laid out the rows.
		ReadyShow = false;
		m_content = (Content)wndData.ExData;
		m_ListCurGoods = ShoppingCartData.Singleton.GetGoodsByType(m_content.OpenType);
		if (m_content.OpenType == OpenShoppingCartType.Buy)
		{
			m_LabelTitle.text = Localization.Get("ShoppingCartTitle_Buy");
		}
		else if (m_content.OpenType == OpenShoppingCartType.BuyAll)
		{
			m_LabelTitle.text = Localization.Get("ShoppingCartTitle_BuyAll");
		}
		else if (m_content.OpenType == OpenShoppingCartType.OpenShoppingCart)
		{
			m_LabelTitle.text = Localization.Get("ShoppingCartTitle_Car");
		}
		else if (m_content.OpenType == OpenShoppingCartType.Send)
		{
			m_LabelTitle.text = Localization.Get("ShoppingCartTitle_Send");
		}
		else if (m_content.OpenType == OpenShoppingCartType.SendShoppingCart)
		{
			m_LabelTitle.text = Localization.Get("ShoppingCartTitle_Send");
		}
		else if (m_content.OpenType == OpenShoppingCartType.SendAll)
		{
			m_LabelTitle.text = Localization.Get("ShoppingCartTitle_Send");
		}
		isSend = false;
		// Send types hide the confirm (buy) button, so only the send button can finish the flow.
		if (m_content.OpenType == OpenShoppingCartType.Send || m_content.OpenType == OpenShoppingCartType.SendShoppingCart || m_content.OpenType == OpenShoppingCartType.SendAll)
		{
			btnConfirm.SetActive(value: false);
			isSend = true;
		}
		else
		{
			btnConfirm.SetActive(value: true);
		}
		RefreshPrice(isSend);
		m_SendWnd.Hide();
		UICoroutine.uiCoroutine.StartCoroutine(OnShowWndAsync());
		// The coupon area starts in its "none selected" state; OnHideWnd also sets the selected
		// coupon id back to 0.
		SetCouponInfoShow(showCoupon: false);
	}

	/// <summary>
	/// Recomputes totals in ShoppingCartData and copies the gem, point and gold totals into the
	/// labels. OnClickSelectCouponBox passes useCoupon false before it opens the coupon picker.
	/// </summary>
	private void RefreshPrice(bool isSend = false, bool useCoupon = true)
	{
		ShoppingCartData.Singleton.CalculateAllPrice(m_content.OpenType, isSend, useCoupon);
		m_LabelTotalGem.text = ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gem).ToString();
		m_LabelTotalPt.text = ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Pt).ToString();
		m_LabelTotalGold.text = ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gold).ToString();
	}

	public override void OnHideWnd()
	{
		base.OnHideWnd();
		m_ListCurGoods = null;
		m_SendWnd.Hide();
		for (int i = 0; i < m_ListGoodsRow.Count; i++)
		{
			m_ListGoodsRow[i].HideUI();
		}
		if (m_asset != null)
		{
			m_asset.Destroy();
			m_asset = null;
		}
		// Ensures the next opening starts with no coupon selected.
		CSingleton<ClientMall>.Singleton.SetSelectCoupon(0u);
	}

	private IEnumerator OnShowWndAsync()
	{
		// The prefab is loaded only while the wrap helper has none, and the row components are
		// collected in the load callback.
		if (!m_WrapContentHelp.WasInitPrefab)
		{
			m_asset = new Common.NGUIAssetItem(UIFlag.ui_bag, "UI_Cell_ShoppingCartGoods");
			m_asset.Load(delegate
			{
				GameObject gameObject = (GameObject)m_asset.Prefab;
				List<GameObject> list = m_WrapContentHelp.PrepareCell(gameObject);
				for (int i = 0; i < list.Count; i++)
				{
					UI_Cell_ShoppingCartGoods component = list[i].GetComponent<UI_Cell_ShoppingCartGoods>();
					if ((bool)component)
					{
						m_ListGoodsRow.Add(component);
					}
				}
			});
		}
		// Waits one frame before the wrap list is sized and laid out.
		yield return null;
		ResetCellPanel(isResetPanel: true);
		// Ticks check-all only if every visible row is already checked.
		SetCheckAllBox(select: true);
		ReadyShow = true;
	}

	/// <summary>
	/// True also resets the scroll panel and is used on opening. False only moves the children, so
	/// removing goods keeps the scroll position.
	/// </summary>
	private void ResetCellPanel(bool isResetPanel)
	{
		m_CurDataCount = m_ListCurGoods.Count;
		m_WrapContentHelp.SetItemRange(m_CurDataCount);
		if (isResetPanel)
		{
			m_WrapContentHelp.ResetPanelAndClildPos();
		}
		else
		{
			m_WrapContentHelp.ResetChildPositions();
		}
	}

	/// <summary>
	/// wrapIndex picks the pooled row and minIndex is the data index. With 3 goods, data index 3
	/// hides its row, while 0 to 2 show goods.
	/// </summary>
	private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
	{
		if (minIndex >= m_CurDataCount)
		{
			m_ListGoodsRow[wrapIndex].HideUI();
		}
		else
		{
			m_ListGoodsRow[wrapIndex].ShowUI(m_ListCurGoods[minIndex], wrapIndex, this);
		}
	}

	private void OnCheckAllChange(UICheckBox checkBox)
	{
		// Applies the check-all state to every goods entry of the open type, then checks the
		// coupon again against the new selection.
		ShoppingCartData.Singleton.SetAllGoodsSelected(m_content.OpenType, m_CheckBoxCheckAll.value);
		RefreshCartGoodsPrice();
	}

	protected override void OnClickClose(GameObject go)
	{
		base.OnClickClose(go);
		ShoppingCartData.Singleton.isExitByBuyAll = false;
	}

	protected override void OnClickConfirm(GameObject go)
	{
		// Checks run in order, and each failure shows a message and stops: nothing selected, then
		// mixed sexes, then gem overrun, then coupon rules.
		if (!ShoppingCartData.Singleton.WhetherHaveOneGoodsSelected(m_content.OpenType))
		{
			UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mall_Buy_NotSelectedGoods"));
			return;
		}
		if (ShoppingCartData.Singleton.WhetherHaveDifferentSex(m_content.OpenType, m_content.BuyerSex))
		{
			UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mall_HasDifferentSex"));
			return;
		}
		uint originPriceByType = ShoppingCartData.Singleton.GetOriginPriceByType(m_content.OpenType, MallCurrencyType.MallCurrencyType_Gem);
		uint totalPriceByType = ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gem);
		// If the gem total exceeds the gem origin price, the prompt shows the difference: 120
		// against 100 shows 20. Its OK goes straight to MallBuyGoodsJudge, skipping the coupon
		// check and the confirm prompt below.
		if (totalPriceByType > originPriceByType)
		{
			Messenger<MsgBoxType, string, MallCurrencyType, Callback, Callback>.Broadcast("ShowMsgBoxAndCurrency", MsgBoxType.OKAndCancel, string.Format(Localization.Get("点券不足,是否额外消耗{0}####购买？"), (totalPriceByType - originPriceByType).ToString()), MallCurrencyType.MallCurrencyType_Gem, MallBuyGoodsJudge, null);
			return;
		}
		Item_t_activity_coupon config = Config_t_activity_coupon.Singleton.GetConfig(CSingleton<ClientMall>.Singleton.SelectCouponId);
		// A coupon with no threshold is refused when its deduction is larger than what is paid in
		// its currency, such as a deduction of 50 against an origin of 30.
		if (config != null && config.f_ThresholdNum == 0 && config.f_DeductionNum > ShoppingCartData.Singleton.GetOriginPriceByType(m_content.OpenType, (MallCurrencyType)config.f_DeductionID))
		{
			UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("支付货币小于最低抵扣金额"));
		}
		else if (m_content.OpenType != OpenShoppingCartType.Buy)
		{
			UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("Mall_Buy_ConfirmAllGoods"), MallBuyGoodsJudge);
		}
		else
		{
			MallBuyGoodsJudge();
		}
	}

	private void MallBuyGoodsJudge()
	{
		// The gem, gold and point totals are checked in that order with hint boxes off, and the
		// buy request is sent only if all three pass.
		if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gem), bShowMsgBoxHint: false) && CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gold, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gold), bShowMsgBoxHint: false) && CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Pt, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Pt), bShowMsgBoxHint: false))
		{
			CSingleton<ClientMall>.Singleton.MallBuyGoods(m_content.OpenType);
		}
	}

	private void OnMallBuyResCallback(byte fromType)
	{
		// fromType is not used.
		Messenger.Broadcast("ShowMsgBuyComplete");
		MsgBoxCallbackByBuyComplete_OK();
	}

	private void OnMallBuyFailResCallback()
	{
		MsgBoxCallbackByBuyComplete_Fail();
	}

	private void MsgBoxCallbackByBuyComplete_Fail()
	{
		// Only the coupon display is reset. The coupon id selected in ClientMall stays as it is,
		// and prices are recomputed.
		SetCouponInfoShow(showCoupon: false);
		RefreshPrice(isSend);
	}

	/// <summary>
	/// Shared by buy success and, through the send-complete message box, by send success. It closes
	/// the window and clears the cart data for the open type.
	/// </summary>
	private void MsgBoxCallbackByBuyComplete_OK()
	{
		UIManager.HideUIWnd(UIID);
		ShoppingCartData.Singleton.CleanData(m_content.OpenType);
	}

	private void OnClickBtnSend(GameObject go)
	{
		if (!ShoppingCartData.Singleton.WhetherHaveOneGoodsSelected(m_content.OpenType))
		{
			UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mall_Send_NotSelectedGoods"));
			return;
		}
		// Reset before WhetherHaveDifferentSex writes to it by reference.
		_TempSex = Sex_Type.Both;
		if (ShoppingCartData.Singleton.WhetherHaveDifferentSex(m_content.OpenType, ref _TempSex))
		{
			UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mall_HasDifferentSex"));
			return;
		}
		if (!ShoppingCartData.Singleton.WhetherCanSend(m_content.OpenType))
		{
			UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("购物车内有不可赠送商品，请先删除不可赠送商品后再操作。"));
			return;
		}
		if (!ShoppingCartData.Singleton.WhetherAlreadyListed(m_content.OpenType))
		{
			UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("部分商品未到销售时间，赠送失败，请重新调整物品！"));
			return;
		}
		// System config 221 holds the minimum VIP level needed to send.
		Item_t_system_config config = Config_t_system_config.Singleton.GetConfig(221u);
		if (config != null)
		{
			uint.TryParse(config.f_value, out m_canSendVIPLevel);
		}
		if (CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel < m_canSendVIPLevel)
		{
			UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("需到达VIP{0}级才可赠送礼物。"), m_canSendVIPLevel));
		}
		else
		{
			MallSendGoods();
		}
	}

	private void MallSendGoods()
	{
		// Recomputes the totals in send mode before the rows show their prices and the hint is
		// built.
		RefreshPrice(isSend: true);
		for (int i = 0; i < m_ListGoodsRow.Count; i++)
		{
			m_ListGoodsRow[i].ShowLabelPrice();
		}
		uint num = ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gem);
		// Points count at one tenth, with integer division: gem 50 and points 125 give 50 + 12 =
		// 62.
		num += ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Pt) / 10;
		UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("Mall_PresentHint"), num), delegate
		{
			// The send window is shown only after the player accepts the price hint; it later
			// calls SendGoodsForFriend.
			m_SendWnd.Show(_TempSex, this, ui_PreUIID);
		});
	}

	private void MsgBoxCallbackBySendUsePt_OK()
	{
		MallSendGoods();
	}

	public void SendGoodsForFriend(uint roleID)
	{
		// A roleID of 0 means no friend was picked. Otherwise the same three currency checks as
		// buying decide whether the send request goes out.
		if (roleID == 0)
		{
			UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mall_Send_SelectedFriend"));
		}
		else if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gem), bShowMsgBoxHint: false) && CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gold, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Gold), bShowMsgBoxHint: false) && CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Pt, ShoppingCartData.Singleton.GetTotalPriceByType(MallCurrencyType.MallCurrencyType_Pt), bShowMsgBoxHint: false))
		{
			CSingleton<ClientMall>.Singleton.MallSendGoods(roleID, m_content.OpenType);
		}
	}

	private void OnMallSendResCallback()
	{
		// After OK, the window closes and its cart data is cleared.
		UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mall_Send_Complete"), MsgBoxCallbackByBuyComplete_OK);
	}

	/// <summary>
	/// Keeps the selected coupon only if its deduction currency has a positive old-price total, and
	/// either the coupon has no threshold or the total reaches it. With threshold 100, an old gem
	/// total of 80 drops the coupon, and 100 keeps it. It then recomputes prices and updates every
	/// row's price label.
	/// </summary>
	public void RefreshCartGoodsPrice()
	{
		Item_t_activity_coupon config = Config_t_activity_coupon.Singleton.GetConfig(CSingleton<ClientMall>.Singleton.SelectCouponId);
		if (config != null)
		{
			bool flag = false;
			Dictionary<MallCurrencyType, uint> dictionary = new Dictionary<MallCurrencyType, uint>();
			dictionary.Add(MallCurrencyType.MallCurrencyType_Gem, ShoppingCartData.Singleton.GetOldPriceByType(m_content.OpenType, MallCurrencyType.MallCurrencyType_Gem));
			dictionary.Add(MallCurrencyType.MallCurrencyType_Pt, ShoppingCartData.Singleton.GetOldPriceByType(m_content.OpenType, MallCurrencyType.MallCurrencyType_Pt));
			dictionary.Add(MallCurrencyType.MallCurrencyType_Gold, ShoppingCartData.Singleton.GetOldPriceByType(m_content.OpenType, MallCurrencyType.MallCurrencyType_Gold));
			// A deduction id outside the three keys leaves value at 0, so the coupon is dropped.
			MallCurrencyType key = (MallCurrencyType)config.f_DeductionID;
			uint value = 0u;
			dictionary.TryGetValue(key, out value);
			if (value > 0)
			{
				if (config.f_ThresholdNum == 0)
				{
					flag = true;
				}
				else
				{
					flag = value >= config.f_ThresholdNum;
				}
			}
			else
			{
				flag = false;
			}
			if (flag)
			{
				OnSelectCouponBack(config);
			}
			else
			{
				OnSelectCouponBack(null);
			}
		}
		else
		{
			OnSelectCouponBack(null);
		}
		RefreshPrice(isSend);
		for (int i = 0; i < m_ListGoodsRow.Count; i++)
		{
			m_ListGoodsRow[i].ShowLabelPrice();
		}
	}

	public void SetCheckAllBox(bool select)
	{
		// False only unticks. True ticks only when no active row is unchecked and at least one row
		// exists.
		if (!select)
		{
			if (m_CheckBoxCheckAll.value)
			{
				m_CheckBoxCheckAll.Set(value: false);
			}
			return;
		}
		bool value = true;
		for (int i = 0; i < m_ListGoodsRow.Count; i++)
		{
			if (m_ListGoodsRow[i].cachedGameObject.activeSelf && !m_ListGoodsRow[i].IsCheck)
			{
				value = false;
			}
		}
		if (value && !m_CheckBoxCheckAll.value && m_ListGoodsRow.Count > 0)
		{
			m_CheckBoxCheckAll.Set(value: true);
		}
	}

	public void RemoveOneGoodsInCart(ShoppingCart_Goods goods)
	{
		// After removal the totals are recomputed and rows are repositioned without resetting the
		// scroll.
		ShoppingCartData.Singleton.RemoveOneGoodsData(m_content.OpenType, goods);
		RefreshPrice(isSend);
		ResetCellPanel(isResetPanel: false);
	}

	private void OnClickSelectCouponBox(GameObject go)
	{
		SelectCouponBackParam selectCouponBackParam = new SelectCouponBackParam();
		// The picker reports its choice back through OnSelectCouponBack.
		selectCouponBackParam.m_selectBack = OnSelectCouponBack;
		RefreshPrice(isSend, useCoupon: false);
		UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_shopping_selectcoupon, UIFlag.none, false, selectCouponBackParam);
	}

	private void OnSelectCouponBack(Item_t_activity_coupon coupon)
	{
		// A coupon stores its id in ClientMall and shows "-N" with an icon chosen by deduction id
		// 1, 2 or 3; any other id leaves the previous icon. Null hides the coupon display and sets
		// the id to 0. Both paths then recompute prices.
		if (coupon != null)
		{
			CSingleton<ClientMall>.Singleton.SetSelectCoupon(coupon.f_ItemID);
			SetCouponInfoShow(showCoupon: true);
			m_couponNumLabel.text = $"-{coupon.f_DeductionNum}";
			if (coupon.f_DeductionID == 1)
			{
				m_couponSprite.spriteName = "new/gem";
			}
			if (coupon.f_DeductionID == 2)
			{
				m_couponSprite.spriteName = "new/pt";
			}
			if (coupon.f_DeductionID == 3)
			{
				m_couponSprite.spriteName = "new/gold";
			}
		}
		else
		{
			SetCouponInfoShow(showCoupon: false);
			CSingleton<ClientMall>.Singleton.SetSelectCoupon(0u);
		}
		RefreshPrice(isSend);
	}

	/// <summary>
	/// Shows either the "no coupon" label or the amount and icon, never both.
	/// </summary>
	private void SetCouponInfoShow(bool showCoupon)
	{
		m_noSelectCouponLabel.gameObject.SetActive(!showCoupon);
		m_couponNumLabel.gameObject.SetActive(showCoupon);
		m_couponSprite.gameObject.SetActive(showCoupon);
	}
}
