/*
 * Shows one mail entry in the society mail list and reports clicks to the owning mail window. Show
 * stores the mail, its list index and the window, and picks the envelope sprite from the read and
 * attachment state. It fills and colours the labels and treats a sender id of 0 as system mail,
 * which switches backgrounds, arrows, outline colours and the icon source. UpdateSelected asks the
 * window whether this mail is selected, then expands the row to 286 high with an arrow or
 * collapses it to 84. UpdatePosY lets the window shift the row vertically, and Hide clears the row
 * and deactivates it.
 */
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
	public class UI_Cell_Mail : MonoBehaviour
	{
		/// <summary>
		/// Label outline colours: the first is for system mail, the second for player mail.
		/// normalColor is the text colour of an unselected row.
		/// </summary>
		Color32 systemEffectColor = new Color32(227, 150, 173, 255);
		Color32 commonEffectColor = new Color32(127, 173, 227, 255);
		Color normalColor = new Color(122.0f / 255.0f, 131.0f / 255.0f, 168.0f / 255.0f);
		static float unfoldDuration = 0.15f;

		/// <summary>
		/// The _Unfold backgrounds are the expanded variants shown while the mail is selected; the
		/// plain ones are for the collapsed row.
		/// </summary>
		static string unread_NoGoods_Name = "mail/envelop_unread";
		static string unread_HasGoods_Name = "mail/envelop_unread_goods";
		static string readed_Name = "mail/envelop_read";
        static string common_Bg_Name = "common_mail_bg";
        static string system_Bg_Name = "system_mail_bg";
        static string common_Bg_Unfold = "common_mail_bg1";
        static string system_Bg_Unfold = "system_mail_bg1";
		static string system_Arrow = "mail/arrow_system";
		static string common_Arrow = "mail/arrow_common";

		[SerializeField] private UISprite m_SpriteBG;
		[SerializeField] private UISprite m_SpriteRead;
        [SerializeField] private UITexture m_TxIcon;
		[SerializeField] private UILabel m_LabelTitle;
		[SerializeField] private UILabel m_LabelSenderName;
		[SerializeField] private UILabel m_LabelContent;
		[SerializeField] private UILabel m_LabelSenderTime;
		[SerializeField] private UILabel labelFrom;
		[SerializeField] private UISprite m_SprArrow;

		private UI_VIPIcon m_vipIcon;
		private GameObject m_Obj;
		private Transform trans;
		private ClientMailData m_MailData;
		private UI_Society_Mail m_MailWnd;
		private MainImageAssetItem m_IconElem;
		private int currIndex;

		public GameObject cachedGameObject
		{
			get
			{
				if (m_Obj == null)
				{
					m_Obj = this.gameObject;
				}
				return m_Obj;
			}
		}

		public Transform CachedTransform
		{
			get
			{
				if (null == trans)
				{
					trans = this.transform;
				}
				return trans;
			}
		}

		/// <summary>
		/// Adds offsetY to the current local y and keeps x and z, so repeated calls add up; for
		/// example, y -100 with offset -202 becomes -302.
		/// </summary>
		public void UpdatePosY(float offsetY)
		{
			if (null != CachedTransform)
			{
				CachedTransform.localPosition = new Vector3(CachedTransform.localPosition.x, CachedTransform.localPosition.y + offsetY, CachedTransform.localPosition.z);
			}
		}
		
		void Start()
		{
            // The whole row is the click target; the handler reads the mail and window stored by
            // the latest Show.
            UIEventListener.Get(cachedGameObject).onClick = OnClickShowInfo;		
		}

		public void Show(ClientMailData mailData ,int index, UI_Society_Mail wnd)
		{
			m_MailData = mailData;
		    currIndex = index;
		    m_MailWnd = wnd;

		    // Read mail always shows the read envelope; unread mail uses the goods variant only
		    // when HasItem is set.
		    if (mailData.IsRead)
		    {
		        m_SpriteRead.spriteName = readed_Name;
		    }
		    else
		    {
		        if (mailData.HasItem)
		        {
		            m_SpriteRead.spriteName = unread_HasGoods_Name;
		        }
		        else
		        {
		            m_SpriteRead.spriteName = unread_NoGoods_Name;
		        }
		    }
			// Resizes the widget to the chosen sprite, since the three envelope sprites are
			// swapped into the same widget.
			m_SpriteRead.MakePixelPerfect();

            // A sender id of 0 marks system mail throughout this class: in Show, SetCheckBox and
            // UpdateSelected.
            bool isSystemMai = mailData.SenderID == 0;
			
			m_LabelTitle.effectColor = isSystemMai ? systemEffectColor : commonEffectColor;
			m_LabelSenderTime.effectColor = isSystemMai ? systemEffectColor : commonEffectColor;
			m_LabelSenderName.effectColor = isSystemMai ? systemEffectColor : commonEffectColor;
			m_LabelContent.effectColor = isSystemMai ? systemEffectColor : commonEffectColor;
			labelFrom.effectColor = isSystemMai ? systemEffectColor : commonEffectColor;

            m_LabelTitle.text = mailData.Title;
            m_LabelSenderName.text = mailData.SenderName;
            m_LabelSenderTime.text = mailData.StrSendTime;
            // The preview keeps the first 15 characters and adds " . . ."; a 20-character content
            // shows 15 then the dots, while one of exactly 15 characters shows unchanged.
            if (mailData.Content.Length > 15)
            {
                m_LabelContent.text = mailData.Content.Substring(0, 15) + " . . .";            
            }
            else
            {
                m_LabelContent.text = mailData.Content;
            }
            
		    if (isSystemMai)
		    {
		        m_SpriteBG.spriteName = system_Bg_Name;
		    }
		    else
		    {
		        // Only player mail creates or updates the VIP badge, placed once under the
		        // sender-name label at x -125 and scale 0.6.
		        if (m_vipIcon == null)
		        {
		            m_vipIcon = UI_VIPIcon.AddNewVipIcon((int)mailData.VipLevel, this.m_LabelSenderName.cachedTransform,
		                new Vector3(-125, -2f, 0), 0.6f);
		        }
		        else
		        {
		            m_vipIcon.SetVipLevel((int)mailData.VipLevel);
		        }
		        m_SpriteBG.spriteName = common_Bg_Name;
            }

            // The row is activated before UpdateSelected applies selection colours, height and
            // arrow, and before the icon loads start.
            cachedGameObject.SetActive(true);
			UpdateSelected();
			
			ClearTxIcon();

            if (isSystemMai)
			{
                // System mail loads a default role icon asset that ClearTxIcon later destroys.
                // Player mail goes through the shared photo loader, which leaves no handle here.
                m_IconElem = new MainImageAssetItem("RoleIcon/",CommonFunc.GetDefaultRoleIconName(mailData.SenderID, mailData.SenderSexType), false, false);
                m_IconElem.Load( () => {
                    m_TxIcon.mainTexture = m_IconElem.TexObject;
                });
            }
			else
			{
				PhotoLoadHelp.instance.LoadPhotoHeadItem(floor_id: ClientData.ClientPlayer.Singleton.RoleInfo.SereverID, role_id: m_MailData.SenderID, sex: (int)m_MailData.SenderSexType,
				cb: (_data) => {
					m_TxIcon.mainTexture = _data.texture;
				});
			}			
		}
		
		public void Hide()
		{
			m_MailData = null;
			m_MailWnd = null;
			cachedGameObject.SetActive(false);
			ClearTxIcon();
		    if (m_TxIcon.mainTexture != null)
		    {
		        m_TxIcon.mainTexture = null;
		    }
        }

        /// <summary>
        /// The texture is emptied here only when a system icon asset is held; Hide empties it
        /// separately.
        /// </summary>
        private void ClearTxIcon()
	    {
		    if (m_IconElem != null)
		    {
			    m_IconElem.Destroy();
                m_IconElem = null;
				m_TxIcon.mainTexture = null;
            }
		}

		private void OnCheckBoxChange(UICheckBox checkBox)
		{
			if ((m_MailWnd != null))
			{
				m_MailWnd.SetCellCheckBox(m_MailData.MailID , checkBox.value);
			}
		}

        public void SetCheckBox()
        {
            // Hide nulls m_MailData and m_MailWnd and deactivates the row, so this check skips
            // rows whose references are gone.
            if (!cachedGameObject.activeSelf)
            {
                return;
            }
            // Only the background swaps between unfold and normal here; height, arrow and label
            // styling change only in UpdateSelected.
            if (m_MailWnd.IsSelected(m_MailData.MailID))
            {                          
                if (m_MailData.SenderID == 0)
                {
                    m_SpriteBG.spriteName = system_Bg_Unfold;
                }
                else
                {
                    m_SpriteBG.spriteName = common_Bg_Unfold;
                }
            }
            else
            {
                if (m_MailData.SenderID == 0)
                {
                    m_SpriteBG.spriteName = system_Bg_Name;
                }
                else
                {
                    m_SpriteBG.spriteName = common_Bg_Name;
                }
            }

        }

        public void UpdateSelected()
		{
		    if ((null != m_MailWnd) && m_MailData != null)
            {
                bool isSystemMai = m_MailData.SenderID == 0;
			    bool isSelected = m_MailWnd.CheckIsSelected(m_MailData.MailID);

				// A selected row gets Outline8 outlines and white text on sender, content and
				// "from" labels; an unselected row has no effect and uses normalColor.
				m_LabelSenderName.effectStyle = isSelected ? UILabel.Effect.Outline8 : UILabel.Effect.None;
			    m_LabelContent.effectStyle = isSelected ? UILabel.Effect.Outline8 : UILabel.Effect.None;
			    labelFrom.effectStyle = isSelected ? UILabel.Effect.Outline8 : UILabel.Effect.None;

				m_LabelSenderName.color = isSelected ? Color.white : normalColor;
	            m_LabelContent.color = isSelected ? Color.white : normalColor;
				labelFrom.color = isSelected ? Color.white : normalColor;

				if (isSelected)
                {
				    if (isSystemMai)
				    {
					    m_SprArrow.spriteName = system_Arrow;
				        m_SpriteBG.spriteName = system_Bg_Unfold;
				    }
				    else
				    {
					    m_SprArrow.spriteName = common_Arrow;
				        m_SpriteBG.spriteName = common_Bg_Unfold;
                    }						

					// An expanded row is 286 high and a collapsed one 84, a difference of 202.
					m_SpriteBG.height = 286;

					m_SprArrow.cachedGameObject.SetActive(true);
				}
                else
                {
				    if (isSystemMai)
				    {
				        m_SpriteBG.spriteName = system_Bg_Name;
				    }
				    else
				    {
				        m_SpriteBG.spriteName = common_Bg_Name;
				    }
                    m_SpriteBG.height = 84;

                    m_SprArrow.cachedGameObject.SetActive(false);					
				}
			}
		}

		private void OnClickShowInfo(GameObject go)
		{
		    // clickMailID is recorded before the isCanClickMailItem check, so it changes even when
		    // that flag blocks selection.
		    m_MailWnd.clickMailID = m_MailData.MailID;
			if ((null != m_MailWnd))
			{
			    if (m_MailWnd.isCanClickMailItem == false)
			    {
			        return;
			    }
				// Passes the list index from Show and this row's transform along with the mail id.
				m_MailWnd.CellClickSelected(m_MailData.MailID,currIndex, CachedTransform);
			}
		}
	}
}
