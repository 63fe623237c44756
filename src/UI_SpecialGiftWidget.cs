/*
 * Builds a panel of gift cells from activity config tables and keeps each cell and a daily-reward
 * button up to date as purchase and reward events arrive. Reset fills the grid on its first call
 * only, with one cell for each matching row of the recharge-buy activity and of the special-gift
 * activity; later calls only refresh the daily button. A finished purchase arrives either as a
 * messenger event carrying a recharge id or as the activity's update event, which uses the id last
 * passed to SetRechargeID. Both paths end by refreshing the matching cell. Start adds the
 * subscriptions and OnDestroy removes them.
 */
using Common.Messenger;
using Modules.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

public class UI_SpecialGiftWidget : UI_BaseWidget
{
	[SerializeField] private UITextureEx texBg;
	[SerializeField] private UI_Cell_SpecialGift cellPrefab;
	[SerializeField] private UIGrid grid;
	[SerializeField] private UISprite btnDailyReward;
	[SerializeField] private GameObject dailyRewardReceive;
	[SerializeField] private GameObject littlePoint;

	/// <summary>
	/// Makes Reset create cells only once; without it, each call would add a duplicate set of cells
	/// to the grid.
	/// </summary>
	bool isInit = false;
	/// <summary>
	/// Recharge id that UpdateActRechargeBuyInfo credits; it stays 0 until SetRechargeID is called.
	/// </summary>
	uint rechargeId = 0;
	/// <summary>
	/// Every created cell, searched by recharge id when a purchase finishes.
	/// </summary>
	private List<UI_Cell_SpecialGift> listSpecialGift = new List<UI_Cell_SpecialGift>();

	void Start()
	{
		texBg.SetMainTexture("UI_BG/", "bg_gift");

		UIEventListener.Get(btnDailyReward.gameObject).onClick = OnClickDailyReward;
		// Each subscription here has a matching removal in OnDestroy, so the singletons stop
		// calling into a destroyed widget.
		Messenger<uint>.AddListener(ClientData.ClientActivity.Activity_OnBuySpecialGiftFinished, OnFinishedBuyGift);
		CSingleton<ClientActivity>.Singleton.UpdateActRechargeBuyInfo += UpdateActRechargeBuyInfo;
		CSingleton<ClientVIP>.Singleton.ActDailyRewardTime += ActDailyRewardTime;
	}

	void OnDestroy()
	{
		Messenger<uint>.RemoveListener(ClientData.ClientActivity.Activity_OnBuySpecialGiftFinished, OnFinishedBuyGift);
		CSingleton<ClientActivity>.Singleton.UpdateActRechargeBuyInfo -= UpdateActRechargeBuyInfo;
		CSingleton<ClientVIP>.Singleton.ActDailyRewardTime -= ActDailyRewardTime;
	}

	void OnClickDailyReward(GameObject go)
	{
		// A claim is sent only when ClientVIP reports the reward as available; the result returns
		// through ActDailyRewardTime.
		if (CSingleton<ClientVIP>.Singleton.CanDailyReward())
		{
			CSingleton<ClientVIP>.Singleton.GetDailyReward();
		}
	}

	void OnFinishedBuyGift(uint chargeID)
	{
		// Only the first cell with this id is refreshed, and an id with no cell is ignored.
		UI_Cell_SpecialGift cell = listSpecialGift.Find(s => s.RechargeID == chargeID);
		if (cell != null)
		{
			cell.RefreshUI(chargeID, true);
		}
	}

	void UpdateActRechargeBuyInfo()
	{
		// Adds one purchase of the stored id to the shared count map, starting at 1 if the id is
		// new. For example, a count of 2 becomes 3. It then refreshes the cell the same way the
		// purchase message does.
		if (!CSingleton<ClientActivity>.Singleton.m_mapChargeCount.ContainsKey(rechargeId))
		{
			CSingleton<ClientActivity>.Singleton.m_mapChargeCount.Add(rechargeId, 1);
		}
		else
		{
			CSingleton<ClientActivity>.Singleton.m_mapChargeCount[rechargeId] += 1;
		}
		OnFinishedBuyGift(rechargeId);
	}

