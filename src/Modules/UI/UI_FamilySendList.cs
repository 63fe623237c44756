/*
 * Lists family members who can receive an exchange gift and sends it to the one selected. Show
 * filters the local family list by sex using the exchange config, reusing cells from earlier shows
 * and creating more as needed. Cells report selection through a toggle message that sets m_RoleID,
 * and Send uses the latest value; the gift reply closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
	public class UI_FamilySendList : UI_AutoSortDepthWnd
	{
		[SerializeField]
		private GameObject btnClose;

		[SerializeField]
		private GameObject cellPrefab;

		[SerializeField]
		private UIGrid grid;

		[SerializeField]
		private GameObject m_BtnSend;

		private List<UI_Cell_FamilySend> cellList = new List<UI_Cell_FamilySend>();

		private uint exchangeID;

		private uint m_RoleID;

		protected override UIFlag UIFlag => UIFlag.ui_family_send_list;

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(btnClose).onClick = OnClickClose;
			UIEventListener.Get(m_BtnSend).onClick = OnClickSend;
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			FamilySendListExData familySendListExData = wndData.ExData as FamilySendListExData;
			Show(familySendListExData.exchangeId, familySendListExData.sexType);
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
			// Hiding every cell here matters because Show never hides cells beyond the new list
			// length.
			for (int i = 0; i < cellList.Count; i++)
			{
				cellList[i].Hide();
			}
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger<bool>.AddListener(ClientData.ClientFamily.strFamilySendExchangeGiftRes, OnSendExchangeGiftRes);
			Messenger<uint>.AddListener(ClientData.ClientFamily.strFamilySendToggleSelect, OnFamilySendToggleSelect);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<bool>.RemoveListener(ClientData.ClientFamily.strFamilySendExchangeGiftRes, OnSendExchangeGiftRes);
			Messenger<uint>.RemoveListener(ClientData.ClientFamily.strFamilySendToggleSelect, OnFamilySendToggleSelect);
		}

		private void Show(uint sendConfigID, Sex_Type sendSex)
		{
			exchangeID = sendConfigID;
			// If any exchange config row with this ID has f_Gender 2, every family member is
			// listed; otherwise only members whose sex byte equals sendSex.
			bool flag = (from x in Config_t_family_exchange.Singleton.Array
				where x.f_Gender == 2 && x.f_ExchangeID == sendConfigID
				select x).Count() > 0;
			List<ClientFamilyMember> list = new List<ClientFamilyMember>();
			for (int i = 0; i < CSingleton<ClientData.ClientFamily>.Singleton.SelfFamilyMemberList.Count; i++)
			{
				if (flag || CSingleton<ClientData.ClientFamily>.Singleton.SelfFamilyMemberList[i].playerInfo.m_nSex == (byte)sendSex)
				{
					list.Add(CSingleton<ClientData.ClientFamily>.Singleton.SelfFamilyMemberList[i]);
				}
			}
			for (int j = 0; j < list.Count; j++)
			{
				// Existing cells are refilled first. For example, with 2 cells and 4 members,
				// cells 0 and 1 are reused and two new ones are added to the grid.
				if (j < cellList.Count)
				{
					cellList[j].Show(list[j]);
					continue;
				}
				UI_Cell_FamilySend component = NGUITools.AddChild(grid.gameObject, cellPrefab).GetComponent<UI_Cell_FamilySend>();
				component.Show(list[j]);
				cellList.Add(component);
			}
			grid.Reposition();
		}

		private void OnClickClose(GameObject go)
		{
			Close();
		}

		private void OnFamilySendToggleSelect(uint roleId)
		{
			m_RoleID = roleId;
		}

		private void OnClickSend(GameObject go)
		{
			CSingleton<ClientData.ClientFamily>.Singleton.SendMsgFamilySendExchangeGift(m_RoleID, exchangeID);
		}

		private void OnSendExchangeGiftRes(bool buyType)
		{
			// The success tip shows only when buyType is false; the window closes in either case.
			if (!buyType)
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("赠送成功"));
			}
			Close();
		}
	}
}
