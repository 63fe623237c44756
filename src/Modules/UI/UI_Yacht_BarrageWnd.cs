/*
 * Sends a party bullet-screen message, optionally with a cash gift chosen from configured costs,
 * and toggles whether bullet screens are shown. OnShowWnd fills the cost toggles from the first
 * party-room config row, hides the cost group for the party's owner and the other named player,
 * loads a decorative effect and shows how many gifts remain. OnSendClick checks the gift limit and
 * balance for the selected cost, filters sensitive words and sends; the success message closes the
 * window, and hiding the window destroys the effect.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
	public class UI_Yacht_BarrageWnd : UIWndBase
	{
		[SerializeField]
		GameObject m_CloseBtn;
		[SerializeField]
		GameObject m_SendBtn;
		[SerializeField]
		UIToggle m_OpenBarrage;
		[SerializeField]
		UIToggle[] m_BarrageCost;
		[SerializeField]
		UIInput m_TextInput;
		[SerializeField]
		UILabel m_LeftTimesTips;

		string sensitiveWords = string.Empty;
		List<CurrencyItem> currencylist;
		EffectAssetItem rainbowAsset;
		/// <summary>
		/// Upper bound passed to CommonFunc.GetStringByLength when the input is submitted.
		/// </summary>
		int MaxCharLength = 60;
		uint maxSendGiftTimes = 0;
		string sendContent;

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_yacht_barrage;
		}

		public override void InitWndOnAwake()
		{
			UIEventListener.Get(m_CloseBtn).onClick = OnCloseClick;
			UIEventListener.Get(m_SendBtn).onClick = OnSendClick;
			EventDelegate.Add(m_OpenBarrage.onChange, OnChangeBarrage);
			EventDelegate.Add(m_TextInput.onSubmit, OnContentSubmit);
		}

		public override void RegisterMessage()
		{
			Messenger.AddListener(ClientData.ClientParty.str_SendBulletScreenSuc, OnSendBulletScreenSuc);
		}


		public override void RemoveMessage()
		{
			Messenger.RemoveListener(ClientData.ClientParty.str_SendBulletScreenSuc, OnSendBulletScreenSuc);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			// The toggle is only switched on here; when the flag is off it keeps its current
			// value.
			if (CSingleton<ClientParty>.Singleton.IsOpenBulletScreen)
			{
				m_OpenBarrage.value = true;
			}
			currencylist = GameHelper.ParseCurrencyItem(Config_t_partyroom.Singleton.Array[0].f_CashGift);
			// Config entries beyond the number of toggles are ignored.
			for (int i = 0; i < currencylist.Count; i++)
			{
				if (i < m_BarrageCost.Length)
				{
					UISprite iconsprite = m_BarrageCost[i].transform.Find("spConsume").GetComponent<UISprite>();
					UILabel costLabel = m_BarrageCost[i].transform.Find("_@lblCount").GetComponent<UILabel>();
					costLabel.text = currencylist[i].count.ToString();
					iconsprite.spriteName = ClientData.CommonClass.GetCurrencySpriteName(currencylist[i].currencyType);
				}
			}
			// The party's owner and the other named player have the whole cost group hidden.
			if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == CSingleton<ClientParty>.Singleton.CurrentParty.m_nOwnerID ||CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == CSingleton<ClientParty>.Singleton.CurrentParty.m_nOhterID)
			{
				m_BarrageCost[0].transform.parent.gameObject.SetActive(false);
			}
			// The effect is loaded once per showing; OnHideWnd destroys it and clears the field so
			// the next show loads it again.
			if (rainbowAsset == null)
			{
				rainbowAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_BulletScreen_001");
				rainbowAsset.Load(() =>
				{ 
					// Parenting to the window first places the effect in window-local coordinates;
					// reparenting to the cost group keeps that world position.
					GameObject GO = Instantiate(rainbowAsset.Prefab) as GameObject;
					GO.transform.parent = CachedTransform;
					GO.transform.localPosition = new Vector3(231, 9.5f, 0f);
					GO.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					GO.transform.localRotation = Quaternion.identity ;
					GO.transform.parent = m_BarrageCost[0].transform.parent;
				});
			}

			maxSendGiftTimes = Config_t_partyroom.Singleton.Array[0].f_CashGiftTimes;
			// Remaining gifts are the config maximum minus gifts already sent, e.g. 5 allowed and
			// 2 used shows "3/5".
			m_LeftTimesTips.text = 
				string.Format(Localization.Get("剩余礼金赠送次数：{0}/{1}"), 
				(maxSendGiftTimes - CSingleton<ClientParty>.Singleton.CashGiftTimes).ToString(), 
				maxSendGiftTimes.ToString());
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
			if (rainbowAsset != null)
			{
				rainbowAsset.Destroy();
				rainbowAsset = null;
			}
		}

		void OnSendClick(GameObject go)
		{
			// With no cost toggle on, the index is -1, the checks below are skipped and the
			// message goes out with currency Min and a gift of 0.
			int costIndex = ChooseCost();
			MallCurrencyType currencytype = MallCurrencyType.Min;
			uint giftCount = 0;
			if (currencylist != null && costIndex >= 0 && costIndex < currencylist.Count)
			{
				 currencytype = currencylist[costIndex].currencyType;
				 giftCount = currencylist[costIndex].count;
				if (CSingleton<ClientParty>.Singleton.CashGiftTimes >= maxSendGiftTimes)
				{
					UIMessageMgr.ShowMessageTips(Localization.Get("您今日礼金次数已用完"));
					return;
				}
				if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(currencylist[costIndex].currencyType, currencylist[costIndex].count))
				{
					UIMessageMgr.ShowMessageTips(Localization.Get("货币不足!"));
					return;
				}
			}
			sendContent = m_TextInput.value;

			// Empty text sends nothing; otherwise sensitive words in sendContent are filtered by
			// reference before sending.
			if (!string.IsNullOrEmpty(sendContent))
			{
				FilterSensitiveWords.IsContainSensitiveWords(ref sendContent, out sensitiveWords);
				CSingleton<ClientParty>.Singleton.SendMsgPartyBulletScreen((byte)currencytype, giftCount, sendContent);
			}
		}

		void OnSendBulletScreenSuc()
		{
			UIMessageMgr.ShowMessageTips(Localization.Get("发送弹幕成功！"));
			Close();
		}

		void OnCloseClick(GameObject go)
		{
			Close();
		}

		void OnChangeBarrage()
		{
			CSingleton<ClientParty>.Singleton.IsOpenBulletScreen = m_OpenBarrage.value;
		}

		/// <summary>
		/// Returns the index of the first checked cost toggle, or -1 when none is checked.
		/// </summary>
		int ChooseCost()
		{
			for (int i = 0; i < m_BarrageCost.Length; i++)
			{
				if (m_BarrageCost[i].value)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Filters and trims on submit, so the input already holds the cleaned, shortened text
		/// before Send is clicked.
		/// </summary>
		void OnContentSubmit()
		{
			sendContent = m_TextInput.value;
			FilterSensitiveWords.IsContainSensitiveWords(ref sendContent, out sensitiveWords);
			m_TextInput.value = CommonFunc.GetStringByLength(sendContent, MaxCharLength);
		}
	}
}
