/*
 * Window offering gifts to a room player, in two tabs. One tab lists present config entries of
 * type 1; the other lists mall clothing that can be given away, filtered by the player's sex and a
 * clothing category. Clicking an entry opens a confirm window carrying a GiftDataContent for that
 * player; clothing also requires a VIP level read from system config. The window listens for the
 * give-gift broadcasts and turns them into beg-reward requests through ClientDreamIsLand, and it
 * closes when a beg-reward response arrives.
 */
using System.Collections.Generic;
using System;
using UIAnimation;
using UnityEngine;
using ClientData;
using Common;
using Modules.UI;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_DreamIsLandPrayWnd : UIWndBase
	{
		[SerializeField] private GameObject m_btnClose;
		[SerializeField] private UI_TagManager m_mainBtnTagMgr;
		[SerializeField] private UI_TagManager m_clothBtnTagMgr;
		[SerializeField] private UIWrapContent wrapContent;
		[SerializeField] private UIGrid m_grid;
		private List<ClientGoodsData> m_itemList;
		private List<Item_t_present> m_itemPresentList;
		private PrayGiftBtnType m_currentType;
		/// <summary>
		/// The player gifts go to; set from the window data on each show and used for sex
		/// filtering, role ID and name.
		/// </summary>
		private Room.RoomPlayer prayPlayer;


		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_dreamislandpray;
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(this.m_btnClose).onClick = OnClickClose;

			m_mainBtnTagMgr.onChooseHandle += OnChooseHandle;
			m_clothBtnTagMgr.onChooseHandle += OnClothChooseHandle;
		}


       

        public override void RegisterMessage()
        {
			// Every listener added here is removed in RemoveMessage with the same signature, so
			// handlers do not outlive the window.
			Messenger<uint, uint, uint>.AddListener("OnGiveOtherPlayerGift", OnGiveNormalGift);
			Messenger<uint, List<ShoppingCart_Goods>>.AddListener("OnGiveOtherPlayerCloth", OnGiveNormalCloth);
			CSingleton<ClientDreamIsLand>.Singleton.BegRewardRes += OnBegRewardRes;
        }

		

        public override void RemoveMessage()
        {
			Messenger<uint, uint, uint>.RemoveListener("OnGiveOtherPlayerGift", OnGiveNormalGift);
			Messenger<uint, List<ShoppingCart_Goods>>.RemoveListener("OnGiveOtherPlayerCloth", OnGiveNormalCloth);
			CSingleton<ClientDreamIsLand>.Singleton.BegRewardRes -= OnBegRewardRes;

		}

		

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			// ExData must be a Room.RoomPlayer; every later handler dereferences prayPlayer.
			prayPlayer = (Room.RoomPlayer)wndData.ExData;

			m_mainBtnTagMgr.SetSelectedIndex((int) PrayGiftBtnType.PrayCloth);
			// The handler is called directly with index 1 so the list for the selected tab is
			// built immediately on show.
			OnChooseHandle(1);
		}

		private void OnChooseHandle(int index)
		{
			m_currentType = (PrayGiftBtnType) index;
			// The clothing category tabs are only visible while the clothing tab is active.
			this.m_clothBtnTagMgr.gameObject.SetActive(m_currentType == PrayGiftBtnType.PrayCloth);

			if (index == (int) PrayGiftBtnType.PrayCloth)
			{
				m_clothBtnTagMgr.SetSelectedIndex(1);
				OnClothChooseHandle(1);
			}
			else
			{
				// The present list is built once per show and reused on later tab switches;
				// OnHideWnd sets it to null so the next show rebuilds it from config.
				if (this.m_itemPresentList == null)
				{
					m_itemPresentList = new List<Item_t_present>();
					for (int i = 0; i < Config_t_present.Singleton.Array.Length; i++)
					{
						Item_t_present item = Config_t_present.Singleton.Array[i];
						// Only entries with a positive present ID and type 1 are offered.
						if (item.f_PresentId > 0 && item.f_Type == 1)
						{
							m_itemPresentList.Add(item);
						}
					}
				}

				this.RefreshItemList();
			}
		}

		private void OnClothChooseHandle(int index)
		{
			// The old list is emptied before being replaced; for an index outside 1 to 6, no case
			// assigns, so the emptied list stays.
			if (this.m_itemList != null)
			{
				this.m_itemList.Clear();
			}

			ClientData.Sex_Type sexType = prayPlayer.roomPlayer.sextype;

			switch (index)
			{
				// Category tab 1 uses the Max filter and tabs 2 to 6 each map to one clothing
				// slot; all pass the receiver's sex, not the local player's.
				case 1:
					m_itemList = CSingleton<ClientMall>.Singleton.GetClothingGoodsWhichCanGiveawayByType(ClientData.MallFilter_Clothing.Max, sexType, false);
					break;
				case 2:
					m_itemList = CSingleton<ClientMall>.Singleton.GetClothingGoodsWhichCanGiveawayByType(ClientData.MallFilter_Clothing.Hair, sexType, false);
					break;
				case 3:
					m_itemList = CSingleton<ClientMall>.Singleton.GetClothingGoodsWhichCanGiveawayByType(ClientData.MallFilter_Clothing.Coat, sexType, false);
					break;
				case 4:
					m_itemList = CSingleton<ClientMall>.Singleton.GetClothingGoodsWhichCanGiveawayByType(ClientData.MallFilter_Clothing.Pants, sexType, false);
					break;
				case 5:
					m_itemList = CSingleton<ClientMall>.Singleton.GetClothingGoodsWhichCanGiveawayByType(ClientData.MallFilter_Clothing.AllBody, sexType, false);
					break;
				case 6:
					m_itemList = CSingleton<ClientMall>.Singleton.GetClothingGoodsWhichCanGiveawayByType(ClientData.MallFilter_Clothing.Shoes, sexType, false);
					break;
				default:
					break;
			}

			// Sorted ascending by SortIndex, so the display order comes from the goods data and
			// not from the mall's return order.
			m_itemList.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
			RefreshItemList();
		}

		public void OnClickClose(GameObject go)
		{
			this.Close();
		}

		private void RefreshItemList()
		{
			if (m_currentType == PrayGiftBtnType.PrayCloth)
			{
				if (m_itemList != null)
				{
					// With an empty list, maxIndex becomes -1. The item callback is swapped to
					// match the active tab before all items are redrawn and their positions reset.
					this.wrapContent.minIndex = 0;
					this.wrapContent.maxIndex = this.m_itemList.Count - 1;

					this.wrapContent.onInitializeItem = UpdateClothContentItems;
					this.wrapContent.UpdateAllItem(false);
					this.wrapContent.ResetChildPos();
				}
			}
			else
			{
				if (m_itemPresentList != null)
				{
					this.wrapContent.minIndex = 0;
					this.wrapContent.maxIndex = this.m_itemPresentList.Count - 1;

					this.wrapContent.onInitializeItem = UpdateContentItems;
					this.wrapContent.UpdateAllItem(false);
					this.wrapContent.ResetChildPos();
				}
			}

			if (this.m_grid != null)
			{
				this.m_grid.Reposition();
			}
		}

		private void UpdateClothContentItems(GameObject go, int index, int realIndex)
		{
			var widget = go.GetComponent<UI_DreamIsLandPrayGiftWidget>();
			// Recycled children whose realIndex falls outside the list are hidden, so a short list
			// does not show stale cells.
			if (null != widget && this.m_itemList != null && m_itemList.Count - 1 >= realIndex && realIndex >= 0)
			{
				widget.ShowClothGoods(this.m_itemList[realIndex], OnClickClothWidget);
			}
			else
			{
				widget.gameObject.SetActive(false);
			}
		}

		private void OnClickClothWidget(UI_DreamIsLandPrayGiftWidget widget)
		{
			uint vipLevel = 0;

			// System config entry 221 holds the VIP level needed to give clothing. A missing entry
			// or an unparsable value leaves the requirement at 0, so no one is blocked. For
			// example, with a value of "3", a VIP 2 player gets the message and the window does
			// not open.
			const uint CLOTH_GIFT_NEED_VIP = 221;
			var cfg = Config_t_system_config.Singleton.GetConfig(CLOTH_GIFT_NEED_VIP);
			if (null != cfg)
			{
				if (!uint.TryParse(cfg.f_value, out vipLevel))
				{
					vipLevel = 0;
				}
			}

			if (CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel < vipLevel)
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("需到达VIP{0}级才可赠送礼物。"), vipLevel),
					null, null);
				return;
			}

			UIFlag flag;
			CSingleton<ClientItem>.Singleton.GetItemAllCount(widget.GoodsData.ItemID);

			flag = UIFlag.ui_dreamislandconfirm_buy_cloth;

            // The success callback resets the widget's goods state; an error code other than zero
            // leaves the widget untouched.
            UI_DreamIsLandGiftConfirmWnd.GiftDataContent content = new UI_DreamIsLandGiftConfirmWnd.GiftDataContent(widget.Icon, widget.Present, widget.GoodsData, prayPlayer.roleId, prayPlayer.roomPlayer.roleName, errorCode =>
			{
				if(errorCode == 0)
				{
					widget.ResetSellGoodsSelf();
				}
			});

			UIManager.ShowUISync(this.UIID, flag, UIFlag.none, true, content, UIFlag.none);
		}

		private void UpdateContentItems(GameObject go, int index, int realIndex)
		{
			var widget = go.GetComponent<UI_DreamIsLandPrayGiftWidget>();
			if (null != widget &&  this.m_itemPresentList != null && m_itemPresentList.Count - 1 >= realIndex && realIndex >= 0)
			{
				widget.ShowAndReset(m_itemPresentList[realIndex], OnClickPresentWidget);
			}
			else
			{
				widget.gameObject.SetActive(false);
			}
		}

        private void OnClickPresentWidget(UI_DreamIsLandPrayGiftWidget widget)
		{
			// Players who already hold the present's item get the present-confirm window; others
			// get the buy window.
			uint itemCnt = CSingleton<ClientItem>.Singleton.GetItemAllCount(widget.Present.f_ItemID);

			UIFlag flag = itemCnt > 0
				? UIFlag.ui_dreamislandconfirm_present_gift
				: UIFlag.ui_dreamislandconfirm_buy_gift;


            // Same content as for clothing, but success calls ResetSelf instead.
            UI_DreamIsLandGiftConfirmWnd.GiftDataContent content = new UI_DreamIsLandGiftConfirmWnd.GiftDataContent(widget.Icon, widget.Present, widget.GoodsData, prayPlayer.roleId, prayPlayer.roomPlayer.roleName, errorCode =>
			{
				if (errorCode == 0)
				{
					widget.ResetSelf();
				}
			});

			UIManager.ShowUISync(this.UIID, flag, UIFlag.none, true, content, UIFlag.none);
		}

		private void OnGiveNormalGift(uint itemId, uint roleId, uint count)
		{
			// Gifts use type 2, with the item ID argument set to 0 so no goods entry is built; the
			// incoming ID is sent as the gift ID.
			this.SendMsgDreamIslandBegReward(roleId, 2, 0, itemId, count);
		}

		private void OnGiveNormalCloth(uint roleId, List<ShoppingCart_Goods> lists)
		{
			// Clothing uses type 1 with the given goods list and a gift ID of 0.
			this.SendMsgDreamIslandBegReward(roleId, 1, lists, 0);
		}

		/// <summary>
		/// When an item ID is given, it is wrapped as a single goods entry looked up in the current
		/// clothing list and priced as seven-day. The buy count is truncated to ushort, so 70000
		/// becomes 4464, while the full count is still passed separately.
		/// </summary>
		private void SendMsgDreamIslandBegReward(uint m_nRoleID, byte m_nType, uint m_nItemID,uint m_nGiftID, uint count)
		{
			List<ShoppingCart_Goods> m_nItemList = new List<ShoppingCart_Goods>();

			if (m_nItemID != 0)
			{
				var goods = new ShoppingCart_Goods(this.GetGoodsData(m_nItemID), ePriceType.ePriceType_SevenDay);
				goods.m_BuyCount = (ushort)count;
				m_nItemList.Add(goods);
			}

			CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandBegReward(m_nRoleID, m_nType, m_nItemList, m_nGiftID, count);
		}

		private void SendMsgDreamIslandBegReward(uint m_nRoleID, byte m_nType, List<ShoppingCart_Goods> list, uint m_nGiftID)
		{
			// The count sent is the first entry's buy count, so the list must not be empty.
			CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandBegReward(m_nRoleID, m_nType, list, m_nGiftID, list[0].m_BuyCount);
		}

		/// <summary>
		/// Linear search of the clothing list currently shown; returns the first match, or null
		/// when the item is not in the active category.
		/// </summary>
		private ClientGoodsData GetGoodsData(uint itemId)
        {
	        foreach (var clothData in this.m_itemList)
	        {
				if (clothData.ItemID == itemId)
				{
					return clothData;
				}
	        }

			return null;
        }

		private void OnBegRewardRes(GameMsg_S2C_DreamIsland_BegRewardRes res)
		{
			// Closes on any beg-reward response; the result in res is not inspected.
			this.Close();
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
			this.m_itemPresentList = null;
		}


	}
}
