/*
 * Runs the courtyard decoration window. Button clicks and Messenger events move it between the
 * Init, Preview, Furniture and Style states, and each switch toggles GameObject groups, the title
 * and item wrap lists, the room dropdown and the camera through broadcasts. Item lists come from
 * config singletons, filtered by m_FurnitureFilter, m_FurnitureSort, the room's furniture counts
 * and the home level. Clicking or dragging an item checks it, then broadcasts
 * "str_OnFurnitureCreate" with a callback that opens the editor controller. Saving sends the
 * room's special and placed models through ClientCourtyard, and the reply on
 * "str_OnFurnitureSaveRes" finishes any pending back navigation. m_Room is fetched in OnShowWnd,
 * so that must run before any other handler.
 */
namespace Modules.UI
{
	using System;
	using System.Collections.Generic;

	using Common;
    using Common.Messenger;


	using Node;

	using Room;

	using UnityEngine;

	using JallaRa;
	using JallaRa.Network.Utility;
	using ClientData;

	public class UI_Courtyard_DecorationWnd : UIWndBase
	{
		[SerializeField] private GameObject m_BtnBack;
		[SerializeField] private GameObject m_BtnPreview;
		[SerializeField] private GameObject m_BtnFurniture;
		[SerializeField] private GameObject m_BtnStyle;
		[SerializeField] private GameObject m_BtnSaveAll;
		[SerializeField] private GameObject m_BtnRevert;
		[SerializeField] private GameObject m_BtnClear;
		[SerializeField] private GameObject m_BtnFilter;
		[SerializeField] private GameObject m_BtnChange;
		[SerializeField] private GameObject m_BtnChangeStyle;
		[SerializeField] private GameObject m_BtnShopCart;
		[SerializeField] private BoxCollider m_BoxFiltrate;
		[SerializeField] private GameObject m_Drop;
		[SerializeField] private UILabel m_LblChange;
		[SerializeField] private UISprite[] m_SpriteChange;
		[SerializeField] private GameObject[] m_ObjItem;
		[SerializeField] private List<UI_Cell_Courtyard_Furniture> m_ListItems;
		[SerializeField] private UIPanel m_ItemPanel;
		[SerializeField] private UIPanel m_TypePanel;
		[SerializeField] private UIWrapContentHelper m_WrapContentHelpType;
		[SerializeField] private UIWrapContent m_WrapContentItem;
		[SerializeField] private GameObject m_TitlePrefabs;
		[SerializeField] private UIGrid m_ItemGrid;
		[SerializeField] private GameObject[] m_PreviewHideObj;
		[SerializeField] private GameObject[] m_DecHideObj;
		[SerializeField] private GameObject[] m_SetFurnitureHideObj;
		[SerializeField] private UILabel m_Magnificence;
		[SerializeField] private UI_Popup_MallFiltrate m_PopupFiltrate;
		[SerializeField] private UI_EditorControllerWnd m_EditorControll;
		/// <summary>
		/// Indexed by room id. A zero entry means wall items in that room have no width limit, and
		/// only their height is checked.
		/// </summary>
		[SerializeField] private float[] m_WallWidthLimit;
		[SerializeField] private GameObject m_EmptyItems;
		[SerializeField] private GameObject m_btn_Help;
		[SerializeField] private GameObject m_SuitShow;
		[SerializeField] private UILabel m_LblSuitName;
		[SerializeField] private UISprite m_BtnSuitShow;
		[SerializeField] private GameObject m_SuitDetailShow;
		[SerializeField] private UITextureEx m_TexSuitDetail;
		[SerializeField] private GameObject m_BtnSuitDetailClose;
        [SerializeField] private UISprite m_SpriteShopCart;
        [SerializeField] private UILabel m_LblShopCart;
		/// <summary>
		/// Upper bound for a wall item's configured height in CheckSetFurniture. It applies to
		/// every room except room 0.
		/// </summary>
		[SerializeField] private float m_RoomMaxHeight = 13;
		/// <summary>
		/// Parts of the code compare this with &gt;= Style and &lt;= Preview, so the enum order of
		/// DecorationState decides which objects show.
		/// </summary>
		DecorationState m_DecorationState;
		List<UI_Cell_Courtyard_Furniture_Title> m_ListTitles;
		/// <summary>
		/// The selected title value. In single mode it is cast to FurnitureShow. In suit mode it is
		/// taken from m_TitleSuitTypes and also passed to RefreshSuitShow as a suit id.
		/// </summary>
		private byte m_SelectTitle = 0;

		List<FurnitureShow> m_TitleTypes = new List<FurnitureShow>();
		List<uint> m_TitleSuitTypes = new List<uint>();

		/// <summary>
		/// Item ids backing the item wrap list. It is null until the first RefreshContentItem, and
		/// a search replaces it with a narrowed copy.
		/// </summary>
		List<uint> m_CurItems = null;
		string m_SingleText;
		string m_DoubleText;
		CourtyardInternalRoom m_Room;
		private bool m_SelfPreview;
		/// <summary>
		/// True lists single furniture and false lists suits. It drives both the title source and
		/// the item source.
		/// </summary>
		bool m_IsSingle = true;
		/// <summary>
		/// Set only when the unsaved-changes prompt from Back is confirmed, so OnSaveRes knows to
		/// leave editing once the server answers.
		/// </summary>
		bool m_IsClickBack;
        /// <summary>
        /// True when no item of the selected suit is unlocked at the current home level. The shop
        /// cart button then shows a tip instead of buying.
        /// </summary>
        bool m_SuitEmptyFur=true;
        FurnitureFilter m_FurnitureFilter;
		FurnitureSort m_FurnitureSort;