	public void SetRechargeID(uint rechargeId)
	{
		this.rechargeId = rechargeId;
	}

	public void Reset()
	{
		if (!isInit)
		{
			isInit = true;
			if (CSingleton<ClientActivity>.Singleton.rechargeBuyActivityID > 0)
			{
				Item_t_activity config = Config_t_activity.Singleton.GetConfig(CSingleton<ClientActivity>.Singleton.rechargeBuyActivityID);
				Array.FindAll(Config_t_activity_recharge_shopping.Singleton.Array, s =>
				{
					// Recharge-buy rows must match both the activity id and the current activity
					// day, so only that day's gifts appear.
					return s.f_ActivityID == CSingleton<ClientActivity>.Singleton.rechargeBuyActivityID && s.f_Day == CSingleton<ClientActivity>.Singleton.rechargeBuyDays;
				}).ToList().ForEach(s =>
				{
					UI_Cell_SpecialGift giftCell = this.cellPrefab.Instantiate<UI_Cell_SpecialGift>(grid.transform);
					giftCell.Init(config.f_Type, s, this);
					listSpecialGift.Add(giftCell);
				});
			}

			if (CSingleton<ClientActivity>.Singleton.SpecialGiftIsOpen)
			{
				Item_t_activity config = Config_t_activity.Singleton.GetConfig(CSingleton<ClientActivity>.Singleton.SpecialGiftActivityID);
				Array.FindAll(Config_t_activity_recharge_shopping1.Singleton.Array, s =>
				{
					// Special-gift rows are filtered by activity id alone, with no day check.
					return s.f_ActivityID == CSingleton<ClientActivity>.Singleton.SpecialGiftActivityID;
				}).ToList().ForEach(s =>
				{
					UI_Cell_SpecialGift giftCell = this.cellPrefab.Instantiate<UI_Cell_SpecialGift>(grid.transform);
					giftCell.Init(config.f_Type, s, this);
					listSpecialGift.Add(giftCell);
				});
			}
			// Runs after all cells are added, so the grid lays them out together.
			grid.Reposition();
		}
		RefreshDailyRewardBtn();
	}

	void ActDailyRewardTime()
	{
		RefreshDailyRewardBtn();
		// The reward list shown is parsed from the first row of the common config table.
		List<RewardItemElem> rewardItems = GameHelper.ParseRewardItems(Config_t_common.Singleton.Array[0].f_DailyPackageReward);
		UIManager.ShowUISync(UIFlag.ui_item_reward, rewardItems);
	}

	void RefreshDailyRewardBtn()
	{
		// A stored time of 0 means no claim is recorded, so the button stays white.
		if (CSingleton<ClientVIP>.Singleton.DailyRewardTime == 0)
		{
			btnDailyReward.color = Color.white;
		}
		else
		{			
			DateTime curTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
			// The claim time is stored as Unix seconds and converted to local time, then compared
			// with server time by year and day of year. For example, a claim on day 100 read on
			// day 101 of the same year gives white with the received marker hidden. A claim read
			// on the same day gives black with the marker shown.
			DateTimeOffset dateTimeOffset = DateTimeOffset.FromUnixTimeSeconds(CSingleton<ClientVIP>.Singleton.DailyRewardTime);
			DateTime targetTime = dateTimeOffset.LocalDateTime;
			bool isAfterToday = curTime.Year > targetTime.Year || curTime.DayOfYear > targetTime.DayOfYear;
			bool isSameDay = curTime.Year == targetTime.Year && curTime.DayOfYear == targetTime.DayOfYear;

			btnDailyReward.color = isAfterToday ? Color.white : Color.black;
			dailyRewardReceive.SetActive(isSameDay);
		}
		// The red dot follows CanDailyReward in both branches.
		littlePoint.SetActive(CSingleton<ClientVIP>.Singleton.CanDailyReward());
	}
}
