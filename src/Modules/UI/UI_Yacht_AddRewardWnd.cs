/*
 * Lets the party host add gem and gold rewards to the current party game, or start the game.
 * OnShowWnd reads the current rewards and per-currency caps from the first party-room config row
 * and chooses between the set-reward and start controls. SetGemCount and SetGoldCount are the
 * single path for every amount change, from the +10 buttons or typed input, so each change is
 * clamped to the cap and cancels any pending confirmation. OnSureClick sends only on a second
 * click after a first click armed the confirmation; the success message closes the window.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
	public class UI_Yacht_AddRewardWnd : UIWndBase
	{
		[SerializeField]
		UILabel m_CurrentGemReward;
		[SerializeField]
		UILabel m_CurrentGoldReward;

		[SerializeField]
		UICheckBox m_CheckBoxAddGem;
		[SerializeField]
		UICheckBox m_CheckBoxAddGold;

		[SerializeField]
		UIInput m_Add_GemInput;
		[SerializeField]
		UIInput m_Add_GoldInput;

		[SerializeField]
		GameObject m_SureBtn;	
		[SerializeField]
		GameObject m_StartBtn;
		[SerializeField]
		GameObject m_CloseBtn;
		[SerializeField]
		GameObject m_SecondaryOKBtn;

		[SerializeField]
		GameObject m_Add_AddGemBtn;

		[SerializeField]
		GameObject m_Add_AddGoldBtn;
		[SerializeField]
		GameObject m_AddRoot;

		/// <summary>
		/// Amounts the player has chosen to add, on top of the game's current rewards.
		/// </summary>
		uint setGemCount = 0;
		uint setGoldCount = 0;
		/// <summary>
		/// Lower bounds for the chosen amounts; OnShowWnd sets both to 0.
		/// </summary>
		uint defaultGemCount = 0;
		uint defaultGoldCount = 0;
		/// <summary>
		/// True after a first valid Sure click; the next valid click sends the request.
		/// </summary>
		bool isClickOK = false;
		/// <summary>
		/// Caps on the game's total reward per currency, read from config on each show.
		/// </summary>
		uint maxGemCount = 0;
		uint maxGoldCount = 0;
		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_yacht_party_addreward;
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(m_CloseBtn).onClick = OnCloseClick;
			UIEventListener.Get(m_StartBtn).onClick = OnStartGameClick;
			UIEventListener.Get(m_SureBtn).onClick = OnSureClick;

			UIEventListener.Get(m_Add_AddGemBtn).onClick = OnClickAddOneGem;
			UIEventListener.Get(m_Add_AddGoldBtn).onClick = OnClickAddOneGold;

			EventDelegate.Add(m_Add_GemInput.onSubmit, OnAddGemSubmit);
			EventDelegate.Add(m_Add_GoldInput.onSubmit, OnAddGoldSubmit);
			m_StartBtn.SetActive(false);
			m_SecondaryOKBtn.SetActive(false);
		}

		public override void RegisterMessage()
		{
			Messenger.AddListener(ClientData.ClientParty.str_OnPartyAddRewardSuc, OnAddPartyRewardSuc);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger.RemoveListener(ClientData.ClientParty.str_OnPartyAddRewardSuc, OnAddPartyRewardSuc);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);

			m_CurrentGemReward.text = CSingleton<ClientParty>.Singleton.CurrentPartyGame.rewardGem.ToString();
			m_CurrentGoldReward.text = CSingleton<ClientParty>.Singleton.CurrentPartyGame.rewardGold.ToString();
			// Only gem and gold entries of the limit list are used; other currency types are
			// skipped.
			List<ClientData.CurrencyItem> limitList = GameHelper.ParseCurrencyItem(Config_t_partyroom.Singleton.Array[0].f_GameRewardsLimit);
			for (int i = 0; i < limitList.Count; i++)
			{
				if (limitList[i].currencyType == MallCurrencyType.MallCurrencyType_Gem)
				{
					maxGemCount = limitList[i].count;
				}
				else if (limitList[i].currencyType == MallCurrencyType.MallCurrencyType_Gold)
				{
					maxGoldCount = limitList[i].count;
				}
			}
			//第一次设置
			if (!CSingleton<ClientParty>.Singleton.IsStartParty)
			{
				m_SureBtn.SetActive(true);
				m_StartBtn.SetActive(false);
				m_AddRoot.SetActive(true);
			}
			//后面每次设置
			else if (CSingleton<ClientParty>.Singleton.IsFirstGame)
			{
				m_SureBtn.SetActive(false);
				m_StartBtn.SetActive(true);
				m_AddRoot.SetActive(false);
			}          

			// Resets both amounts to 0 on every show, which also refreshes the inputs and clears
			// the confirmation.
			defaultGemCount = 0;
			defaultGoldCount = 0;
			SetGemCount(defaultGemCount);
			SetGoldCount(defaultGoldCount);
		}

		void SetGemCount(uint count)
		{
			// Clamps so current reward plus added amount stays within the cap: with cap 100,
			// current 70 and a request of 50, the total 120 is over, so the amount becomes 30; if
			// the current reward already meets the cap the amount becomes 0.
			if (count + CSingleton<ClientParty>.Singleton.CurrentPartyGame.rewardGem > maxGemCount)
			{
				count = maxGemCount > CSingleton<ClientParty>.Singleton.CurrentPartyGame.rewardGem ? maxGemCount - CSingleton<ClientParty>.Singleton.CurrentPartyGame.rewardGem : 0;
			}
			setGemCount = count;
			if (setGemCount < defaultGemCount)
			{
				setGemCount = defaultGemCount;
			}
			// Writes the clamped value back so the input shows what will be sent.
			m_Add_GemInput.value = setGemCount.ToString();
			if (isClickOK)
			{
				isClickOK = false;
				m_SecondaryOKBtn.SetActive(false);
			}
			HideSeconderTips();
		}
		void SetGoldCount(uint count)
		{
			// Same clamping as SetGemCount, applied to gold.
			if (count + CSingleton<ClientParty>.Singleton.CurrentPartyGame.rewardGold > maxGoldCount)
			{
				count = (uint)(maxGoldCount > CSingleton<ClientParty>.Singleton.CurrentPartyGame.rewardGold ? maxGoldCount - CSingleton<ClientParty>.Singleton.CurrentPartyGame.rewardGold : 0);
			}
			setGoldCount = count;
			if (setGoldCount < defaultGoldCount)
			{
				setGoldCount = defaultGoldCount;
			}
			m_Add_GoldInput.value = setGoldCount.ToString();
			if (isClickOK)
			{
				isClickOK = false;
				m_SecondaryOKBtn.SetActive(false);
			}
			HideSeconderTips();
		}

		void OnSureClick(GameObject go)
		{
			// Nothing happens when neither currency is checked or both amounts are 0.
			if (m_CheckBoxAddGem.value && setGemCount < defaultGemCount || m_CheckBoxAddGold.value && setGoldCount < defaultGoldCount)
			{
				return;
			}
			if (!m_CheckBoxAddGem.value && !m_CheckBoxAddGold.value || setGemCount == 0 && setGoldCount == 0)
			{
				return;
			}
			// Balance is checked only for a checked, non-zero amount, and a shortfall shows a
			// message without arming the confirmation.
			if (m_CheckBoxAddGem.value && setGemCount != 0 && !CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gem, setGemCount))
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"),null,null);
				return;
			}
			if (m_CheckBoxAddGold.value && setGoldCount != 0 && !CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gold, setGoldCount))
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"), null, null);
				return;
			}
			// Any amount change in between calls SetGemCount or SetGoldCount, which clears
			// isClickOK, so the player must click twice with unchanged amounts; unchecked
			// currencies are sent as 0.
			if (isClickOK)
			{
				//send msg
				CSingleton<ClientParty>.Singleton.SendMsgAddPartyReward((uint)(m_CheckBoxAddGem.value ? setGemCount : 0), (uint)(m_CheckBoxAddGold.value ? setGoldCount : 0));
			}
			isClickOK = true;
			m_SecondaryOKBtn.SetActive(true);		
		}
		void OnAddPartyRewardSuc()
		{
			UIMessageMgr.ShowMessageTips(Localization.Get("设置奖励成功！"));
			Close();
		}
		void OnStartGameClick(GameObject go)
		{
			// The game can start only when the room holds at least BeginPartyPlayerCount players.
			if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer.Count < ClientParty.BeginPartyPlayerCount)
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(
					string.Format(
					Localization.Get("房间人数少于{0}人，不能开启游戏哟!"), ClientParty.BeginPartyPlayerCount),null,null);
				return;
			}
			CSingleton<ClientParty>.Singleton.SendMsgPartyGameStart(0, 0);
			Close();
		}

		/// <summary>
		/// Adds 10; SetGemCount may clamp the result below that.
		/// </summary>
		void OnClickAddOneGem(GameObject go)
		{
			SetGemCount(setGemCount + 10);
		}

		void OnClickAddOneGold(GameObject go)
		{
			SetGoldCount(setGoldCount + 10);
		}

		void OnAddGemSubmit()
		{
			if (string.IsNullOrEmpty(m_Add_GemInput.value))
			{
				SetGemCount(0);
				return;
			}
			// uint.TryParse fails on text that isn't a non-negative number or that overflows uint;
			// such text counts as 0.
			uint gem;
			SetGemCount(uint.TryParse(m_Add_GemInput.value, out gem) ? gem : 0);
		}
		void OnAddGoldSubmit()
		{
			if (string.IsNullOrEmpty(m_Add_GoldInput.value))
			{
				SetGoldCount(0);
				return;
			}
			// Parsed the same way as the gem input; text that fails to parse counts as 0.
			uint gold;
			SetGoldCount(uint.TryParse(m_Add_GoldInput.value, out gold) ? gold : 0);
		}
		void HideSeconderTips()
		{
			if (m_SecondaryOKBtn.activeSelf)
			{
				m_SecondaryOKBtn.SetActive(false);
			}
			isClickOK = false;
		}
		void OnCloseClick(GameObject go)
		{
			Close();
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
		}
	}
}