		/// <summary>
		/// RefreshSuitShow recomputes only when the id passed differs from this one.
		/// </summary>
		private uint m_SuitSelectId;
		private bool m_SuitSelectShow;
		/// <summary>
		/// Remembers whether the suit panel should be visible, so ShowSuit can restore it after
		/// HideRightBtn has hidden it.
		/// </summary>
		private bool m_SuitPreShow=false;
		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_courtyard_decoration;
		}

		/// <summary>
		/// Wires every button, the popup and both wrap lists once per window instance, and adds
		/// safe-area anchors to the side panels.
		/// </summary>
		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			UIEventListener.Get(m_BtnBack).onClick = OnClickBack;
			UIEventListener.Get(m_BtnPreview).onClick = OnClickPreview;
			UIEventListener.Get(m_BtnFurniture).onClick = OnClickFurniture;
			UIEventListener.Get(m_BtnStyle).onClick = OnClickStyle;
			UIEventListener.Get(m_BtnSaveAll).onClick = OnClickSaveAll;
			UIEventListener.Get(m_BtnRevert).onClick = OnClickRevert;
			UIEventListener.Get(m_BtnClear).onClick = OnClickClear;
			UIEventListener.Get(m_BtnChange).onClick = OnClickChange;
			UIEventListener.Get(m_btn_Help).onClick = (GameObject o) => 
			{
				UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help,UIFlag.none,false,HelpType.HomeFurniture, UIFlag.none);
			};

			UIEventListener.Get(m_BtnFilter).onClick = (GameObject o) =>
			{
				UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_decoration_filter, UIFlag.none,false,new object[] {m_FurnitureFilter,m_FurnitureSort}, UIFlag.none);
			};

            // Buys the selected suit. Purchase type 1 opens the furniture shop for the suit
            // itself. Type 2 looks up the suit's f_ItemID in the purchase config and opens the
            // item buy window with that config's item type. Any other type only shows a tip.
            UIEventListener.Get(m_BtnShopCart).onClick = (GameObject o) => {
                // Checked first, so a suit with nothing unlocked never reaches the config lookup.
                if (m_SuitEmptyFur)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("暂未达到解锁等级"));
                    return;
                }
                var suit = Config_t_home_furniture_suit.Singleton.GetFurnitureSuit(m_SuitSelectId);
                switch (suit.f_PurchaseType)
                {
                    case 1:
                        UI_CourtyardFurnitureShopBuyWnd.Create(new CourtyBuyHelp()
                        {
                            itemID = suit.f_SuitID,
                            itemType = EHomeItemType.EHomeItemType_FurnSuit
                        });
                        break;
                    case 2:
                        var homeFurniture = Config_t_home_purchase.Singleton.GetConfig(suit.f_ItemID);
                        EHomeItemType suitType = (EHomeItemType)homeFurniture.f_ItemType;
                        UI_Courtyard_BuyItemWnd.Create(new CourtyBuyHelp()
                        {
                            itemID = suit.f_ItemID,
                            itemType = suitType,
                            enterShop = true,
                            showCount = 1
                        });
                        break;
                    default:
                        UIMessageMgr.ShowMessageTips(Localization.Get("该套装不可直接整套购买"));
                        break;
                }
            };

			UIEventListener.Get(m_BtnSuitShow.gameObject).onClick = OnClickSuit;
			UIEventListener.Get(m_BtnSuitDetailClose).onClick = OnClickSuit;
			// Picking a room in the popup starts a room switch, and the popup starts at index 0.
			m_PopupFiltrate.OnSelected = OnFiltrateSelected;
			m_PopupFiltrate.m_ChoosePos = 0;
			m_WrapContentHelpType.onInitItem = OnInitializeType;
			m_WrapContentItem.onInitializeItem = OnInitializeItem;

			//安全区适配
			SafeArea.AddComponent(this.transform.Find("Panel_10-11-20/Anchor_LB"), ESafeArea.Left);
			SafeArea.AddComponent(this.transform.Find("Panel_10-11-20/Anchor_TL"), ESafeArea.Left);
			SafeArea.AddComponent(this.transform.Find("Panel_10-11-20/Anchor_CL"), ESafeArea.Left);
			SafeArea.AddComponent(this.transform.Find("Panel_10-11-20/Anchor_TR"), ESafeArea.Right);
			SafeArea.AddComponent(this.transform.Find("Panel_10-11-20/Anchor_CR"), ESafeArea.Right);
			SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_1/Anchor_TL"), ESafeArea.Left);
			SafeArea.AddComponent(this.transform.Find("UI_CommonCurrency/Panel_1/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
		}

		/// <summary>
		/// Each listener added here must be removed with the same name and delegate in
		/// RemoveMessage, or the handlers keep firing while the window is hidden.
		/// </summary>
		public override void RegisterMessage()
		{
			Messenger<int, bool>.AddListener("str_OnFurnitureTitleClick", OnFurnitureTitleClick);
			Messenger<uint>.AddListener("str_OnFurnitureItemClick", OnFurnitureItemClick);
			Messenger<uint>.AddListener("str_OnFurnitureItemDragOut", OnFurnitureItemDragOut);
			Messenger<ModelInfo>.AddListener("str_OnFurnitureUsingClick", OnUsingClick);
			Messenger.AddListener("str_OnFurnitureSaveAndExit", OnSaveAndExit);
			Messenger<byte, bool>.AddListener("str_OnFurnitureSaveRes", OnSaveRes);
			Messenger<List<HomeItemInfo>>.AddListener("str_OnBuyItemRes", OnBuyItemRes);
			Messenger.AddListener("str_OnCloseEditorWnd", OnCloseEditorWnd);
			Messenger<FurnitureType>.AddListener("str_OnFurnitureRevertSpecial", OnRevertSpecial);
			Messenger<bool>.AddListener("str_OnRefreshFurnitureItems", SetFurnitureHideObj);
			Messenger<FurnitureFilter>.AddListener("str_OnFilterToggleClick", OnFilterToggleClick);
			Messenger<FurnitureSort>.AddListener("str_OnSortToggleClick", OnSortToggleClick);
			Messenger<string>.AddListener("str_OnFilterSearchClick", OnFilterSearchClick);
			Messenger.AddListener("str_OnUpdateHomeMagnificence", OnUpdateHomeMaginficence);
		}

		public override void RemoveMessage()
		{
			Messenger<int, bool>.RemoveListener("str_OnFurnitureTitleClick", OnFurnitureTitleClick);
			Messenger<uint>.RemoveListener("str_OnFurnitureItemClick", OnFurnitureItemClick);
			Messenger<uint>.RemoveListener("str_OnFurnitureItemDragOut", OnFurnitureItemDragOut);
			Messenger<ModelInfo>.RemoveListener("str_OnFurnitureUsingClick", OnUsingClick);
			Messenger.RemoveListener("str_OnFurnitureSaveAndExit", OnSaveAndExit);
			Messenger<byte, bool>.RemoveListener("str_OnFurnitureSaveRes", OnSaveRes);
			Messenger<List<HomeItemInfo>>.RemoveListener("str_OnBuyItemRes", OnBuyItemRes);
			Messenger.RemoveListener("str_OnCloseEditorWnd", OnCloseEditorWnd);
			Messenger<FurnitureType>.RemoveListener("str_OnFurnitureRevertSpecial", OnRevertSpecial);
			Messenger<bool>.RemoveListener("str_OnRefreshFurnitureItems", SetFurnitureHideObj);
			Messenger<FurnitureFilter>.RemoveListener("str_OnFilterToggleClick", OnFilterToggleClick);
			Messenger<FurnitureSort>.RemoveListener("str_OnSortToggleClick", OnSortToggleClick);
			Messenger<string>.RemoveListener("str_OnFilterSearchClick", OnFilterSearchClick);
			Messenger.RemoveListener("str_OnUpdateHomeMagnificence", OnUpdateHomeMaginficence);
		}

		/// <summary>
		/// wndData.ExData must be a bool, because the cast throws on anything else. False sends the
		/// window straight into Preview, and true waits in Init.
		/// </summary>
		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			m_Room = (CourtyardInternalRoom)Common.AppInterface.RoomModule.GetRoom();
			m_SelfPreview = (bool)wndData.ExData;
			m_IsSingle = true;
			HideRightBtn();
			// ORs the four flags into whatever filter was left from an earlier showing, so they
			// are switched back on. The sort setting is kept as it was.
			m_FurnitureFilter |= FurnitureFilter.CanBuy | FurnitureFilter.CanNotBuy | FurnitureFilter.CanUse | FurnitureFilter.Unlock;
			m_SingleText = Localization.Get("单件");
			m_DoubleText = Localization.Get("套装");
			m_LblChange.text = m_SingleText;
			m_LblChange.effectStyle = UILabel.Effect.None;
			// Also rebuilds all furniture of the selected room and syncs the dropdown before the
			// editor camera is set up.
			UpdateMagnificence(m_Room.GetSelectRoomId());
			m_PopupFiltrate.UpdateText(m_Room.GetRoomName());
			m_EmptyItems.SetActive(false);
			m_EditorControll.SetCamera(CameraOperationController.MainCamera, transform.GetComponentInParent<Camera>(), m_Room.GetGLMesh());
			if (!m_SelfPreview)
			{
				OnClickPreview(null);
			}
            m_BtnShopCart.SetActive(false);
			// Puts the room into decoration mode, hides the regular courtyard UI and tells
			// ClientRoom the player has entered the courtyard editor action state. OnHideWnd
			// undoes all three.
			m_Room.SetIsDecoration(true);
			Messenger<bool>.Broadcast("IsShowCourtyardUI", false);
            CSingleton<ClientRoom>.Singleton.SendEnterCurActionStateForSingle(eActionRefuseState.CourtyardEditor);

		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
			m_Room.SetIsDecoration(false);
			Messenger<bool>.Broadcast("IsShowCourtyardUI", true);
            CSingleton<ClientRoom>.Singleton.SendExitCurActionStateForSingle();
		}

		public override void OnReadShow()
		{
			base.OnReadShow();
			RefreshDecObj();
		}

		private void OnUpdateHomeMaginficence()
		{
			if (CSingleton<ClientCourtyard>.Singleton.CurHomeInfo != null)
			{
				m_Magnificence.text = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nHomeMagnificence.ToString();
			}
		}

		/// <summary>
		/// With the default false, this hides save, revert, clear, filter and the suit panel. With
		/// true, save and revert show only when common or special furniture changed, and clear
		/// shows only when placed furniture changed.
		/// </summary>
		private void HideRightBtn(bool refreshBtn = false)
		{
			bool showSaveRevert = refreshBtn && HasModify();
			bool clear = refreshBtn && HasModifyFurniture();
			m_BtnSaveAll.SetActive(showSaveRevert);
			m_BtnRevert.SetActive(showSaveRevert);
			m_BtnClear.SetActive(clear);

			m_BtnFilter.SetActive(refreshBtn);
			if (refreshBtn)
			{
				ShowSuit();
			}
			else
			{
				HideSuit();
			}
		}

		/// <summary>
		/// Rebuilds the saved room's furniture and refreshes the panels. If the save failed while
		/// leaving through Back, all changes are reverted first. A pending Back is then finished
		/// with ResetBack, and the flag is cleared on every reply.
		/// </summary>
		private void OnSaveRes(byte roomId, bool saveRes)
		{
			UpdateMagnificence(roomId);
			OnSaveAndExit();
			if (!saveRes && m_IsClickBack)
			{
				OnConfirmRevert();
			}

			if (m_IsClickBack)
			{
				ResetBack();
			}

			m_IsClickBack = false;
		}

		/// <summary>
		/// Recreates all furniture for roomId before reading its magnificence, then points the
		/// dropdown at that room.
		/// </summary>
		private void UpdateMagnificence(byte roomId)
		{
			m_Room.CreateAllFurniture(roomId, false);
			m_Magnificence.text = CSingleton<ClientCourtyard>.Singleton.GetMagnificence(roomId).ToString();
			m_PopupFiltrate.SetSelectIndex(roomId);
			m_PopupFiltrate.UpdateText(m_Room.GetSelectRoomName());
		}
		private void OnFiltrateSelected(int index)
		{
			// The refresh happens only if the handler of "str_OnFiltrateRoomClick" invokes this
			// callback, which keeps the UI in step with the actual room switch.
			Action callback = () =>
			{
				UpdateMagnificence((byte)index);
			};
			Messenger<int, bool, Action>.Broadcast("str_OnFiltrateRoomClick", index, true, callback);
		}

		/// <summary>
		/// Back has three steps. From Style or any later state, it prompts when changes are unsaved
		/// and otherwise resets to Init. From Preview, when the window opened in self-preview, it
		/// returns to Init. Otherwise it clears the room selection and closes the window. When
		/// opened with ExData false, Back in Preview therefore closes the window at once.
		/// </summary>
		private void OnClickBack(GameObject go)
		{
			if (m_DecorationState >= DecorationState.Style)
			{
				if (m_Room.HasChangeCommonAndSpecial())
				{
					UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("当前有家具未保存，确认保存"), OnConfirmBoxOK, OnCancelBoxOK);
				}
				else
				{
					ResetBack();
				}
				return;
			}
			if (m_SelfPreview && m_DecorationState == DecorationState.Preview)
			{
				m_DecorationState = DecorationState.Init;
				RefreshPreviewObj(true);
				return;
			}

			m_Room.ResetSelectRoomId();
			Messenger<bool>.Broadcast("CallDecorationClose", true);
			UIManager.HideUIWnd(m_UIID);
		}

		private void OnConfirmBoxOK()
		{
			// Saving is asynchronous, so the reset waits for OnSaveRes instead of running here.
			m_IsClickBack = true;
			OnConfirmSave();
		}

		private void OnCancelBoxOK()
		{
			// Cancel throws the changes away and leaves editing at once, with no server round
			// trip.
			OnConfirmRevert();
			ResetBack();
		}

		/// <summary>
		/// Returns everything to the Init layout: editor state, single mode, panels, filter
		/// dropdown, camera, editor controller and the whole room scene.
		/// </summary>
		private void ResetBack()
		{
			if (m_DecorationState >= DecorationState.Style)
			{
				// The editor is told to go back to Init only when it was actually in an editing
				// state.
				Messenger<DecorationState>.Broadcast("DecorationEditor", DecorationState.Init);
			}
			m_DecorationState = DecorationState.Init;
			m_IsSingle = true;
			RefreshChange();
			RefreshPreviewObj(true);
			RefreshDecObj();
			ShowBoxFiltrate(true);
			HideRightBtn();
			m_EmptyItems.SetActive(false);
			m_Room.RefreshFurnitureShow(true);
			Messenger<bool>.Broadcast("str_OnShowCamera", false);
			Messenger<bool>.Broadcast("CallDecorationClose", false);
			m_EditorControll.SetActive(false);
			// Picks the camera target from the last selected title. A title above 2 sends
			// FurnitureShow 0 and any other sends 4; for example, m_SelectTitle 3 gives 0.
			FurnitureShow type = (FurnitureShow)(m_SelectTitle > 2 ? 0 : 4);
			Messenger<FurnitureShow, bool>.Broadcast("str_OnCameraMoveToRoomOut", type, false);
			m_Room.GetScene().ShowRoomAll();
			m_Room.RefreshLockDoor();
		}

		private void OnClickPreview(GameObject go)
		{
			m_DecorationState = DecorationState.Preview;
			RefreshPreviewObj(false);
			Messenger<bool>.Broadcast("str_OnCameraControlSetOffsetY", true);
		}

		/// <summary>
		/// The state is set first because RefreshTitle, RefreshDecObj and the final title click all
		/// read it. The click on title 4 then loads the items and shows the right-hand buttons.
		/// </summary>
		private void OnClickFurniture(GameObject go)
		{
			m_DecorationState = DecorationState.Furniture;
			m_IsSingle = true;
			ShowChangeBtn(true);
			RefreshTitle(false);
			RefreshDecObj();
			byte roomId = m_Room.GetSelectRoomId();
			m_Room.GetScene().ShowRoom(roomId, true);
			ShowBoxFiltrate(false);
			m_Room.RefreshFurnitureShow(false, true);
			Messenger<bool>.Broadcast("str_OnShowCamera", true);
			Messenger<DecorationState>.Broadcast("DecorationEditor", m_DecorationState);
			OnFurnitureTitleClick(4, m_IsSingle);
		}

		/// <summary>
		/// Like OnClickFurniture, but it loads style titles, shows the style button instead of the
		/// single/suit switch, hides the shop cart and opens on title 0.
		/// </summary>
		private void OnClickStyle(GameObject go)
		{
			m_DecorationState = DecorationState.Style;
			m_IsSingle = true;
			ShowChangeBtn(false);
			RefreshTitle(true);
			RefreshDecObj();
			ShowBoxFiltrate(false);
			m_Room.GetScene().ShowRoom(m_Room.GetSelectRoomId(), false);
			m_Room.RefreshFurnitureShow(false, true, true);
            m_BtnShopCart.SetActive(false);
			Messenger<bool>.Broadcast("str_OnShowCamera", false);
			Messenger<DecorationState>.Broadcast("DecorationEditor", m_DecorationState);
			OnFurnitureTitleClick(0, m_IsSingle);
		}

		private void ShowChangeBtn(bool show)
		{
			m_BtnChange.SetActive(show);
			m_BtnChangeStyle.SetActive(!show);
		}

		private void ShowBoxFiltrate(bool show)
		{
			m_BoxFiltrate.enabled = show;
			m_Drop.SetActive(show);
		}

		/// <summary>
		/// The titles are reloaded on every call. isStyle affects only the single-item titles, and
		/// m_IsSingle picks which list gives the count. Title cells are created from the prefab
		/// only on the first call and reused after that. Because OnFurnitureTitleClick loops over
		/// m_ListTitles, this must run before the first title click.
		/// </summary>
		private void RefreshTitle(bool isStyle)
		{
            m_TitleTypes = Config_t_home_furniture.Singleton.GetTitles(isStyle);
            m_TitleSuitTypes = Config_t_home_furniture_suit.Singleton.GetListTitles();
            int titleNum = m_IsSingle ? m_TitleTypes.Count : m_TitleSuitTypes.Count;

			if (!m_WrapContentHelpType.WasInitPrefab)
			{
				m_ListTitles = new List<UI_Cell_Courtyard_Furniture_Title>();
				List<GameObject> createList = m_WrapContentHelpType.PrepareCell(m_TitlePrefabs);
				for (int i = 0, max = createList.Count; i < max; i++)
				{
					m_ListTitles.Add(createList[i].GetComponent<UI_Cell_Courtyard_Furniture_Title>());
				}

			}
			m_WrapContentHelpType.SetItemRange(titleNum);
			m_WrapContentHelpType.ResetPanelAndClildPos();
			m_WrapContentHelpType.UpdateAllItem();
		}

		/// <summary>
		/// In the Furniture state, the title value is also treated as a suit id for the suit panel.
		/// In single mode the panel stays hidden, because RefreshSuitShow requires suit mode.
		/// </summary>
		private void OnFurnitureTitleClick(int type, bool isSingle)
		{
			m_SelectTitle = (byte)type;
			for (int i = 0, max = m_ListTitles.Count; i < max; i++)
			{
				m_ListTitles[i].RefreshInfo(m_SelectTitle);
			}

            if (m_DecorationState == DecorationState.Furniture)
            {
                RefreshSuitShow((byte)type);
            }
            RefreshContentItem();
            HideRightBtn(true);
            
			// Only single-item titles 0 to 2 move the camera.
			if (isSingle && m_SelectTitle <= 2)
			{
				Messenger<FurnitureShow, bool>.Broadcast("str_OnCameraMoveToRoomOut", (FurnitureShow)m_SelectTitle, true);
			}
		}
        
		/// <summary> 检查选择的家具能不能用 </summary>
		private bool CheckSetFurniture(uint itemId)
		{
			// Room 0 skips the wall check and goes to the duplicate check. Wall items in any other
			// room are rejected when their height is above m_RoomMaxHeight or their width is above
			// a nonzero room limit. For example, with a limit of 6, a width of 8 fails. A wall
			// item that passes is never checked for duplicates.
			byte roomId = m_Room.GetSelectRoomId();
			if (roomId > 0 && m_Room.IsWall(itemId))
			{
                byte width;
                byte height;
				Config_t_home_furniture.Singleton.GetFurnitureHigh(itemId, out width, out height);
                if (height > m_RoomMaxHeight || (m_WallWidthLimit[roomId] != 0 && width > m_WallWidthLimit[roomId]))
				{
					UIMessageMgr.ShowMessageTips(Localization.Get("此处无法摆放该家具"));
					return false;
				}

			}
			else if (m_Room.CheckSameFurniture(roomId, itemId))
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("你已使用该家具"));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Click and drag both validate the item, hide the panels and ask for a model. The callback
		/// runs once the model exists and opens the editor with the right-hand buttons hidden.
		/// </summary>
		private void OnFurnitureItemClick(uint itemId)
		{
			if (CheckSetFurniture(itemId))
			{
				SetFurnitureHideObj(true);
				Action callback = () =>
				{
					m_EditorControll.Init();
					HideRightBtn();
				};
				Messenger<uint, Action>.Broadcast("str_OnFurnitureCreate", itemId, callback);
			}
		}

		private void OnFurnitureItemDragOut(uint itemId)
		{
			if (CheckSetFurniture(itemId))
			{
				SetFurnitureHideObj(true);
				Action callback = () =>
				{
					m_EditorControll.Init();
					HideRightBtn();
					if (!m_Room.IsStyle(itemId))
					{
						// A dragged item that is not a style item is moved under the cursor. Style
						// items stay where creation put them.
						CreateModelPos();
					}
				};
				Messenger<uint, Action>.Broadcast("str_OnFurnitureCreate", itemId, callback);
			}
		}

		/// <summary>
		/// Reuses the screen depth of the selected model's click node, so the cursor maps to a
		/// world point at the same distance from the camera. The model is moved there and the new
		/// position is broadcast.
		/// </summary>
		private void CreateModelPos()
		{
			ModelNode model = m_Room.GetSelectModel().GetClickNode();
			Vector3 camNearPosScreen = Camera.main.WorldToScreenPoint(model._Pos);
			Vector3 mousePos = Input.mousePosition;
			mousePos.z = camNearPosScreen.z;
			Vector3 realPos = Camera.main.ScreenToWorldPoint(mousePos);
			m_Room.GetSelectModel().UpdatePos(realPos);
			Messenger<ModelInfo, Vector3>.Broadcast("str_OnFurnitureItemDragCreate", m_Room.GetSelectModel(), realPos);
		}

		/// <summary>
		/// A placed model that is not at a fixed position is first taken off and re-placed at its
		/// node position. The editor then opens for it only if the controller is not already
		/// active.
		/// </summary>
		private void OnUsingClick(ModelInfo info)
		{
			if (!info.m_IsFixedPos)
			{
				info.Remove(false);
				info.UpdatePos(info._nodePos);
			}
			if (!m_EditorControll.gameObject.activeInHierarchy)
			{
				m_Room.SetSelectItemId(info.m_ItemCode);
				m_Room.SetModelInfo(info);
				m_Room.RefreshFurnitureShow(false, true, info.m_IsFixedPos, true);
				m_EditorControll.Init(true);
				SetFurnitureHideObj(true);
				HideRightBtn();
			}
		}

		private void RefreshPreviewObj(bool show)
		{
			for (int i = 0, max = m_PreviewHideObj.Length; i < max; i++)
			{
				m_PreviewHideObj[i].SetActive(show);
			}
		}

		/// <summary>
		/// m_DecHideObj shows only in Preview or earlier states, and m_ObjItem only in Style or
		/// later states.
		/// </summary>
		private void RefreshDecObj()
		{
			for (int i = 0, max = m_DecHideObj.Length; i < max; i++)
			{
				m_DecHideObj[i].SetActive(m_DecorationState <= DecorationState.Preview);
			}
			RefreshObjItem(m_DecorationState >= DecorationState.Style);
		}

		private void RefreshObjItem(bool show)
		{
			for (int i = 0, max = m_ObjItem.Length; i < max; i++)
			{
				m_ObjItem[i].SetActive(show);
			}
		}

		/// <summary>
		/// minIndex is used as the data index. Cells past the end of the current title list are
		/// hidden rather than filled.
		/// </summary>
		private void OnInitializeType(GameObject go, int wrapIndex, int minIndex, int maxIndex)
		{
			int count = m_IsSingle ? m_TitleTypes.Count : m_TitleSuitTypes.Count;
			if (minIndex >= count)
			{
				m_ListTitles[wrapIndex].Hide();
				return;
			}
			byte furType = m_IsSingle ? (byte)m_TitleTypes[minIndex] : (byte)m_TitleSuitTypes[minIndex];
			m_ListTitles[wrapIndex].InitInfo(furType, m_IsSingle);
			m_ListTitles[wrapIndex].RefreshInfo(m_SelectTitle);
		}

		private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
		{
			// The guard rejects every index while m_CurItems is null or empty, because maxIndex is
			// -1 then.
			if (m_WrapContentItem.maxIndex >= realIndex && realIndex >= 0 && m_CurItems != null)
			{
				Item_t_home_furniture info = Config_t_home_furniture.Singleton.GetFurnitureInfo(m_CurItems[realIndex]);
				go.name = info.f_ItemID.ToString();
				// Marks an item that matches the room's default wallpaper or floor.
				bool isSameFurniture = m_Room.GetDefault(FurnitureType.Wallpaper) == info.f_ItemID || m_Room.GetDefault(FurnitureType.Floor) == info.f_ItemID;
				int count = m_Room.GetFurnitureCount(m_CurItems[realIndex]);
				// A style item counts as open only when none of it is in use. Any other item is
				// always open.
				bool isOpen = m_Room.IsStyle(info.f_ItemID) ? count == 0 : true;
				// Uses home level 0 when no home info is loaded.
				m_ListItems[wrapIndex].InitInfo(info, CSingleton<ClientCourtyard>.Singleton.CurHomeInfo != null ? CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel : (byte)0,
					count, info.f_Buytimes == 1, isOpen, isSameFurniture);
			}
		}

		private void RefreshContentItem()
		{
            // CurHomeInfo is read without a null check, so home info must be loaded before items
            // are listed.
            byte homelevel = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel;

            // Single mode lists furniture for the title and the selected room. Suit mode lists
            // suit entries for the title and has no room argument.
            m_CurItems = m_IsSingle ?
                Config_t_home_furniture.Singleton.GetFurnitureInfosByType((FurnitureShow)m_SelectTitle, m_FurnitureFilter, m_FurnitureSort, m_Room.GetFurnitureCounts(), m_Room.GetSelectRoomId(), homelevel)
				: Config_t_home_furniture_suit.Singleton.GetListItems(m_SelectTitle, m_FurnitureFilter, m_FurnitureSort, m_Room.GetFurnitureCounts(), homelevel);
			RefreshWrapContentItem();
		}

		/// <summary>
		/// Cells at or past the item count are hidden. For example, 3 items and 8 cells hide cells
		/// 3 to 7. An empty list sets maxIndex to -1 and shows the empty hint.
		/// </summary>
		private void RefreshWrapContentItem()
		{
			m_WrapContentItem.minIndex = 0;
			m_WrapContentItem.maxIndex = m_CurItems.Count - 1;
			m_EmptyItems.SetActive(m_CurItems.Count == 0);
			for (int i = m_CurItems.Count, max = m_ListItems.Count; i < max; i++)
			{
				m_ListItems[i].Hide();
			}
			m_WrapContentItem.ResetChildPositions();
			m_WrapContentItem.UpdateAllItem(true);
		}

		private void OnClickSaveAll(GameObject go)
		{
			UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否保存所有家具"), OnConfirmSave, null);
		}

		/// <summary>
		/// Sends up to two messages for the selected room. Special models go out as
		/// type-to-build-id pairs. Each placed model adds one record at _lastNodeId, which holds
		/// item 0 if it is a fixed-position model in the Remove state and its item code otherwise.
		/// A model in the Move state first adds a record with item 0 at m_NodeId. When both
		/// collections are empty, nothing is sent.
		/// </summary>
		private void OnConfirmSave()
		{
			//保存固定家具
			int count = m_Room.GetSpecialModel().Count;
			if (count > 0)
			{
				List<DBBuildType> typeList = new List<DBBuildType>();
				foreach (var model in m_Room.GetSpecialModel())
				{
					DBBuildType info = new DBBuildType();
					info.m_nBuildType = (byte)model.Key;
					info.m_nBuildId = model.Value;
					typeList.Add(info);
				}
				GameMsg_C2S_ChangeBuildType gmChange = new GameMsg_C2S_ChangeBuildType();
				gmChange.m_nRoomID = m_Room.GetSelectRoomId();
				gmChange.m_ListBuildType = typeList;
				CSingleton<ClientCourtyard>.Singleton.SendChangeHomeBuildingType(gmChange);
			}

			//保存部分家具
			count = m_Room.GetModels().Count;
			if (count > 0)
			{
				//部分家具消息
				GameMsg_C2S_ChangeFurniture gmFurniture = new GameMsg_C2S_ChangeFurniture();
				gmFurniture.m_nRoomID = m_Room.GetSelectRoomId();
				List<DBHomeFurniture> list = new List<DBHomeFurniture>();
				for (int i = 0; i < count; i++)
				{
					ModelInfo model = m_Room.GetModels()[i];
					if (model.modelState == ModelState.Move)
					{
						DBHomeFurniture info = SendFurniture(model.m_RoomIndex, 0, model.m_NodeId, model.m_Rot);
						list.Add(info);
					}
					DBHomeFurniture infoNew = null;
					if (model.m_IsFixedPos && model.modelState == ModelState.Remove)
					{
						infoNew = SendFurniture(model.m_RoomIndex, 0, (ushort)model._lastNodeId, model.m_Rot);
					}
					else
					{
						infoNew = SendFurniture(model.m_RoomIndex, model.m_ItemCode, (ushort)model._lastNodeId, model.m_Rot);
					}

					list.Add(infoNew);
				}
				gmFurniture.m_listInfo = list;
				CSingleton<ClientCourtyard>.Singleton.SendChangeHomeChangeFurniture(gmFurniture);
			}
		}

		/// <summary>
		/// Only builds the record, and the caller adds it to the outgoing list.
		/// </summary>
		private DBHomeFurniture SendFurniture(byte roomId, uint itemId, ushort nodeId, byte rot)
		{
			return new DBHomeFurniture()
			{
				m_nRoomID = roomId,
				m_nFurnitureID = itemId,
				m_nFurniturePos = nodeId,
				m_nFurnitureVec = rot
			};
		}

		/// <summary>
		/// Shared refresh after save, revert and clear. The room's show flags follow whether the
		/// state is Furniture or Style.
		/// </summary>
		private void OnSaveAndExit()
		{
			RefreshDecObj();
			HideRightBtn(true);
			m_WrapContentItem.UpdateAllItem();
			m_Room.RefreshFurnitureShow(false, m_DecorationState == DecorationState.Furniture, m_DecorationState == DecorationState.Style, false);
		}

		private void OnClickRevert(GameObject go)
		{
			UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否还原所有家具"), OnConfirmRevert, null);
		}

		/// <summary>
		/// The revert itself is done by whoever handles "str_OnFurnitureRevertAll". This method
		/// only refreshes the panels afterwards.
		/// </summary>
		private void OnConfirmRevert()
		{
			Messenger.Broadcast("str_OnFurnitureRevertAll");
			OnSaveAndExit();
		}

		private void OnClickClear(GameObject go)
		{
			UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("是否清空所有家具"), OnConfirmClear, null);
		}

		/// <summary>
		/// Clear works the same way, through "str_OnFurnitureClearAll".
		/// </summary>
		private void OnConfirmClear()
		{
			Messenger.Broadcast("str_OnFurnitureClearAll");
			OnSaveAndExit();
		}

		private void OnClickChange(GameObject go)
		{
			m_IsSingle = !m_IsSingle;
			RefreshChange();
		}

		/// <summary>
		/// Restyles the switch for the current mode. Single mode uses a 450-high title clip at y 0,
		/// and suit mode uses a 342-high clip offset by 57. It resets the suit selection to 0,
		/// rebuilds the non-style titles, then selects title 3 in single mode or 1 in suit mode.
		/// The shop cart shows only in suit mode.
		/// </summary>
		private void RefreshChange()
		{
			m_LblChange.text = m_IsSingle ? m_SingleText : m_DoubleText;
			m_LblChange.color = m_IsSingle ? new Color(0.35f, 0.45f, 0.83f) : Color.white;
			m_LblChange.effectStyle = m_IsSingle ? UILabel.Effect.None : UILabel.Effect.Outline8;
			m_SpriteChange[0].spriteName = m_IsSingle ? "btn_select1" : "btn_select2";
			m_SpriteChange[1].spriteName = m_IsSingle ? "btn_exChange1" : "btn_exChange2";
			if (m_IsSingle)
			{
				m_TypePanel.baseClipRegion = new Vector4(0f, 0f, 130, 450); 
			}
			else
			{
				m_TypePanel.baseClipRegion = new Vector4(0f, 57f, 130, 342);
			}

            m_BtnShopCart.SetActive(!m_IsSingle);
			RefreshSuitShow(0);
			RefreshTitle(false);
			OnFurnitureTitleClick(m_IsSingle ? 3 : 1, m_IsSingle);
		}

		/// <summary>
		/// Runs when the editor closes or a special revert finishes. It restores the panels and the
		/// right-hand buttons and refreshes the item cells' counts.
		/// </summary>
		private void OnCloseEditorWnd()
		{
			m_EditorControll.SetActive(false);
			SetFurnitureHideObj(false);
			HideRightBtn(true);
			m_WrapContentItem.UpdateAllItem();
			m_Room.RefreshFurnitureShow(false, m_DecorationState == DecorationState.Furniture, m_DecorationState == DecorationState.Style);
		}

		private bool HasModify()
		{
			return m_Room.HasChangeCommonAndSpecial();
		}

		private bool HasModifyFurniture()
		{
			return m_Room.HasChangeFurniture();
		}

		private void OnBuyItemRes(List<HomeItemInfo> item)
		{
			m_WrapContentItem.UpdateAllItem();
		}

		/// <summary>
		/// Also bound to "str_OnRefreshFurnitureItems". True hides both object groups while an item
		/// is being placed, and false shows them again.
		/// </summary>
		private void SetFurnitureHideObj(bool isSet)
		{
			for (int i = 0, max = m_SetFurnitureHideObj.Length; i < max; i++)
			{
				m_SetFurnitureHideObj[i].SetActive(!isSet);
			}
			RefreshObjItem(!isSet);
		}

		/// <summary>
		/// The room gives back the item id for the reverted type, that item is recreated, and the
		/// editor closes once it exists.
		/// </summary>
		private void OnRevertSpecial(FurnitureType type)
		{
			uint itemId = m_Room.RevertSpecial(type);
			Action callback = () =>
			{
				OnCloseEditorWnd();
			};
			Messenger<uint, Action>.Broadcast("str_OnFurnitureCreate", itemId, callback);
		}

		private void OnFilterToggleClick(FurnitureFilter filter)
		{
			// A repeated filter does not reload the list, but a sort click always does.
			if(m_FurnitureFilter != filter)
			{
				m_FurnitureFilter = filter;
				RefreshContentItem();
			}
		}

		private void OnSortToggleClick(FurnitureSort sort)
		{
			m_FurnitureSort = sort;
			RefreshContentItem();
		}

		/// <summary>
		/// Matches item names by substring, with the standard case-sensitive ordinal Contains.
		/// Because it filters m_CurItems in place, each search narrows the previous result. Empty
		/// text reloads the full list.
		/// </summary>
		private void OnFilterSearchClick(string content)
		{
			if(!string.IsNullOrEmpty(content))
			{
				List<uint> list = new List<uint>();
				foreach(uint id in m_CurItems)
				{
					var item = Config_t_item.Singleton.GetConfig(id);
					if(item.f_Name.Contains(content))
						list.Add(id);
				}

				m_CurItems = list;
				RefreshWrapContentItem();
			}
			else
			{
				RefreshContentItem();
			}
		}

		/// <summary>
		/// Shared by the preview button and the detail close button, so both flip the same flag.
		/// </summary>
		private void OnClickSuit(GameObject go)
		{
			m_SuitSelectShow = !m_SuitSelectShow;
			RefreshSuitDetailShow(m_SuitSelectId, m_SuitSelectShow);
		}

		/// <summary>
		/// Only a change of id recomputes anything, so repeating the same id leaves the panel as it
		/// is. The suit counts as unlocked when any of its items has unlock level 0 or a level no
		/// higher than the home level. For example, with levels 5 and 3 and home level 4, the
		/// second item clears m_SuitEmptyFur.
		/// </summary>
		private void RefreshSuitShow(uint itemId)
		{
			if (m_SuitSelectId != itemId)
			{
				m_SuitSelectId = itemId;                
				var suit = Config_t_home_furniture_suit.Singleton.GetFurnitureSuit(itemId);
				m_SuitPreShow = suit != null && !m_IsSingle;
				m_SuitShow.SetActive(m_SuitPreShow);
                m_SuitEmptyFur = true;
                if (suit != null)
                {
                    var homelevel = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel;

                    var lists = Config_t_home_furniture_suit.Singleton.GetListItem(itemId);
                    for (int j = 0,listsCount=lists.Count; j < listsCount; j++) {
                        Item_t_home_furniture itemInfo = Config_t_home_furniture.Singleton.GetFurnitureInfo(lists[j]);

                        if (itemInfo.f_HomeLevelOfUnlock == 0 || itemInfo.f_HomeLevelOfUnlock <= homelevel)
                        {
                            m_SuitEmptyFur = false;
                            break;
                        }
                    }
                }

                // Suit must be non-null whenever m_SuitPreShow is true, so the short-circuit keeps
                // the f_PurchaseType read safe when no suit matched.
                bool buyActive = m_SuitPreShow && suit.f_PurchaseType != 0&&!m_SuitEmptyFur;
                m_SpriteShopCart.color = buyActive ? Color.white : Color.black;
                m_LblShopCart.effectStyle = buyActive ? UILabel.Effect.Outline8 : UILabel.Effect.None;

				if(m_SuitPreShow)
				{
					m_LblSuitName.text = suit.f_SuitName;
					bool show = m_SuitPreShow && !string.IsNullOrEmpty(suit.f_Show);
					m_BtnSuitShow.gameObject.SetActive(show);
				}
            }
		}

		/// <summary>
		/// The detail texture is loaded from the "Courtyard" group, named by the suit's f_Show,
		/// only when the detail is opened.
		/// </summary>
		private void RefreshSuitDetailShow(uint itemId, bool show)
		{
			m_BtnSuitShow.spriteName = show ? "btn_preview1" : "btn_preview2";
			m_SuitDetailShow.SetActive(show);
			if(show)
			{
				var suit = Config_t_home_furniture_suit.Singleton.GetFurnitureSuit(itemId);
                m_TexSuitDetail.SetMainTexture("Courtyard", suit.f_Show);
			}
		}

		public void HideSuit()
		{
			m_SuitShow.SetActive(false);
		}

		/// <summary>
		/// Restores the visibility RefreshSuitShow last computed, instead of always showing the
		/// panel.
		/// </summary>
		public void ShowSuit()
		{
			m_SuitShow.SetActive(m_SuitPreShow);
		}
	}
}
