/*
 * Fills the recharge activity panel. It shows the activity period from the first activity row and
 * stops with a message once that period has ended. Otherwise it asks the server how many times
 * each recharge item was bought. The reply drives one pooled item widget per recharge row with an
 * ID from 301000 to 301049, each paired by order with an activity row that gives its discount and
 * remaining purchases.
 */
using System;
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_RechargeWidget_CN_activity : UI_BaseWidget
	{
		[SerializeField]
		private UI_RechargeItemWidget_CN_activity m_template;

		[SerializeField]
		private UIGrid m_grid;

		[SerializeField]
		private UILabel m_activeTime;

		private List<UI_RechargeItemWidget_CN_activity> m_widgets = new List<UI_RechargeItemWidget_CN_activity>();

		public void Reset()
		{
			// The shown period comes from the first activity row, when the table has one.
			if (Config_t_Recharge_CN_activity.Singleton.Array.Length != 0)
			{
				m_activeTime.text = "活动时间：\n" + Convert.ToDateTime(Config_t_Recharge_CN_activity.Singleton.Array[0].f_BeginDate).ToString("yyyy-MM-dd HH:mm") + "\n— " + Convert.ToDateTime(Config_t_Recharge_CN_activity.Singleton.Array[0].f_EndDate).ToString("yyyy-MM-dd HH:mm");
			}
			// An ended activity sends no request, so widgets from an earlier call keep their old
			// state; the period label has already been set above.
			if (Config_t_Recharge_CN_activity.Singleton.Array.Length != 0 && DateTime.Now >= Convert.ToDateTime(Config_t_Recharge_CN_activity.Singleton.Array[0].f_EndDate))
			{
				UIMessageMgr.ShowMessageBoxOnlyOK("活动已结束");
				return;
			}
			// The reply maps a recharge ID to how many times it was bought; IDs that are absent
			// keep the full purchase limit.
			CSingleton<ClientActivity>.Singleton.SendNationRebateCharge(new GameMsg_C2S_NationRebateCharge(), delegate (Dictionary<uint, ushort> res)
			{
				int num = 0;
				for (int i = 0; i < Config_t_Recharge.Singleton.Array.Length; i++)
				{
					Item_t_Recharge recharge = Config_t_Recharge.Singleton.Array[i];
					// Matching rows are paired in table order with activity rows through num, so
					// the activity table needs at least as many rows as there are matching
					// recharge rows.
					if (recharge.f_ID >= 301000 && recharge.f_ID < 301050)
					{
						Item_t_Recharge_CN_activity activityItem = new Item_t_Recharge_CN_activity();
						activityItem.f_Discount = Config_t_Recharge_CN_activity.Singleton.Array[num].f_Discount;
						activityItem.f_Buyfrequency = Config_t_Recharge_CN_activity.Singleton.Array[num].f_Buyfrequency;
						if (res.ContainsKey(recharge.f_ID))
						{
							// Example: with a limit of 3, one purchase leaves 2. With 4 purchases,
							// the unsigned subtraction would wrap to a huge number, so the result
							// is set to 0.
							activityItem.f_Buyfrequency = Config_t_Recharge_CN_activity.Singleton.Array[num].f_Buyfrequency - res[recharge.f_ID];
							if (res[recharge.f_ID] >= Config_t_Recharge_CN_activity.Singleton.Array[num].f_Buyfrequency)
							{
								activityItem.f_Buyfrequency = 0u;
							}
						}
						UI_RechargeItemWidget_CN_activity widget;
						// Widgets are pooled by position and reused on later calls, with new ones
						// instantiated from the template under the grid.
						if (num < m_widgets.Count)
						{
							widget = m_widgets[num];
						}
						else
						{
							widget = m_template.Instantiate(m_grid.transform);
							m_widgets.Add(widget);
						}
						widget.Show = true;
						widget.Reset(recharge, activityItem);
						num++;
					}
				}
				// The grid is laid out once after every widget has been shown and filled.
				m_grid.Reposition();
			});
		}
	}
}
