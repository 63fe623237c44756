/*
 * Offers a permanent yacht purchase: OnShowWnd loads the background textures and reads the gem
 * price from party-room config ID 1. A buy click checks the gem balance and sends a buy request,
 * and the response handler closes the window after the success box is confirmed when the result
 * code is 0.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
	public class UI_Yacht_BuyYachtWnd : UIWndBase
	{

		[SerializeField]
		UITextureEx m_Texture1;
		[SerializeField]
		UITextureEx m_Texture2;

		[SerializeField]
		GameObject m_Close;
		[SerializeField]
		GameObject m_BuyBtn;

		[SerializeField]
		UILabel m_Cost;

		uint yachtCost = 0;
		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_yacht_buyyacht;
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(m_Close).onClick = OnCloseClick;
			UIEventListener.Get(m_BuyBtn).onClick = OnBuyClick;
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			m_Texture1.SetMainTexture("PartyRoom", "BG_YachtRoom_Buy", true, false, false);
			m_Texture2.SetMainTexture("PartyRoom", "BG_YachtRoom_BuyRoom", true, true, false);

			Item_t_partyroom Cfg = Config_t_partyroom.Singleton.GetConfig(1);
			//购买游艇
			yachtCost = Cfg.ListRoomRate[3].count;
			m_Cost.text = yachtCost.ToString();
		}

		void OnBuyClick(GameObject go)
		{
			// Only the gem balance is compared with the price.
			if (CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount < yachtCost)
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("余额不足,无法购买"));
				return;
			}

			GameMsg_C2S_Party_Buy msg = new GameMsg_C2S_Party_Buy();
			CSingleton<ClientParty>.Singleton.SendBuyYacht(msg);

		}

		void OnCloseClick(GameObject go)
		{
			Close();
		}

		void GetBuyRes(GameMsg_S2C_Party_BuyRes msg)
		{
			// Non-zero result codes get no reaction in this window.
			if (msg.m_nMsgCode == 0u)
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("购买游艇成功，您可以永久使用游艇房间功能"), () => 
				{
					Close();
				},null);
			}
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger<GameMsg_S2C_Party_BuyRes>.AddListener(ClientParty.str_CallBackBuyYacht, GetBuyRes);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<GameMsg_S2C_Party_BuyRes>.RemoveListener(ClientParty.str_CallBackBuyYacht, GetBuyRes);
		}
	}
}
