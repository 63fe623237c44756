/*
 * Confirmation window for presenting a gift the player already owns, so Count is capped by the
 * owned quantity. When the content fixes a receiver, the target picker is hidden and that receiver
 * is used. Otherwise the first friend is preselected, and a pop-up list of friend widgets lets the
 * player pick another. Confirm sends the present directly through the base PresentGift.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_ConfirmPresentGiftWnd : UI_GiftConfirmWnd
	{
		[SerializeField]
		private GameObject m_popObj;

		[SerializeField]
		private UI_PresentTargetWidget m_targetTemplate;

		[SerializeField]
		private UIGrid m_grid;

		[SerializeField]
		private GameObject m_btnPop;

		[SerializeField]
		private UILabel m_labelSelectedTarget;

		[SerializeField]
		private GameObject m_targetObj;

		private FriendInfo m_selectedTarget;

		private List<UI_PresentTargetWidget> m_targets;

		public override void InitWndOnAwake() {
			base.InitWndOnAwake();
		}

		public override void InitWndOnStart()
		{
			base.InitWndOnStart();
			UIEventListener.Get(m_btnPop).onClick = OnClickPop;
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			bool limitReceiver = m_content.ReceiverId != null;
			m_targetObj.SetActive(limitReceiver == false);
			if (!limitReceiver)
			{
				// FirstOrDefault yields null when there are no friends, which blanks the label and
				// makes confirm show the no-receiver message.
				SelectedTarget = CSingleton<ClientFriend>.Singleton.ListFriend.FirstOrDefault();
				RefreshTargets();
				m_popObj.SetActive(false);
			}
		}

		/// <summary>
		/// A receiver fixed by the content wins over the picker's selection; null means nothing is
		/// chosen yet.
		/// </summary>
		protected override uint? ReceiverId
		{
			get
			{
				if (m_content.ReceiverId != null)
				{
					return m_content.ReceiverId.Value;
				}

				if (SelectedTarget != null)
				{
					return SelectedTarget.RoleID;
				}

				return null;
			}
		}

		protected override UIFlag UIFlag
		{
			get { return UIFlag.ui_confirm_present_gift; }
		}

		protected override int MaxCount
		{
			get
			{
				return (int) CSingleton<ClientItem>.Singleton.GetItemAllCount(m_content.Data.f_ItemID);
			}
		}

		protected override void OnConfirm(Item_t_present present, uint receivedId, uint count)
		{
			PresentGift(present.f_PresentId, receivedId, count);
		}

		/// <summary>
		/// Widgets are pooled by index: existing ones are reused, missing ones are instantiated and
		/// surplus ones are hidden. With 3 pooled and 5 friends, 2 are created; a later call with 2
		/// friends hides the last 3.
		/// </summary>
		private void RefreshTargets()
		{
			if (m_targets == null)
			{
				m_targets = new List<UI_PresentTargetWidget>();
			}

			var count = 0;
			for (var i = 0; i < CSingleton<ClientFriend>.Singleton.ListFriend.Count; i++)
			{
				var friend = CSingleton<ClientFriend>.Singleton.ListFriend[i];
				UI_PresentTargetWidget widget;
				if (count < m_targets.Count)
				{
					widget = m_targets[count];
				}
				else
				{
					widget = UI_PresentTargetWidget.Instantiate(m_targetTemplate.gameObject, m_grid.transform);
					m_targets.Add(widget);
				}

				// The highlight compares the friend by reference with the current selection.
				widget.Reset(friend, SelectedTarget == friend, OnClickTarget);
				widget.gameObject.SetActive(true);
				++count;
			}

			for (var i = count; i < m_targets.Count; i++)
			{
				m_targets[i].gameObject.SetActive(false);
			}

			m_grid.Reposition();
		}

		private void SwitchPopList()
		{
			// The list is rebuilt only when it opens, so its highlight matches the current
			// selection.
			var active = !m_popObj.activeSelf;
			m_popObj.SetActive(active);
			if (active)
			{
				RefreshTargets();
			}
		}

		#region Event Handlers
		
		private void OnClickPop(GameObject go)
		{
			SwitchPopList();
		}

		private void OnClickTarget(UI_PresentTargetWidget self)
		{
			SelectedTarget = self.Data;
			SwitchPopList();
		}

		#endregion

		private FriendInfo SelectedTarget
		{
			get { return m_selectedTarget; }
			set
			{
				// Null clears the selection and the label.
				m_selectedTarget = value;
				if (value != null)
				{
					UI_PresentTargetWidget.ResetNameLabel(m_labelSelectedTarget, value.Name, value.Sex);
				}
				else
				{
					m_labelSelectedTarget.text = "";
				}
			}
		}
	}
}
