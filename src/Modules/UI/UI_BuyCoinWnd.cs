/*
 * Runs a quantity-and-confirm dialog for buying a coin of a given consume type. CreateUI opens it
 * with that type as the window's extra data, and OnShowWnd maps the type to a coin item and then
 * to a purchasable item through the purchase-channel table. Init loads that item's price and icon
 * and sets the starting quantity. Every change to Count re-clamps it and refreshes both the input
 * box and the total price label. Confirming may first route through a Pt-to-gem conversion prompt.
 * QuickBuy then buys channelId, broadcasts a per-type refresh message and shows the rewards with
 * the bought item first.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
	public sealed class UI_BuyCoinWnd : UI_VagueBackgroundWnd
	{
		[SerializeField]
		private UILabel m_labelPrice;

		[SerializeField]
		private UISprite m_spritePrice;

		[SerializeField]
		private GameObject m_iconRoot;

		[SerializeField]
		private UILabel m_description;

		[SerializeField]
		private UIInput m_inputCount;

		[SerializeField]
		private GameObject m_btnAddCount;

		[SerializeField]
		private GameObject m_btnReduceCount;

		[SerializeField]
		private GameObject m_btnConfirm;

		[SerializeField]
		private GameObject m_btnCancel;

		[SerializeField]
		private UITextureEx bg;

		/// <summary>
		/// Declared but not used anywhere in this class; the quantity actually lives in m_count
		/// behind Count.
		/// </summary>
		private uint m_buyCount = 0u;

		/// <summary>
		/// Config of the item actually sold, found by channelId; the coin itself is m_coinItem.
		/// </summary>
		private Item_t_item m_item = null;

		private Item_t_item m_coinItem;

		private uint coinId;

		private uint channelId;

		private GoodsItemCtrl m_iconItem;

		/// <summary>
		/// Consume type taken from the window data in OnShowWnd, and used to choose both the
		/// description text and the refresh message after a purchase.
		/// </summary>
		private Config_t_consume.eConsumeItemType type;

		/// <summary>
		/// Unit price filled by GameHelper.TryGetPrice in Init; the label shows price * Count.
		/// </summary>
		private uint price = 0u;

		/// <summary>
		/// Starting quantity Init applies through Count, so it is clamped like any other value;
		/// OnDestroy resets it to 1.
		/// </summary>
		public static uint initCount = 1u;

		private uint m_count = 1u;

		protected override UIFlag UIFlag
		{
			get
			{
				return UIFlag.ui_confirm_buy_coin;
			}
		}

		public uint Count
		{
			get
			{
				return m_count;
			}
			set
			{
				// Goes through float so that out-of-range values pin to the limits. For example,
				// Count-- from 1 wraps through uint arithmetic to 0 and is raised back to 1, and
				// Count++ from 9999 becomes 10000 and is lowered to 9999; the cap also keeps the
				// later (ushort) cast in QuickBuy exact.
				m_count = (uint)Mathf.Clamp(value, 1f, 9999f);
				m_inputCount.value = m_count.ToString();
				ResetPrice();
			}
		}

		public static void CreateUI(Config_t_consume.eConsumeItemType itemType)
		{
			UIManager.ShowUISync(Modules.UI.UIFlag.ui_quick_buy, Modules.UI.UIFlag.ui_confirm_buy_coin, Modules.UI.UIFlag.none, false, itemType, Modules.UI.UIFlag.none);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			// Runs before Init, so until Init sets Count the label shows the price left from an
			// earlier showing, or 0 on the first one.
			ResetPrice();
			type = (Config_t_consume.eConsumeItemType)wndData.ExData;
			coinId = Config_t_consume.Singleton.GetConsumeItemID(type);
			m_coinItem = Config_t_item.Singleton.GetConfig(coinId);
			channelId = GetChannelId(coinId);
			m_item = Config_t_item.Singleton.GetConfig(channelId);
			// Either the coin has no purchase-channel row (GetChannelId returned 0) or the bought
			// item has no config; the window closes with a tip instead of running Init.
			if (channelId == 0 || m_item == null)
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("ItemError_34"));
				OnClickClose(null);
				return;
			}
			Init();
		}

		public override void InitWndOnStart()
		{
			base.InitWndOnStart();
			UIEventListener.Get(m_btnConfirm).onClick = OnClickConfirm;
			UIEventListener.Get(m_btnCancel).onClick = OnClickClose;
			UIEventListener.Get(m_btnAddCount).onClick = OnClickAddCount;
			UIEventListener.Get(m_btnReduceCount).onClick = OnClickReduceCount;
			m_inputCount.onSubmit.Add(new EventDelegate(OnInputValueSubmit));
		}

		private void ResetPrice()
		{
			m_labelPrice.text = (price * Count).ToString();
		}

		private void Init()
		{
			ClientItemData item = ClientItemData.CreateItem(m_item.f_ItemID);
			// Fills price and the currency sprite name for the bought item, not the coin.
			GameHelper.TryGetPrice(m_item.f_ItemID, out price, out var nameKey);
			m_spritePrice.spriteName = nameKey;
			GameObject gameObject = NGUITools.AddChild(m_iconRoot, GoodsItemCtrl.prefab);
			m_iconItem = gameObject.GetComponent<GoodsItemCtrl>();
			m_iconItem.Show(item, false, true, true, false, 0, false, true);
			// Setting Count here also writes the input box and recomputes the price label with the
			// price just loaded.
			Count = initCount;
			// Types not listed here leave the description label with whatever text it already had.
			if (type == Config_t_consume.eConsumeItemType.AngelCoin)
			{
				m_description.text = string.Format(Localization.Get("AngelWishCoin_Tip"), m_coinItem.f_Name);
			}
			else if (type == Config_t_consume.eConsumeItemType.SpriteCoin)
			{
				m_description.text = string.Format(Localization.Get("SpriteWishCoin_Tip"), m_coinItem.f_Name);
			}
			else if (type == Config_t_consume.eConsumeItemType.SpriteHatchCoin)
			{
				m_description.text = string.Format(Localization.Get("SpriteHatchCoin_Tip"), m_coinItem.f_Name);
			}
			else if (type == Config_t_consume.eConsumeItemType.ActGrabTreasureCoin)
			{
				m_description.text = string.Format(Localization.Get("ActGrabTreasureCoin_Tip"), m_coinItem.f_Name);
			}
			else if (type == Config_t_consume.eConsumeItemType.PrayCoin)
			{
				// Pray coins show the bought item's own description in the localized colour
				// wrapper rather than a tip naming the coin.
				m_description.text = string.Format(Localization.Get("[6495FF]{0}[-]"), m_item.f_Description);
			}
			bg.SetMainTexture("CommonTex/", "panel_bg_new");
		}

		private void OnDestroy()
		{
			initCount = 1u;
		}

		private uint GetChannelId(uint id)
		{
			// Returns the first row whose given item is the coin, so for duplicate rows the
			// earliest wins; f_BuyItemID is a string and uint.Parse throws if it is not numeric.
			foreach (Item_t_purchase_channel item in Config_t_purchase_channel.Singleton.Array)
			{
				if (item.f_GiveItemID == id)
				{
					return uint.Parse(item.f_BuyItemID);
				}
			}
			Debug.LogError($"t_purchase_channel.xlsx cannot found id: {id}");
			return 0u;
		}

		private void OnClickConfirm(GameObject go)
		{
			ClientGoodsData goodsByID = JallaRa.Network.Utility.CSingleton<ClientMall>.Singleton.GetGoodsByID(channelId);
			// The prompt appears only when the goods are priced in Pt, the total exceeds the
			// player's Pt balance and the setting allows the tip; otherwise the purchase goes
			// straight through.
			if (goodsByID != null && goodsByID.CurrencyType == MallCurrencyType.MallCurrencyType_Pt && price * Count > JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount && JallaRa.Network.Utility.CSingleton<ClientSetting>.Singleton.IsOpenPtToGemTips())
			{
				// Shortfall divided by 10 with integer division, e.g. price 30 × Count 4 = 120
				// against 50 Pt gives (120 − 50) / 10 = 7; QuickBuy is passed on as the
				// continuation.
				uint count = (price * Count - JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount) / 10;
				UI_ConvertPtTips.CreateUI(QuickBuy, count);
			}
			else
			{
				QuickBuy();
			}
		}

		private void QuickBuy()
		{
			GameHelper.QuickBuyItem(channelId, (ushort)Count, ePriceType.ePriceType_Permanent, false, delegate(byte r, List<RewardItemElem> list)
			{
				// The response closes this window first, then notifies whichever screen shows this
				// coin type.
				OnClickClose(null);
				if (type == Config_t_consume.eConsumeItemType.AngelCoin)
				{
					Messenger.Broadcast("OnRefreshWishAngelCoin");
				}
				else if (type == Config_t_consume.eConsumeItemType.SpriteCoin)
				{
					Messenger.Broadcast("OnRefreshWishSpriteCoin");
				}
				else if (type == Config_t_consume.eConsumeItemType.SpriteHatchCoin)
				{
					Messenger.Broadcast("OnRefreshSpriteHatchCoin");
				}
				else if (type == Config_t_consume.eConsumeItemType.ActGrabTreasureCoin)
				{
					Messenger.Broadcast("OnRefreshActGrabTreasureCoin");
				}
				else if (type == Config_t_consume.eConsumeItemType.ActGrabLuckStarCoin || type == Config_t_consume.eConsumeItemType.ActGrabLuckStarCoin2)
				{
					Messenger.Broadcast("OnRefreshActGrabLuckStarCoin");
				}
				else if (type == Config_t_consume.eConsumeItemType.PrayCoin)
				{
					Messenger.Broadcast("OnRefreshPrayHandle");
				}
				RewardItemElem item = new RewardItemElem
				{
					m_nItemID = channelId,
					m_nCount = Count
				};
				// The purchased item (channelId, Count) is put at the head of the reward list so
				// it is listed first in the reward window.
				list.Insert(0, item);
				UIManager.ShowUISync(Modules.UI.UIFlag.ui_item_reward, Modules.UI.UIFlag.none, list, Modules.UI.UIFlag.none);
			});
		}

		private void OnClickAddCount(GameObject go)
		{
			Count++;
		}

		private void OnClickReduceCount(GameObject go)
		{
			Count--;
		}

		private void OnInputValueSubmit()
		{
			// A failed parse leaves result at 0, which the Count setter raises to 1.
			uint.TryParse(m_inputCount.value, out var result);
			Count = result;
		}
	}
}
