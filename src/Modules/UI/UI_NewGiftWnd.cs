/*
 * Shows the new-player gift window for the type-2 row of the first-recharge table. CreateWnd opens
 * it only when that row is switched on, the gift is either not yet charged or ready to claim, and
 * FirstChargeReward for the row's id is false; it returns whether it opened. On show, the reward
 * string for the player's sex fills the gift cells, and items whose f_Type1 is 0 feed a character
 * preview. Confirm claims the gift when it is claimable and otherwise starts the row's charge. A
 * recharge-info broadcast reruns that same choice.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_NewGiftWnd : UI_AutoSortDepthWnd
	{
		[SerializeField]
		private UITextureEx m_TexBg;

		[SerializeField]
		private UITextureEx m_TexTitle;

		[SerializeField]
		private GameObject m_ObjTitleEffect;

		[SerializeField]
		private UITextureEx m_TexDes;

		[SerializeField]
		private UITextureEx m_TexDes1;

		[SerializeField]
		private GameObject m_BtnClose;

		[SerializeField]
		private GameObject m_BtnConfirm;

		[SerializeField]
		private UI_CellNewGift[] m_CellNewGift;

		[SerializeField]
		private UICharacterTextureCtrl m_CharacterTextureCtrl;

		private EffectAssetItem m_DesEffect;

		private GameObject m_DesEffectObj;

		private EffectAssetItem m_TitleEffect;

		private GameObject m_TitleEffectObj;

		/// <summary>
		/// Looked up again on every access by scanning the table for the first row whose type is 2.
		/// </summary>
		public Item_t_RechargeFirst Config => Array.Find(Config_t_RechargeFirst.Singleton.Array, (Item_t_RechargeFirst s) => s.f_type == 2);

		public static bool CreateWnd()
		{
			Item_t_RechargeFirst config = Array.Find(Config_t_RechargeFirst.Singleton.Array, (Item_t_RechargeFirst s) => s.f_type == 2);
			// Example: with the switch on, a gift not yet charged passes the middle test even when
			// it cannot be claimed; a charged gift passes only once it is claimable.
			bool result = config.f_switch == 1 && (!CSingleton<ClientData.ClientVIP>.Singleton.HasGiftCharged || CSingleton<ClientData.ClientVIP>.Singleton.CanGetNewGiftReward) && !CSingleton<ClientData.ClientVIP>.Singleton.FirstChargeReward(config.f_id);
			if (result)
			{
				UIManager.ShowUISync(UIFlag.ui_vip, UIFlag.ui_new_gift);
			}
			return result;
		}

		protected override UIFlag UIFlag => UIFlag.ui_new_gift;

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
			UIEventListener.Get(m_BtnConfirm).onClick = OnClickConfirm;
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
			// Paired with RemoveMessage; UI_FirstRechargeWnd broadcasts this event after a
			// first-charge claim.
			Messenger.AddListener("OnRefreshRechargeInfo", RefreshRecharge);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger.RemoveListener("OnRefreshRechargeInfo", RefreshRecharge);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			m_TexBg.SetMainTexture("UI_BG/", "bg_new_gift", true, false, false);
			m_TexTitle.SetMainTexture("NewGift", "new_gift_title", true, true, false);
			m_TexDes.SetMainTexture("NewGift", "new_gift_des", true, true, false);
			m_TexDes1.SetMainTexture("NewGift", "new_gift_des1", true, true, false);
			string rewardText = (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy) ? Config.f_MaleRewardItem : Config.f_FeMaleRewardItem;
			// Every cell is hidden first, then one is enabled per reward, so the reward count must
			// not exceed m_CellNewGift.Length.
			for (int i = 0; i < m_CellNewGift.Length; i++)
			{
				m_CellNewGift[i].gameObject.SetActive(value: false);
			}
			List<RewardItemElem> rewardItems = GameHelper.ParseRewardItems(rewardText);
			List<ClientData.ClientItemData> modelItems = new List<ClientData.ClientItemData>();
			int j = 0;
			for (int count = rewardItems.Count; j < count; j++)
			{
				m_CellNewGift[j].gameObject.SetActive(value: true);
				m_CellNewGift[j].ShowInfo(rewardItems[j]);
				Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(rewardItems[j].m_nItemID);
				// Only rewards with an item config whose f_Type1 is 0 are passed to the character
				// preview.
				if (itemConfig != null && itemConfig.f_Type1 == 0)
				{
					ClientData.ClientItemData item = ClientData.ClientItemData.CreateItem(rewardItems[j].m_nItemID);
					modelItems.Add(item);
				}
			}
			GameHelper.ShowSelfCharacterModelID(m_CharacterTextureCtrl, modelItems);
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
			GameHelper.UnLoadEffect(m_DesEffect, m_DesEffectObj);
			GameHelper.UnLoadEffect(m_TitleEffect, m_TitleEffectObj);
		}

		private void OnClickClose(GameObject go)
		{
			Close();
			// After closing, the preview player and its role camera are torn down.
			m_CharacterTextureCtrl.TargetPlayer.Destroy();
			m_CharacterTextureCtrl.TargetPlayer.DestroyRoleCamera();
			CSingleton<ClientData.ClientWorld>.Singleton.RefreshNextPopWndShow();
		}

		private void OnClickConfirm(GameObject go)
		{
			if (CSingleton<ClientData.ClientVIP>.Singleton.CanGetNewGiftReward)
			{
				// The callback hides the wait indicator, shows the rewards, then closes through
				// OnClickClose, which also tears down the preview.
				CSingleton<ClientData.ClientVIP>.Singleton.ReceiveFirstChargeReward(Config.f_id, delegate
				{
					UIMessageMgr.ShowMsgWait(false);
					UI_ItemRewardWnd.ShowItemRewardWnd((CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy) ? Config.f_MaleRewardItem : Config.f_FeMaleRewardItem, UIFlag.none);
					OnClickClose(null);
				});
			}
			else
			{
				// Without a claimable gift, a charge starts for the row's f_chargeID and the
				// window stays open.
				CSingleton<ClientData.ClientVIP>.Singleton.Charge(Config.f_chargeID);
			}
		}

		private void RefreshRecharge()
		{
			// Passes null because the click handlers do not read the sender.
			OnClickConfirm(null);
		}
	}
}
