/*
 * Shows what the player has just unlocked: an optional building card, followed by a row of
 * unlocked items. Create passes an UnLockData as ExData, OnShowWnd stores it, and Init picks the
 * sequence. With a non-zero building ID the building card scales in and the items follow after two
 * seconds; otherwise the items appear at once. The first press of the close button skips ahead to
 * the items if they are not showing yet, and the next press closes the window.
 */
using System.Collections.Generic;
using Common.Messenger;
using JallaRa;
using UnityEngine;
using ClientData;
using Modules.UI;

namespace Modules.UI
{
	public class UI_Courtyard_UnLockShow : UI_AutoSortDepthWnd
	{
		[SerializeField]
		private GameObject m_Obj_LockBuilding;
		[SerializeField]
		private GameObject m_Obj_LockItem;

		[SerializeField]
		private GameObject m_Btn_Close;

		[SerializeField]
		private UITextureEx m_Tex_Building;
		[SerializeField]
		private UITextureEx m_Tex_BuildingCell;
		[SerializeField]
		private UILabel m_Label_BuildingName;

		[SerializeField]
		private GameObject m_Prefab_Item;
		[SerializeField]
		private UIGrid m_Grid;

		[SerializeField]
		private GameObject m_ArrowRoot;
		[SerializeField]
		private GameObject m_ArrowLeft;
		[SerializeField]
		private GameObject m_ArrowRight;

        [SerializeField]
        private UIScrollView m_ScrollView;

        private UnLockData data;
		private uint curPag;
		/// <summary>
		/// Set once ShowImage has run. The close button reads it to choose between skipping ahead
		/// and closing.
		/// </summary>
		private bool isShowingImage;
		public static void Create(UnLockData data)
		{
			UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_unlockshow, exData: data);
		}

		protected override UIFlag UIFlag { get { return UIFlag.ui_courtyard_unlockshow; } }

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			isShowingImage = false;
			UIEventListener.Get(m_Btn_Close).onClick = (GameObject go) => 
			{
				if(isShowingImage)
				{
					Close();
				}
				else
				{
					if(data.itemList.Count>0)
					{
						// CancelInvoke stops the pending two-second call, so ShowImage does not
						// run a second time after this direct call.
						CancelInvoke("ShowImage");
						ShowImage();
					}
					else
					{
						Close();
					}
				}
				
			};
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);

			// Both panels start hidden on every show, and Init turns on the ones the data needs.
			m_Obj_LockBuilding.SetActive(false);
			m_Obj_LockItem.SetActive(false);
			if(wndData != null)
			{
				data = (UnLockData)wndData.ExData;
				Init();
			}
		}

		void Init()
		{
			if(data.bulidingID!= 0 )
			{
				m_Obj_LockBuilding.SetActive(true);
				Item_t_home_room roomConfig = Config_t_home_room.Singleton.GetRoom(data.bulidingID);
                m_Tex_Building.SetMainTexture("Courtyard/", "tex_home_1", true);
                m_Tex_BuildingCell.SetMainTexture("Courtyard/", "home_cell", true);
                m_Label_BuildingName.text = roomConfig.f_DefaultRoomName;
                // The card starts at 30% scale and tweens to full size over 0.2 seconds.
                m_Obj_LockBuilding.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                TweenScale.Begin(m_Obj_LockBuilding, 0.2f, Vector3.one);
            }
			if(data.itemList.Count>0)
			{
				if(data.bulidingID !=0)
				{
					// Invoke finds the method by its name string, so renaming ShowImage would
					// break this call and the CancelInvoke call.
					Invoke("ShowImage", 2f);
				}
				else
				{
					ShowImage();
				}
				
			}

		}

		void ShowImage()
		{
			isShowingImage = true;
			if(data.bulidingID != 0)
            {
                // The building card is hidden so that the item row takes its place.
                m_Obj_LockBuilding.SetActive(false);
            }
			m_Obj_LockItem.SetActive(true);
            for (int i = 0; i < data.itemList.Count; i++)
            {
                var config = Config_t_item.Singleton.GetConfig(data.itemList[i]);
                // One copy of the item prefab is made under the grid for each item ID. Its label
                // and textures are found by child name.
                GameObject item = GameObject.Instantiate<GameObject>(m_Prefab_Item, m_Grid.transform);
				item.SetActive(true);
				item.transform.Find("_@LabelItemName").GetComponent<UILabel>().text = config.f_Name;
                item.transform.Find("Texture").GetComponent<UITextureEx>().SetMainTexture("Courtyard/","item_bg1");
                item.transform.Find("Sprite").GetComponent<UITextureEx>().SetMainTexture("ItemIcon/",config.f_IconName);
            }
			m_Grid.Reposition();
			// The arrows appear only when there are more than three items. Above 0.9 on the
			// scrollbar only the left arrow shows, below 0.1 only the right arrow shows, and in
			// between both show; for example, 0.5 shows both.
			if (data.itemList.Count >3)
			{
				m_ArrowRoot.SetActive(true);

				EventDelegate.Add(m_ScrollView.horizontalScrollBar.onChange, () => {
					if (m_ScrollView.horizontalScrollBar.value > 0.9f)
					{
						m_ArrowRight.SetActive(false);
						m_ArrowLeft.SetActive(true);
					}
					else if (m_ScrollView.horizontalScrollBar.value < 0.1f)
					{

						m_ArrowRight.SetActive(true);
						m_ArrowLeft.SetActive(false);
					}
					else
					{
						m_ArrowRight.SetActive(true);
						m_ArrowLeft.SetActive(true);
					}
				});
				
			}
			else
			{
				m_ArrowRoot.SetActive(false);
			}
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
		}

		public class UnLockData
		{
			/// <summary>
			/// A bulidingID of 0 means no building card is shown. itemList holds item config IDs
			/// that are looked up in Config_t_item.
			/// </summary>
			public uint bulidingID;
			public List<uint> itemList;
		}
	}
}
