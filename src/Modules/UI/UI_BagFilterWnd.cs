/********************************************************************
	created:	2015/10/22
	
	purpose:	物品筛选
*********************************************************************/
using UnityEngine;
using System;
using System.Collections.Generic;
using JallaRa;
using ClientData;

namespace Modules.UI
{
	/// <summary>
	/// A filter dialog that loads its toggles from a BagFilterParam and sends the checked state
	/// back through the param's callbacks on confirm.
	/// </summary>
	public class UI_BagFilterWnd : UI_AutoSortDepthExBase
	{
		[SerializeField]
		UIToggle[] rateToggles;
		[SerializeField]
		UIToggle[] starToggles;
		[SerializeField]
		UIToggle discolorToggle;

		[SerializeField]
		UIToggle[] attrToggles;

		//-------------------
		private BagFilterParam param = new BagFilterParam();

		//-------------------
		// static
		public static void CreateUI(BagFilterParam param)
		{
            // Opens the filter window under ui_bag and passes param along as the window's ExData.
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag_filter, UIFlag.none, false, param,UIFlag.none);
		}

		protected override UIFlag UIFlag
		{
			get { return UIFlag.ui_bag_filter; }
		}

		protected override void OnShowWndEx(UIWndData wndData)
		{
			base.OnShowWndEx(wndData);
			// ExData must be a BagFilterParam, because the cast throws otherwise. The window keeps
			// it so that confirm can call its callbacks.
			param = (BagFilterParam)wndData.ExData;

			// rateType
			for (int i = 0, cnt = rateToggles.Length; i < cnt; i++)
			{
				// Toggle i is checked when bit 2^i is set, so a mask of 5 checks toggles 0 and 2.
				int maskVal = (int)Mathf.Pow(2f, i);
				rateToggles[i].Set(((int)param.rateType & maskVal) == maskVal);
			}

			// starType
			for (int i = 0, cnt = starToggles.Length; i < cnt; i++)
			{
				int maskVal = (int)Mathf.Pow(2f, i);
				starToggles[i].Set(((int)param.starType & maskVal) == maskVal);
			}

            // Toggle i is checked when attrType contains i+1. If attrType is empty, the inner loop
            // never runs and every toggle keeps its previous state. A stored 0 wraps around when 1
            // is subtracted from it, so it matches no toggle.
            for(int i=0,length=attrToggles.Length;i<length;i++)
            {
                for(int j=0;j<param.attrType.Count;j++)
                {
                    if(i==(param.attrType[j]-1))
                    {
                        attrToggles[i].Set(true);
                        break;
                    }
                    attrToggles[i].Set(false);
                }
            }
            discolorToggle.Set(param.discolorType);
		}

		protected override void OnClickConfirm(GameObject go)
		{
			base.OnClickConfirm(go);

			// rateType
			eBagGoodsFilterRateType rateType = eBagGoodsFilterRateType.Min;
			// ORs 2^i into the mask for each checked toggle, starting from Min. Checking toggles 0
			// and 2 adds 1|4 = 5.
			for (int i = 0, cnt = rateToggles.Length; i < cnt; i++)
			{
				if (rateToggles[i].value == true)
				{
					int maskVal = (int)Mathf.Pow(2f, i);
					rateType = (eBagGoodsFilterRateType)((int)rateType | maskVal);
				}
			}

			// starType
			eBagGoodsFilterStarType starType = eBagGoodsFilterStarType.Min;
			for (int i = 0, cnt = starToggles.Length; i < cnt; i++)
			{
				if (starToggles[i].value == true)
				{
					int maskVal = (int)Mathf.Pow(2f, i);
					starType = (eBagGoodsFilterStarType)((int)starType | maskVal);
				}
			}

            // 属性类型(r,g,b),从1开始
            List<UInt32> attrTypeList = new List<UInt32>();
            // Turns toggle index i into attribute type i+1, so the values match the 1-based
            // attrType that OnShowWndEx reads.
            for(UInt32 i=0,count=(UInt32)attrToggles.Length;i<count;i++)
            {
                if (attrToggles[i].value)
                {
                    UInt32 attrType = i + 1;
                    attrTypeList.Add(attrType);
                }
            }

			// Each callback is optional and is checked separately, so a caller can take only the
			// masks or only the attributes.
			if (param.act != null)
				param.act((int)rateType, (int)starType, discolorToggle.value);
            
            if(param.actAttr!=null)
            {
                param.actAttr(attrTypeList);
            }
		}

		/// <summary>
		/// Clears every toggle on screen without calling the base method or either callback, so the
		/// caller's filter stays unchanged.
		/// </summary>
		protected override void OnClickCancel(GameObject go)
		{
			// 不选中所有的
			for (int i = 0, cnt = rateToggles.Length; i < cnt; i++)
			{
				rateToggles[i].value = false;
			}

			// starType
			for (int i = 0, cnt = starToggles.Length; i < cnt; i++)
			{
				starToggles[i].value = false;
			}

			discolorToggle.value = false;

            for (int i=0;i<attrToggles.Length;i++)
            {
                attrToggles[i].value = false;
            }
		}
	}
}
