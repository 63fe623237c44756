/*
 * Bundles the callback that receives a chosen coupon with a per-currency cost map.
 */
using System;
using System.Collections.Generic;
using ClientData;

namespace Modules.UI;

public class SelectCouponBackParam
{
	public Action<Item_t_activity_coupon> m_selectBack;

	public Dictionary<MallCurrencyType, uint> m_needCost = new Dictionary<MallCurrencyType, uint>();
}
