/*
 * Lets the player edit the remark shown for a family member. Input is cut to
 * FamilyRemarksLimitLenght on every change, and OK sends the new text unless it is unchanged or
 * contains sensitive words. The window closes when the server confirms the update.
 */
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
namespace Modules.UI
{
	public class UI_FamilyRemarks : UI_PopupWnd
	{
		public static int FamilyRemarksLimitLenght = 12;

		[SerializeField]
		private UILabel lblNowRemarks;

		[SerializeField]
		private UIInput inputSetRemarks;

		private ClientFamilyMember member;

		private string SensitiveWords = "";

		public static void CreateWnd(ClientFamilyMember member)
		{
			UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_family_remarks, UIFlag.none, false, member);
		}

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_family_remarks;
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			EventDelegate.Add(inputSetRemarks.onChange, InputValueChanged);
		}

		public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger<uint, string>.AddListener(ClientData.ClientFamily.strUpdateFamilyRemarksRes, OnUpdateFamilyRemarksRes);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<uint, string>.RemoveListener(ClientData.ClientFamily.strUpdateFamilyRemarksRes, OnUpdateFamilyRemarksRes);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			member = (ClientFamilyMember)wndData.ExData;
			if (member != null)
			{
				lblNowRemarks.text = (string.IsNullOrEmpty(member.remarks) ? Localization.Get("家属") : member.remarks);
			}
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
		}

		private void InputValueChanged()
		{
			// GetStringByLength is applied on each edit with the limit of 12, so longer text is
			// cut back at once.
			inputSetRemarks.value = CommonFunc.GetStringByLength(inputSetRemarks.value, FamilyRemarksLimitLenght);
		}

		protected override void OnClickBtnOk(GameObject go)
		{
			string value = inputSetRemarks.value;
			// An unchanged remark sends nothing and leaves the window open.
			if (value.Equals(member.remarks))
			{
				return;
			}
			// The filter may rewrite value and returns the matched words, which are shown in the
			// tip; nothing is sent in that case.
			if (global::FilterSensitiveWords.IsContainSensitiveWords(ref value, out SensitiveWords))
			{
				UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), SensitiveWords));
			}
			else
			{
				CSingleton<ClientData.ClientFamily>.Singleton.SendMsgUpdateRemarks(member.roleID, value);
			}
		}

		private void OnUpdateFamilyRemarksRes(uint roleid, string remarks)
		{
			CloseWnd();
		}
	}
}
