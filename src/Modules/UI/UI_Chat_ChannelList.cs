/*
 * A pop-up panel of six check boxes picks which chat channels the player receives. Awake connects
 * each box to a listener that writes its flag into the ClientChat singleton. It then hides the
 * panel and records the boxes plus the panel itself as the objects that may be selected without
 * closing it. Show loads the stored flags into the boxes, opens the panel, and shows the master
 * box only when that feature is open and the player has a master. While the panel is enabled,
 * selecting any other object calls Hide, which saves the flags once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
	public class UI_Chat_ChannelList : MonoBehaviour
	{
		#region UI参数

		[SerializeField]
		UICheckBox m_ChannelCurrent;
		[SerializeField]
		UICheckBox m_ChannelPriv;
		[SerializeField]
		UICheckBox m_ChannelGroup;
		[SerializeField]
		UICheckBox m_ChannelMaster;
		[SerializeField]
		UICheckBox m_ChannelHorn;
		[SerializeField]
		UICheckBox m_ChannelSystem;
		[SerializeField]
		UISprite spriteBg;
		[SerializeField]
		UIGrid grid;

		#endregion

		private GameObject m_Obj;
		/// <summary>
		/// Filled in Awake with the six boxes and then the panel root, and used by CameraOnSelect
		/// as the set of objects whose selection keeps the panel open.
		/// </summary>
		List<GameObject> m_List = new List<GameObject>();
		/// <summary>
		/// Looks up gameObject on first use and returns the cached reference after that.
		/// </summary>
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

		void Awake()
		{
			m_ChannelCurrent.onChange = OnChangeCurrent;
			m_ChannelPriv.onChange = OnChangePriv;
			m_ChannelGroup.onChange = OnChangeGroup;
			m_ChannelMaster.onChange = OnChangeMaster;
			m_ChannelHorn.onChange = OnChangeHorn;
			m_ChannelSystem.onChange = OnChangeSystem;

			// The panel starts hidden. OnEnable, and with it the selection listener, first runs
			// when Show activates it.
			cachedGameObject.SetActive(false);
			m_List.Add(m_ChannelCurrent.gameObject);
			m_List.Add(m_ChannelPriv.gameObject);
			m_List.Add(m_ChannelGroup.gameObject);
			m_List.Add(m_ChannelMaster.gameObject);
			m_List.Add(m_ChannelHorn.gameObject);
			m_List.Add(m_ChannelSystem.gameObject);
			m_List.Add(this.cachedGameObject);
		}

		void OnEnable()
		{
			// The subscription is paired with OnDisable, so the static event holds this handler
			// only while the panel is visible.
			UICamera.onSelect += CameraOnSelect;
		}

		void OnDisable()
		{
			UICamera.onSelect -= CameraOnSelect;
		}

		public void Show()
		{
			bool isMasterOpen = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_Master);
			bool hasMaster = JallaRa.Network.Utility.CSingleton<ClientData.ClientMaster>.Singleton.HasMaster;

			m_ChannelCurrent.Set(JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.GetReceiveChannel(ClientData.eChatTagType.Current), false);
			m_ChannelPriv.Set(JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.GetReceiveChannel(ClientData.eChatTagType.Priv), false);
			m_ChannelGroup.Set(JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.GetReceiveChannel(ClientData.eChatTagType.Group), false);
			m_ChannelMaster.Set(JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.GetReceiveChannel(ClientData.eChatTagType.Master), false);
			m_ChannelHorn.Set(JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.GetReceiveChannel(ClientData.eChatTagType.Horn), false);
			m_ChannelSystem.Set(JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.GetReceiveChannel(ClientData.eChatTagType.System), false);

			cachedGameObject.SetActive(true);

			// 261 units tall with the master row and 220 without it, so hiding the row takes 41
			// units off the background.
			spriteBg.height = isMasterOpen && hasMaster ? 261 : 220;
			m_ChannelMaster.gameObject.SetActive(isMasterOpen && hasMaster);
			// Called after changing the master box's active state so the grid lays out the rows
			// that remain visible.
			grid.Reposition();
		}

		public void Hide()
		{
			// The guard makes repeated Hide calls harmless: the flags are saved once per opening,
			// and a Hide on an already hidden panel does nothing.
			if (cachedGameObject.activeSelf)
			{
				JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.SaveReceiveChannel();
				cachedGameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Only a select event matters. An object that is one of the recorded boxes or the panel
		/// root returns early, and any other selection hides the panel.
		/// </summary>
		private void CameraOnSelect(GameObject selected, bool isSelect)
		{
			if (isSelect)
			{
				for (int i = 0, count = m_List.Count; i < count; i++)
				{
					if (selected.Equals(m_List[i]))
						return;
				}

				this.Hide();
			}
		}

		#region Listener

		/// <summary>
		/// Each listener stores its flag right away, but SaveReceiveChannel is only called from
		/// Hide.
		/// </summary>
		void OnChangeCurrent(UICheckBox checkBox)
		{
			JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.SetReceiveChannel(ClientData.eChatTagType.Current, checkBox.value);
		}

		void OnChangePriv(UICheckBox checkBox)
		{
			JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.SetReceiveChannel(ClientData.eChatTagType.Priv, checkBox.value);
		}

		void OnChangeGroup(UICheckBox checkBox)
		{
			JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.SetReceiveChannel(ClientData.eChatTagType.Group, checkBox.value);
		}

		void OnChangeMaster(UICheckBox checkBox)
		{
			JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.SetReceiveChannel(ClientData.eChatTagType.Master, checkBox.value);
		}

		void OnChangeHorn(UICheckBox checkBox)
		{
			JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.SetReceiveChannel(ClientData.eChatTagType.Horn, checkBox.value);
		}

		void OnChangeSystem(UICheckBox checkBox)
		{
			JallaRa.Network.Utility.CSingleton<ClientData.ClientChat>.Singleton.SetReceiveChannel(ClientData.eChatTagType.System, checkBox.value);
		}

		#endregion
	}
}
