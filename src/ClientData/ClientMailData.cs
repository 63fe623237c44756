/*
 * Holds one mail received from the server. The constructor copies the CMailInfo fields, converts
 * the send time into a DateTime and a display string, and turns each attachment into a
 * ClientItemData through CreateItem(id, count, time). Read state lives in one eMailState field,
 * which IsRead and IsGetItem both read and update; setting either of them to false changes
 * nothing.
 */
using Common;
using System;
using System.Collections.Generic;
using JallaRa;

namespace ClientData
{
	public class ClientMailData
	{
		private long m_MailID;
		private uint m_SenderID;
		private ushort m_SenderLevel;
		private byte m_VipLevel;
		private Sex_Type m_SenderSexType;
		private string m_SenderName;
		private string m_SrcTitle;
		private string m_SrcContent;
		private eMailState m_MailState;
		private DateTime m_SendTime;
		private string m_StrSendTime;
		private List<ClientItemData> m_ListItems = new List<ClientItemData>();

		public DateTime SendTime
		{
			get
			{
				return this.m_SendTime;
			}
		}

		public long MailID
		{
			get
			{
				return this.m_MailID;
			}
		}

		public string StrSendTime
		{
			get
			{
				return this.m_StrSendTime;
			}
		}

		public byte VipLevel
		{
			get
			{
				return this.m_VipLevel;
			}
		}

		public bool IsRead
		{
			get
			{
				// Claiming the items also counts as reading the mail.
				return this.m_MailState == eMailState.EMailState_Read || this.m_MailState == eMailState.EMailState_GotItem;
			}
			set
			{
				// Only moves Init to Read, so a mail already at GotItem keeps that state.
				if (value && this.m_MailState == eMailState.EMailState_Init)
				{
					this.m_MailState = eMailState.EMailState_Read;
				}
			}
		}

		public bool HasItem
		{
			get
			{
				return this.m_ListItems.Count > 0;
			}
		}

		public bool IsGetItem
		{
			get
			{
				return this.m_MailState == eMailState.EMailState_GotItem;
			}
			set
			{
				if (value)
				{
					this.m_MailState = eMailState.EMailState_GotItem;
				}
			}
		}

		public string SenderName
		{
			get
			{
				// Mails without a sender name show the localized system mail label.
				if (string.IsNullOrEmpty(this.m_SenderName))
				{
					return Localization.Get("Mail_System_Mail");
				}
				return this.m_SenderName;
			}
		}

		public uint SenderID
		{
			get
			{
				return this.m_SenderID;
			}
		}

		public ushort SenderLevel
		{
			get
			{
				return this.m_SenderLevel;
			}
		}

		public Sex_Type SenderSexType
		{
			get
			{
				return this.m_SenderSexType;
			}
		}

		public string Title
		{
			get
			{
				// Parsed on every read, while the raw title stays stored unchanged.
				return CommonFunc.ParsingMsgCode(this.m_SrcTitle);
			}
		}

		public string Content
		{
			get
			{
				return CommonFunc.ParsingMsgCode(this.m_SrcContent);
			}
		}

		public List<ClientItemData> ListItems
		{
			get
			{
				return this.m_ListItems;
			}
		}

		public ClientMailData(CMailInfo info)
		{
			this.m_MailID = info.m_nID;
			this.m_SenderID = info.m_nSenderID;
			this.m_SenderLevel = info.m_nSenderLevel;
			this.m_VipLevel = info.m_nSenderVIPLevel;
			this.m_SenderSexType = (Sex_Type)info.m_nSenderSex;
			this.m_SenderName = info.m_strSenderName;
			this.m_SrcTitle = info.m_strTitle;
			this.m_SrcContent = info.m_strContent;
			this.m_MailState = (eMailState)info.m_nState;
			this.m_SendTime = CommonFunc.ConvertIntDateTime(info.m_nSendTime);
			for (int i = 0; i < info.m_listItems.Count; i++)
			{
				// The third field is passed as the expiry, so attachments with a nonzero value are
				// not IsForever.
				ClientItemData clientItemData = ClientItemData.CreateItem(info.m_listItems[i].m_nItemID, info.m_listItems[i].m_nCount, info.m_listItems[i].m_nMatune);
				this.m_ListItems.Add(clientItemData);
			}
			// Formatted once from the converted send time as year.month.day with zero-padded month
			// and day.
			this.m_StrSendTime = this.m_SendTime.ToString("yyyy.MM.dd");
		}
	}
}
