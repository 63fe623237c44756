//---------------------------------
using ClientData;
using System;
using System.Collections.Generic;

namespace Modules.UI
{
/// <summary>
/// 书籍筛选参数类
/// </summary>
public class BagFilterParam
{
	/// <summary>
	/// Bit mask of the checked quality toggles, where toggle i sets bit 2^i.
	/// </summary>
	public eBagGoodsFilterRateType rateType;		// 品质
	public eBagGoodsFilterStarType starType;		// 星级
	public bool discolorType;					// 融
    /// <summary>
    /// 1-based indices of the checked attribute toggles. The filter window reads this list on show,
    /// so it must not be null.
    /// </summary>
    public List<UInt32> attrType;               //属性类型

	/// <summary>
	/// Invoked on confirm with the rate and star masks cast to int.
	/// </summary>
	public Action<int, int, bool> act;		// 确认：rateType、starType、discolorType
    public Action<List<UInt32>> actAttr;
}
}
