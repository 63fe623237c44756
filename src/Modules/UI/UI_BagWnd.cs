/*
 * Runs the bag window, which lists the player's items in a paged grid and lets the player try
 * items on a UI character before saving the outfit to the current cloth group. The grid's contents
 * come from a three-level tag bar plus search, rarity, star, dye and attribute filters, and a sort
 * order. OnShowWnd loads the row prefab and the model, then resets the try-on, ride and
 * enter-animation state; OnHideWnd destroys the character and the row assets. Tag and filter
 * changes rebuild _listCurItem through GetCurItem and FilterResult, while search and sort rework
 * the list in place. AddEmptyItem then pads the list to a full page, and RefreshPanel drives the
 * wrap-content rows. Item clicks go to the detail view, try-on, quick resolve or star-up,
 * depending on isQuickResolve and isStarRate, and server results arrive through the listeners
 * paired in RegisterMessage and RemoveMessage.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using NewPlayer;
using UnityEngine;
using JallaRa.Network;
using Utility = JallaRa.Network.Utility;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	/// <summary>
	/// Implements ILittleRedPointable so the red point system can get one marker per tag cell.
	/// Every marker is keyed by the cell GameObject's hash code as a string, the same key used by
	/// OnNewGet and RemoveBagCellFromRedPoint.
	/// </summary>
	public sealed class UI_BagWnd : UIWndBase, ILittleRedPointable
	{
		/// <summary>
		/// Shows the live camera field of view and local y/z every frame; OnShowWnd hides it when
		/// resources load in Minimum mode.
		/// </summary>
		[SerializeField]
		private UILabel m_ValueLabel;

		[SerializeField]
		private UICharacterTextureCtrl m_CharacterCtrl;

		/// <summary>
		/// Each entry pairs a tag button with the filter whose just-got items light its red point;
		/// CheckRedPoint decides which types get a list.
		/// </summary>
		[SerializeField]
		private RedPointTagCells[] m_redPointTagCells;

		/// <summary>
		/// Exposes the star-up panel's chosen item, while SelectSingleID exposes the detail
		/// panel's, so the two selections stay distinct.
		/// </summary>
		public long StarUpSingleID
		{
			get { return upStarWnd.SingleID; }
		}

		public long SelectSingleID => bagItemDetail.SingleID;

		[SerializeField]
		private UI_BagItemDetail bagItemDetail;

		[SerializeField]
		private UISprite m_btnPlayEnterAnim;

		[SerializeField]
		private UISprite m_btnSwithRide;

		#region 退出界面的2个变量

		// 退出界面时的保存和预览界面
		private UI_Bag_SellItem m_SellItemWnd;
		/// <summary>
		/// Set when the exit prompt chose to save; the save result handler then calls GoBack, and
		/// GoBack clears it again.
		/// </summary>
		private bool m_IsCloseSaveImage;
		/// <summary>
		/// Set before entering preview, directly or after a save; ShowBagPreiewUI opens the preview
		/// only while it is true and always clears it.
		/// </summary>
		private bool isEnterPreview;
		#endregion

		// 临时变量，记录点击的物品
		private long oldSingleId;

		/// <summary>
		/// Character built by LoadModel's callback; null before that callback runs and after
		/// OnEnterClothGroupsHandle destroys it.
		/// </summary>
		private UIPlayer _selfCharacter;
		/// <summary>
		/// Horizontal offset last added to the character control for the safe area, kept so the
		/// next OnShowWnd can remove it before applying a new one.
		/// </summary>
		private float m_SafeAreaShift;
		/// <summary>
		/// Row prefab loads started by LoadTagAsset; OnHideWnd destroys each asset and drops the
		/// list.
		/// </summary>
		private List<NGUIAssetItem> m_asset = new List<NGUIAssetItem>();

		/// <summary>
		/// Read only by ClickOnSaveImage, where a non-empty list together with _isRideOn false also
		/// allows a save request.
		/// </summary>
		private List<ClientItemData> dideVehicles = new List<ClientItemData>();

		/// <summary>
		/// 背包格子行
		/// </summary>
		private readonly List<UI_Cell_BagRow> _listBagRow = new List<UI_Cell_BagRow>();

		/// <summary>
		/// 当前标签下的列表数据
		/// </summary>
		private List<ClientItemData> _listCurItem = new List<ClientItemData>();

		/// <summary>
		/// Maps item id to the SingleIDs of permanent copies in the current list; RefreshDicItems
		/// rebuilds it and IsLeftOne compares it with the quick-resolve selection.
		/// </summary>
		private Dictionary<uint, List<long>> dicItems = new Dictionary<uint, List<long>>();

		/// <summary>
		/// 快速分解物品
		/// </summary>
		private bool isQuickResolve;

		/// <summary>
		/// 升星率 是不是显示升星率Cell
		/// </summary>
		private bool isStarRate;

		/// <summary>
		/// Item whose use result is awaited; OnUseItemResHandle reads it for the new-title message
		/// and clears it whatever the result.
		/// </summary>
		private ClientItemData CurrUsingItemData;

		// 当前选择的标签
		private int _curFirstTag = -1;
		/// <summary>
		/// Together with _curFirstTag these hold the tag triple from the last ShowCurrentTypeItem,
		/// which skips the panel reset when the triple and the list length are unchanged.
		/// </summary>
		private int _curSecondTag = -1;
		private int _curThirdTag = -1;

		/// <summary>
		/// List length taken before the latest rebuild, used in that same comparison.
		/// </summary>
		private int _curOldItemCount;

		/// <summary>
		/// Number of cells on one full page of the grid (columns × rows), set in LoadTagAsset;
		/// shorter lists are padded with empty items up to this count.
		/// </summary>
		private int maxCellCount;

		/// <summary>
		/// True while the scroll view is being dragged; row effects stay hidden for that time.
		/// </summary>
		private bool isDragScroll;

		/// <summary>
		/// True while a star-up result animation plays; OnClickItem ignores every click until the
		/// animation callback clears it.
		/// </summary>
		private bool isStarUping;

		// 非真正衣橱的试穿服装
		public BagFittingClothesLogic m_FittingClothes = new BagFittingClothesLogic();

		/// <summary>
		/// Taken from PayLoad on show. When true, dyeing an item that belongs to the equipped cloth
		/// group saves the group at once. It keeps its last value when the window opens without a
		/// payload.
		/// </summary>
		private bool _isRoomEnter;

		[SerializeField]
		private UI_BagTagPos bagTagPos;

		[SerializeField]
		private UIWrapContentHelper wrapContentHelp;

		[SerializeField]
		private UILabel labelCurCloth;

		[SerializeField]
		private UILabel labelMaxCloth;

		[SerializeField]
		private GameObject btnMaxCloth;

		#region 搜索部分
		/// <summary>
		/// Limit passed to CommonFunc.GetStringByLength when a search is submitted.
		/// </summary>
		private int m_SearchMaxLength = 12;

		[SerializeField]
		private GameObject m_BtnSearch;

		[SerializeField]
		private UIInput m_InputSearch;

		[SerializeField]
		private GameObject btnSearchClear;
		#endregion

		#region 魔法变身
		/// <summary>
		/// 开启了魔法变身界面
		/// </summary>
		private bool m_SelectMagic;

		/// <summary>
		/// Popup cells reused across openings and indexed directly by cloth group id, so group ids
		/// must be valid indices into this list.
		/// </summary>
		private List<UI_MagicTransformationThemeCell> m_MagicCellList = new List<UI_MagicTransformationThemeCell>();

		[SerializeField]
		private GameObject m_BtnGoBack;

		/// <summary>
		/// 音乐label
		/// </summary>
		[SerializeField]
		private UILabel labelMusic;

		/// <summary>
		/// 音乐图标
		/// </summary>
		[SerializeField]
		private UISprite sprMusic;

		/// <summary>
		/// 音乐按钮
		/// </summary>
		[SerializeField]
		private GameObject btnMusic;

		[SerializeField]
		private TweenPosition tweenBgm;

		/// <summary>
		/// Id of the song shown last time; RefreshMusicState recomputes the scrolling label only
		/// when the song changes.
		/// </summary>
		private uint oldMusicId;

		/// <summary>
		/// Whether the current song name is wide enough to scroll; while true, the tween runs only
		/// while the BGM plays.
		/// </summary>
		private bool isShowTween;

		[SerializeField]
		private GameObject btnRoot1;

		[SerializeField]
		private GameObject btnChangeBg;

		[SerializeField]
		private GameObject btnPreview;

		[SerializeField]
		private GameObject m_BtnSynthetise;

		[SerializeField]
		private GameObject m_BtnGoMall;

		[SerializeField]
		private UIGrid leftRootGrid;

		[SerializeField]
		private GameObject m_BtnQuickResolve;

		[SerializeField]
		private GameObject m_BtnStarRate;

		/// <summary>
		/// 清空
		/// </summary>
		[SerializeField]
		private GameObject m_BtnClothInit;

		/// <summary>
		/// 撤销
		/// </summary>
		[SerializeField]
		private GameObject m_BtnRevertCloth;

		/// <summary>
		/// 保存
		/// </summary>
		[SerializeField]
		private GameObject m_BtnSaveImage;

		[SerializeField]
		private GameObject m_BtnJumpAnim;

		[SerializeField]
		private GameObject m_BtnClothGroups;

		/// <summary>
		/// 魔法变身按钮
		/// </summary>
		[SerializeField]
		private GameObject m_Magic;

		/// <summary>
		/// 当前魔法变身名字
		/// </summary>
		[SerializeField]
		private UILabel m_LblMagicCurName;

		/// <summary>
		/// popwnd
		/// </summary>
		[SerializeField]
		private GameObject m_MagicPopupList;

		[SerializeField]
		private GameObject m_MagicPopupListClose;

		/// <summary>
		/// 魔法变身Grid
		/// </summary>
		[SerializeField]
		private UIGrid m_MagicGrid;

		/// <summary>
		/// 模板cell
		/// </summary>
		[SerializeField]
		private UI_MagicTransformationThemeCell m_MagicPopupListCell;

		[SerializeField]
		private TweenPosition m_MagicTween;
		#endregion

		#region 筛选
		[SerializeField]
		private UISprite m_BtnFilter;
		#endregion

		#region 排序部分
		[SerializeField]
		private GameObject btnSort, btnSortUp;
		[SerializeField]
		private UILabel labelSort;
		[SerializeField]
		private TweenRotation sortTween;

		/// <summary>
		/// Chosen sort key; FilterResult and RefreshSort apply it together with sortDown.
		/// </summary>
		private eBagGoodsSortType bagSort;
		#endregion

		#region 换背景
		[SerializeField]
		private UI_DressedUpBg dressedUpBg;
		#endregion

		[SerializeField]
		private UI_NewQuickResolve quickResolve;

		[SerializeField]
		private UI_BagUpStarWnd upStarWnd;

		/// <summary>
		/// Refreshes the debug camera readout every frame.
		/// </summary>
		private void Update()
		{
			RefreshText();
		}

		private void RefreshText()
		{
			// The guard keeps this from running in Minimum load mode, where the label is hidden,
			// and before the control has a camera.
			if (Main.resLoadType != ResLoadType.Minimum && m_CharacterCtrl != null && m_CharacterCtrl.m_Ca != null)
			{
				m_ValueLabel.text = string.Format("f_Zoom = {0} y = {1} z = {2}", m_CharacterCtrl.m_Ca.fieldOfView,
					m_CharacterCtrl.m_Ca.transform.localPosition.y, m_CharacterCtrl.m_Ca.transform.localPosition.z);
			}
		}

		/// <summary>
		/// Passes preFlag and hideFlag straight through to UIManager.ShowUISync for the bag window.
		/// </summary>
		public static void Create(UIFlag preFlag, UIFlag hideFlag)
		{
			UIManager.ShowUISync(UIFlag.ui_bag, preFlag, false, hideFlag: hideFlag);
		}
		protected override void SetWndFlag()
		{
			this.m_UIID = UIFlag.ui_bag;
		}
		/// <summary>
		/// Selects the initial tag, then evaluates red points for every tag cell; the argument
		/// given to OnNewGet does not affect the result.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			SetCurrentTagIndex();
			OnNewGet(true);
		}

		public override void ShowPreUI()
		{
			base.ShowPreUI();
		}

		/// <summary>
		/// One-time setup: wrap-content and drag callbacks, every button handler and the default
		/// filter values. It then adds safe-area components with half offset to the left and right
		/// anchors.
		/// </summary>
		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			TagAwake();
			SmallFunctionEvent();
			SafeArea.AddComponent(transform.Find("Panel15/Anchor_CL"), ESafeArea.Left, null, true, ESafeAreaOffset.Half);
			SafeArea.AddComponent(transform.Find("Panel15/Anchor_TL"), ESafeArea.Left, null, true, ESafeAreaOffset.Half);
			SafeArea.AddComponent(transform.Find("Panel15/Anchor_CR"), ESafeArea.Right, null, true, ESafeAreaOffset.Half);
			SafeArea.AddComponent(transform.Find("Panel15/Anchor_BL"), ESafeArea.Left, null, true, ESafeAreaOffset.Half);
		}


		#region 新道具显示小红点
		/// <summary>
		/// Subscribed to ClientItem.NewGetEvent only while the window is shown. CheckRedPoint
		/// overwrites the argument for each cell, so each red point shows whether that cell's own
		/// filtered list holds a just-got item.
		/// </summary>
		private void OnNewGet(bool add)
		{
			foreach (var item in m_redPointTagCells)
			{
				add = CheckRedPoint(item);
				LittleRedPointManager.Singleton.Show(item.gameObject.GetHashCode().ToString(), add);
			}
		}

		/// <summary>
		/// Yields one red point per tag cell, placed at offset (64, 16) on the cell's UIWidget and
		/// keyed by the same hash-code string that OnNewGet uses to show it.
		/// </summary>
		IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
		{
			foreach (var item in m_redPointTagCells)
			{
				yield return new LittleRedPoint(eFuncOpenKey.Bag, item.gameObject.GetComponent<UIWidget>(),
					new Vector3(64, 16), item.gameObject.GetHashCode().ToString());
			}
		}

		/// <summary>
		/// Builds the filtered list matching the cell's type and asks ClientItem whether any
		/// just-got item is in it. Types with no case here (Cloth_All, Cloth_Shoes_Socks,
		/// Vehicle_Single, Vehicle_Double, Vecicle_Multiple) leave the list null and return false,
		/// so those cells never light.
		/// </summary>
		private bool CheckRedPoint(RedPointTagCells redPontCell)
		{
			List<ClientItemData> resPutOnList = null;
			switch (redPontCell.type)
			{
				case RedPointTagCells.Type.SS:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfSSCloth();
					break;
				case RedPointTagCells.Type.Recent:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfRecentGetItem(true);
					break;
				#region 服饰
				case RedPointTagCells.Type.Cloth:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfCloth(NewBagFilter_Cloth.Max);
					break;
				// The Jewelry_Vehicle cell uses the vehicle filter at its Max value, the same way
				// the top-level Cloth, Jewelry and Props cells use Max.
				case RedPointTagCells.Type.Jewelry_Vehicle:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfVehicle(NewBagFilter_Jewelry_Vehicle.Max);
					break;
				case RedPointTagCells.Type.Jewelry:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Max);
					break;
				case RedPointTagCells.Type.Props:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfItem(NewBagFilter_Props.Max);
					break;
				#endregion
				#region 服饰 二级菜单
				case RedPointTagCells.Type.Cloth_Hair:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfCloth(NewBagFilter_Cloth.Hair);
					break;
				case RedPointTagCells.Type.Cloth_Coat:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfCloth(NewBagFilter_Cloth.Coat);
					break;
				case RedPointTagCells.Type.Cloth_Pants:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfCloth(NewBagFilter_Cloth.Pants);
					break;
				case RedPointTagCells.Type.Cloth_AllBody:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfCloth(NewBagFilter_Cloth.AllBody);
					break;
				case RedPointTagCells.Type.Cloth_Shoes:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfCloth(NewBagFilter_Cloth.Shoes);
					break;
				case RedPointTagCells.Type.Cloth_Shoes_Shoes:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfClothShoes(NewBagFilter_Cloth_Shoes.Shoes);
					break;
				case RedPointTagCells.Type.Cloth_Gloves:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfCloth(NewBagFilter_Cloth.Gloves);
					break;
				case RedPointTagCells.Type.Cloth_Star:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfCloth(NewBagFilter_Cloth.Star);
					break;
				#endregion
				#region 首饰 二级菜单
				case RedPointTagCells.Type.Jewelry_Face:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Face);
					break;
				case RedPointTagCells.Type.Jewelry_Wing:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Wings);
					break;
				case RedPointTagCells.Type.Jewelry_head:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Head);
					break;
				// The head, hand, body and special sub-types call GetFilteredBagOfJewelry
				// overloads that take the finer filter enums.
				case RedPointTagCells.Type.Jewelry_head_head:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Head.Head);
					break;
				case RedPointTagCells.Type.Jewelry_head_Finish:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Head.Finish);
					break;
				case RedPointTagCells.Type.Jewelry_Hand:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Hand);
					break;
				case RedPointTagCells.Type.Jewelry_Hand_Hand:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Hand.Hand);
					break;
				case RedPointTagCells.Type.Jewelry_Hand_Ring:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Hand.Ring);
					break;
				case RedPointTagCells.Type.Jewelry_Hand_Bangle:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Hand.Bangle);
					break;
				case RedPointTagCells.Type.Jewelry_Body:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Body);
					break;
				case RedPointTagCells.Type.Jewelry_Body_Skin:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Body.Skin);
					break;
				case RedPointTagCells.Type.Jewelry_Body_Shoulder:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Body.Shoulder);
					break;
				case RedPointTagCells.Type.Jewelry_Body_Necklace:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Body.Necklace);
					break;
				case RedPointTagCells.Type.Jewelry_Body_Tail:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Body.Tail);
					break;
				case RedPointTagCells.Type.Jewelry_Body_Leglet:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Body.Leglet);
					break;
				case RedPointTagCells.Type.Jewelry_Special:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry.Special);
					break;
				case RedPointTagCells.Type.Jewelry_Special_Badge:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Special.Badge);
					break;
				case RedPointTagCells.Type.Jewelry_Special_Track:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Special.Track);
					break;
				case RedPointTagCells.Type.Jewelry_Special_Walk:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Special.Walk);
					break;
				case RedPointTagCells.Type.Jewelry_Special_Run:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Special.Run);
					break;
				case RedPointTagCells.Type.Jewelry_Special_Fly:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(NewBagFilter_Jewelry_Special.Fly);
					break;
				#endregion
				#region 道具 二级菜单
				case RedPointTagCells.Type.Props_Packet:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfItem(NewBagFilter_Props.Package);
					break;
				case RedPointTagCells.Type.Props_Material:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfItem(NewBagFilter_Props.Materials);
					break;
				case RedPointTagCells.Type.Props_Spirit:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfItem(NewBagFilter_Props.Spirit);
					break;
				case RedPointTagCells.Type.Props_Social:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfItem(NewBagFilter_Props.Social);
					break;

				case RedPointTagCells.Type.Props_Other:
					resPutOnList = CSingleton<ClientItem>.Singleton.GetFilteredBagOfItem(NewBagFilter_Props.Other);
					break;
					#endregion

			}
			// Null only when the cell type matched no case above.
			if (resPutOnList == null)
				return false;
			return CSingleton<ClientItem>.Singleton.ContainJustGetItems(resPutOnList);
		}
		#endregion

		#region 消息
		/// <summary>
		/// Each listener added here has a matching RemoveListener in RemoveMessage with the same
		/// name and delegate. The += subscriptions on the ClientItem and ClientPlayer singletons
		/// have matching -= there as well, so both lists must change together or handlers stay
		/// attached after the window is gone.
		/// </summary>
		public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger<ClientItemData>.AddListener("BagWndOnClickTip", OnClickItemBtnTip);
			Messenger<UI_Cell_BagItem>.AddListener("BagWndOnClickItem", OnClickItem);
			Messenger<UI_Cell_BagItem>.AddListener("BagWndOnClickResolve", OnClickItemBtnResolve);
			Messenger<UI_Cell_BagItem>.AddListener("BagWndOnClickPresent", OnClickItemBtnPresent);
			Messenger<byte>.AddListener("OnSellItemRes", OnSellItemResHandle);
			Messenger<bool>.AddListener("OnUseItemRes", OnUseItemResHandle);
			Messenger<bool>.AddListener("UpdateCurrentClothGroupRes", OnUpdateClothGroupResHandle);
			Messenger<ClientItemData>.AddListener("Str_BagDiscolorChange", DiscolorChange);
			Messenger<uint>.AddListener("OnActivatedFlightItemSuc", OnActivateItemSuc);
			Messenger.AddListener("ChangeNickNameResHandle", OnChangeNickNameRes);
			Messenger.AddListener("EnterClothGroups", OnEnterClothGroupsHandle);
			Messenger.AddListener("ExitClothGroups", OnExitClothGroupsHandle);
			Messenger.AddListener("OnResolveClose", OnResolveResClose);
			Messenger.AddListener("OnPresentGiftClose", OnPresentGiftResClose);
			Messenger<byte, string>.AddListener("ClothGroupChangeName", ClothGroupChangeName);
			Messenger<byte, string>.AddListener("UpdateClothNameRes", OnUpdateClothGroupNameRes);
			Messenger<bool, List<uint>>.AddListener("SelectClothGroupRes", OnSelectClothGroup);
			Messenger<bool>.AddListener("UnLockClothGroupRes", OnUnLockClothGroupResHandle);
			Messenger<GameObject>.AddListener("Str_OnClickSaveImage", ClickOnSaveImage);
			Messenger<bool>.AddListener("Str_OnResolveItemResHandle", OnResolveMsgReturn);
			// Also assigns this window's choose callbacks to the tag bar.
			AddTagEvent();
			// 升星
			CSingleton<ClientItem>.Singleton.ActUpStarRate += ActUpStarRate;
			Utility.CSingleton<ClientPlayer>.Singleton.isShowingAnim += isShowEnterAnim;
			CSingleton<ClientItem>.Singleton.ActResolveShow += ActResolveShow;
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<ClientItemData>.RemoveListener("BagWndOnClickTip", OnClickItemBtnTip);
			Messenger<UI_Cell_BagItem>.RemoveListener("BagWndOnClickItem", OnClickItem);
			Messenger<UI_Cell_BagItem>.RemoveListener("BagWndOnClickResolve", OnClickItemBtnResolve);
			Messenger<UI_Cell_BagItem>.RemoveListener("BagWndOnClickPresent", OnClickItemBtnPresent);
			Messenger<byte>.RemoveListener("OnSellItemRes", OnSellItemResHandle);
			Messenger<bool>.RemoveListener("OnUseItemRes", OnUseItemResHandle);
			Messenger<bool>.RemoveListener("UpdateCurrentClothGroupRes", OnUpdateClothGroupResHandle);
			Messenger<ClientItemData>.RemoveListener("Str_BagDiscolorChange", DiscolorChange);
			Messenger<uint>.RemoveListener("OnActivatedFlightItemSuc", OnActivateItemSuc);
			Messenger.RemoveListener("ChangeNickNameResHandle", OnChangeNickNameRes);
			Messenger.RemoveListener("EnterClothGroups", OnEnterClothGroupsHandle);
			Messenger.RemoveListener("ExitClothGroups", OnExitClothGroupsHandle);
			Messenger.RemoveListener("OnResolveClose", OnResolveResClose);
			Messenger.RemoveListener("OnPresentGiftClose", OnPresentGiftResClose);
			Messenger<byte, string>.RemoveListener("ClothGroupChangeName", ClothGroupChangeName);
			Messenger<byte, string>.RemoveListener("UpdateClothNameRes", OnUpdateClothGroupNameRes);
			Messenger<bool, List<uint>>.RemoveListener("SelectClothGroupRes", OnSelectClothGroup);
			Messenger<bool>.RemoveListener("UnLockClothGroupRes", OnUnLockClothGroupResHandle);
			Messenger<GameObject>.RemoveListener("Str_OnClickSaveImage", ClickOnSaveImage);
			Messenger<bool>.RemoveListener("Str_OnResolveItemResHandle", OnResolveMsgReturn);

			RemoveTagEvent();
			// 升星
			CSingleton<ClientItem>.Singleton.ActUpStarRate -= ActUpStarRate;
			Utility.CSingleton<ClientPlayer>.Singleton.isShowingAnim -= isShowEnterAnim;
			CSingleton<ClientItem>.Singleton.ActResolveShow -= ActResolveShow;
		}
		#endregion

		#region 显示试穿角色

		/// <summary>
		/// Starts the row prefab load and the model coroutine; both may finish after OnShowWnd
		/// returns.
		/// </summary>
		private void OnShowWndAsync()
		{
			LoadTagAsset();
			UICoroutine.uiCoroutine.StartCoroutine(LoadModel());
		}

		/// <summary>
		/// Asks GUIModule to build the player model wearing the current cloth group; the callback
		/// sets up the camera, the control target and the ride state. The coroutine itself yields
		/// once after making the request.
		/// </summary>
		private IEnumerator LoadModel()
		{
			Common.AppInterface.GUIModule.ShowUIPlayer(
				Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
				Utility.CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
				result =>
				{
				// Ride visibility is applied only here, after the model exists, using the
				// m_showRide value that InitBtnRideShow set.
				_selfCharacter = result;
				_selfCharacter.CreateRoleCamera();
				m_CharacterCtrl.TargetPlayer = _selfCharacter;
				SetSwitchRideShow();
				InitSwtichRideShow();
				foreach (var clientItemData in _listCurItem)
				{
					clientItemData.IsEquip();   
				}
				_selfCharacter.SetShowRide(!m_showRide);
				_selfCharacter.RefreshCheckCameraFOVValue(!m_showRide);
				},
				Utility.CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, false, true);
			yield return null;
		}


		/// <summary>
		/// Handler for ClientPlayer.isShowingAnim; hides the skip-animation button once a UI
		/// character exists.
		/// </summary>
		private void isShowEnterAnim()
		{
			if (_selfCharacter != null)
			{
				m_BtnJumpAnim.SetActive(false);
			}
		}

		/// <summary>
		/// Order matters here: try-on data is reset before the model and rows load, and the ride
		/// and enter-animation state are set last from the equipped cloth.
		/// </summary>
		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			m_ValueLabel.gameObject.SetActive(Main.resLoadType != ResLoadType.Minimum);

			#region 默认衣服
			m_CurrentEnterAnimItem = null;
			// If ExData is missing or of another type, the cast yields null and _isRoomEnter keeps
			// its previous value.
			UI_BagWnd.PayLoad payData = (wndData as UIWndData).ExData as UI_BagWnd.PayLoad;
			if (payData != null)
			{
				_isRoomEnter = payData.isRoomEnter;
			}
			TagShowWnd();
			FittingClothesInit();
			OnShowWndAsync();
			RefreshMagicCell();
			labelSort.text = Localization.Get("默认");
			// Subscribed here and removed in OnHideWnd, so red points follow new items only while
			// the window is shown.
			CSingleton<ClientItem>.Singleton.NewGetEvent += OnNewGet;
			RefreshMusicState();
			bagItemDetail.InitPos();
			quickResolve.InitUI(this);
			dressedUpBg.Init(CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp, true);
			m_BtnJumpAnim.SetActive(false);
			// Removes the previous shift before applying the new one, so repeated openings do not
			// accumulate. Example: a last shift of 30 and a new offset of 20 subtract 30 and add
			// 20, leaving the control 20 right of its base; an offset of 0 or less leaves it at
			// base with a stored shift of 0.
			float differ = SafeArea.GetSafeAreaOffset(true);
			m_CharacterCtrl.transform.localPosition -= new Vector3(m_SafeAreaShift, 0, 0);
			m_SafeAreaShift = 0;
			if (differ > 0)
			{
				m_CharacterCtrl.transform.localPosition += new Vector3(differ, 0, 0);
				m_SafeAreaShift = differ;
			}
			InitRefreshEnterAnimShow();
			InitBtnRideShow();
			#endregion
		}
		#endregion

		#region 隐藏测试角色
		/// <summary>
		/// Tears down what OnShowWnd built: the UI character and its camera, the try-on data, the
		/// row contents and the row prefab assets. It then clears the just-got markers and the
		/// red-point drives.
		/// </summary>
		public override void OnHideWnd()
		{
			base.OnHideWnd();

			if (_selfCharacter != null)
			{
				Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(_selfCharacter.number);
				_selfCharacter.DestroyRoleCamera();
				GameHelper.HideSelfCharacter(m_CharacterCtrl);
			}

			_listCurItem.Clear();
			m_FittingClothes.CleanData();
			m_CharacterCtrl.TargetPlayer = null;
			if (m_SellItemWnd != null)
			{
				m_SellItemWnd.HideUI();
			}

			for (int i = 0, length = _listBagRow.Count; i < length; ++i)
			{
				_listBagRow[i].HideAllItem();
			}

			// Clearing the selection keeps the next opening from trying to deselect a cell that no
			// longer exists.
			oldSingleId = 0;
			if (m_asset != null)
			{
				for (int i = 0; i < m_asset.Count; ++i)
				{
					m_asset[i].Destroy();
				}

				// The list is dropped only after each of its assets has been destroyed.
				m_asset = null;
			}

			CSingleton<ClientItem>.Singleton.NewGetEvent -= OnNewGet;
			CSingleton<ClientItem>.Singleton.RemoJustGetItemShowed();
			RemoveBagCellFromRedPoint();
			m_CurrentEnterAnimItem = null;
		}

		// 红点移除
		private void RemoveBagCellFromRedPoint()
		{
			// Uses the same hash-code keys that GetLittleRedPoint and OnNewGet use.
			foreach (var item in m_redPointTagCells)
			{
				LittleRedPointManager.Singleton.RemoveEventDrive(item.gameObject.GetHashCode().ToString());
			}
		}

		

		/// <summary>
		/// After the resolve or gift window closes, the current tab is rebuilt without resetting
		/// the panel, so the scroll position stays.
		/// </summary>
		private void OnResolveResClose()
		{
			ShowCurrentTypeItem(false);
		}

		private void OnPresentGiftResClose()
		{
			ShowCurrentTypeItem(false);
		}

		/// <summary>
		/// Hides this window and destroys the UI character while the cloth group editor is open.
		/// OnExitClothGroupsHandle reverses this: it reactivates the window, reloads the model and
		/// re-reads the try-on data.
		/// </summary>
		private void OnEnterClothGroupsHandle()
		{
			CachedGameObject.SetActive(false);
			m_CharacterCtrl.TargetPlayer = null;

			if (_selfCharacter != null)
			{
				Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(_selfCharacter.number);
				_selfCharacter = null;
			}
		}

		private void OnExitClothGroupsHandle()
		{
			CachedGameObject.SetActive(true);
			UICoroutine.uiCoroutine.StartCoroutine(LoadModel());
			FittingClothesInit();
			RefreshClothCell();
		}
		#endregion
		
		#region 请求数据
		/// <summary>
		/// Dresses the existing character in the newly selected group and re-baselines the try-on
		/// data; it does nothing if no character exists.
		/// </summary>
		private void RefreshClothGroup()
		{
			if (_selfCharacter != null)
			{
				_selfCharacter.ChangeAllCostumes(Utility.CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), true);
				FittingClothesInit();
				RefreshClothCell();
			}
		}

		private void OnChangeNickNameRes()
		{
			ShowCurrentTypeItem(false);
		}

		private void OnActivateItemSuc(uint itemID)
		{
			ShowCurrentTypeItem(false);
		}

		/// <summary>
		/// 染色改变
		/// </summary>
		/// <param name="itemData"></param>
		private void DiscolorChange(ClientItemData itemData)
		{
			// Only an item currently being tried on is redrawn with its new colours; the ride is
			// put down again if it is set to hidden.
			if (_selfCharacter != null && m_FittingClothes.IsTryOn(itemData))
			{
				_selfCharacter.PutOnOneCostumesWithDiscolor(itemData);
				if (m_showRide)
					_selfCharacter.model.RideDownVehicle();
			}
			// In room-entry mode, dyeing an item from the equipped group saves the group at once.
			// showUpdateClothNotice is cleared before the broadcast so OnUpdateClothGroupResHandle
			// skips its tip and refresh. That handler sets the flag back to true, hence the second
			// clear, which keeps the next result silent too.
			if (_isRoomEnter)
			{
				if(Utility.CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth().Find(x=>x.SingleID == itemData.SingleID) != null)
				{
					showUpdateClothNotice = false;
					Messenger<bool>.Broadcast("UpdateCurrentClothGroupRes", true);
					showUpdateClothNotice = false;
					Utility.CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(Utility.CSingleton<ClientClothGroups>.Singleton.currentEquipedCloth(), 255);
				}
			}
		}

		/// <summary>
		/// When false, the next UpdateCurrentClothGroupRes is handled without a tip or a refresh;
		/// the handler always resets it to true.
		/// </summary>
		private bool showUpdateClothNotice = true;
		/// <summary>
		/// On a successful save it shows a tip (unless the resolve item view is open) and
		/// re-baselines the try-on data so the saved outfit counts as unchanged. It then leaves the
		/// window if the exit prompt asked to save, clears the detail selection, refreshes the rows
		/// and enters preview if that was pending.
		/// </summary>
		private void OnUpdateClothGroupResHandle(bool result)
		{
			if (result && showUpdateClothNotice)
			{
				if (!Utility.CSingleton<ClientItem>.Singleton.m_OpenResolveItem)
                {
					UIMessageMgr.ShowMessageTipsById(Localization.Get("形象保存成功！"));
				}
				m_FittingClothes.InitData();
				if (m_IsCloseSaveImage)
				{
					GoBack();
				}
				bagItemDetail.ClearSingleID();
				ShowCurrentTypeItem(false);
				ShowBagPreiewUI();
			}
			showUpdateClothNotice = true;
		}

		/// <summary>
		/// 获取出售返还 recv SCItemRes
		/// </summary>
		/// <param name="result"></param>
		private void OnSellItemResHandle(byte result)
		{
			// A non-zero result becomes a localisation key, e.g. 3 gives "ItemError_3"; the list
			// is refreshed only on success.
			if (result != 0)
			{
				Messenger<string>.Broadcast("ShowMsgTipsById", "ItemError_" + result);
				return;
			}

			ShowCurrentTypeItem(false);
		}

		/// <summary>
		/// recv SCItemRes
		/// </summary>
		/// <param name="result"></param>
		private void OnUseItemResHandle(bool result)
		{
			// On success the rows and the detail panel are refreshed; if the used item is a title,
			// the new title name is also shown, looked up by its gene2rdType. The pending item is
			// cleared either way.
			if (result)
			{
				RefreshBagDetailUI();

				if (CurrUsingItemData != null && EGeneID.Title == CurrUsingItemData.GetGeneId())
				{
					GeneData geneData = CurrUsingItemData.GetGeneData();
					if (geneData != null)
					{
						Item_t_title titleConfig = Config_t_title.Singleton.GetConfig((uint)geneData.gene2rdType);

						if (titleConfig != null)
						{
							UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("UseItemGetNewTitle"), titleConfig.f_TitleName));
						}
					}
				}
			}
			CurrUsingItemData = null;
		}

		/// <summary>
		/// Spirit items open the spirit preview with their gene2rdType and perAddExp; every other
		/// item, with or without gene data, opens the item info window.
		/// </summary>
		private void OnClickItemBtnTip(ClientItemData item)
		{
			if (item == null)
			{
				return;
			}

			GeneData geneData = item.GetGeneData();
			if (geneData != null)
			{
				// 精灵的预览界面
				if (geneData.geneId == EGeneID.SpiritId)
				{
					UI_SpiritPreviewWnd.CreateSpiritPreviewWnd((uint)geneData.gene2rdType, (uint)geneData.perAddExp);
					return;
				}

				UI_ItemInfoWnd.Create(item);
				return;
			}
			UI_ItemInfoWnd.Create(item);
		}
		#endregion

		#region Btn 按钮方法
		/// <summary>
		/// 点击查看 Cell_BagItem
		/// </summary>
		/// <param name="id"></param>
		private void OnClickItem(UI_Cell_BagItem cellItem)
		{
			// Clicks are ignored during a star-up animation. Otherwise the previous cell is
			// deselected, then the click is routed by mode (star-up checks, quick-resolve
			// selection, or detail plus try-on), and finally the ride state is re-applied.
			if (isStarUping)
				return;
			ClientItemData item = cellItem.ItemData;

			// An oldSingleId of 0 means nothing is selected; otherwise the row holding the old
			// cell is found and that cell is deselected.
			if (oldSingleId != 0)
			{
				UI_Cell_BagRow cellBagRow = _listBagRow.Find(s => s.CellBag(oldSingleId));
				if (cellBagRow != null)
				{
					cellBagRow.CellBag(oldSingleId).CheckSelect(false);
				}
			}

			// A cell without item data just hides the detail panel.
			if (item == null)
			{
				bagItemDetail.HideUI();
				return;
			}
			// Clicking the selected item again toggles it off: it is deselected, oldSingleId goes
			// back to 0 and the detail panel is not shown again.
			bool isRepeatClick = oldSingleId == cellItem.ItemData.SingleID;

			//升星检测
			bool isCanShow = true;
			if (item.SingleID != oldSingleId)
			{
				if (oldSingleId != 0)
				{
					isCanShow = !(item.SingleID == oldSingleId);
				}
				oldSingleId = item.SingleID;
			}
			uint maxStarUpLevel = Config_t_equip_upgrade_success_rate.Singleton.MaxStarUpLevel;
			// In star-up mode an item must be permanent, equipable and have a non-zero basic score
			// index. An item with HasStarRate below MaxStarUpLevel goes to the star-up panel,
			// whose callback leaves star mode; an item at the cap gets a full-star tip. Items
			// without HasStarRate fall through to the normal flow.
			if (isStarRate)
			{
				if (!item.IsForever || !item.IsEquip() || item.ConfigData.f_BasicScoreIndex == 0)
				{
					upStarWnd.ResetUI();
					UIMessageMgr.ShowMessageTips(Localization.Get("此物品不可升星"));
					return;
				}

				if (item.HasStarRate)
				{
					cellItem.CheckSelect(true);
					if (item.m_nStarRate < maxStarUpLevel)
					{
						upStarWnd.SelectItem(item, () =>
						{
							SetUpStarRate(false);
						});
						return;
					}
					else
					{
						upStarWnd.ResetUI();
						UIMessageMgr.ShowMessageTips(Localization.Get("该物品已升到满星了"));
						return;
					}
				}//升星检测完成
			}

			if (isRepeatClick)
			{
				oldSingleId = 0;
			}

			cellItem.CheckClothEquiped(this);
			cellItem.CheckSelect(!isRepeatClick);

			// In quick-resolve mode a click only adds the item to the resolve list, and only if
			// its decompose product id is non-empty once surrounding quotes are trimmed.
			if (isQuickResolve)
			{
				//加入可分解列表
				if (!string.IsNullOrEmpty(item.ConfigData.f_DecomposeProductID.Trim('"')))
				{
					quickResolve.AddItem(item);
				}
				return;
			}

			if (!isRepeatClick)
			{
				bagItemDetail.ShowUI(cellItem, this);
			}

			// Equipable items are toggled in the try-on set; TryOnCloth reports whether the item
			// was put on or taken off.
			if (item.IsEquip())
			{
				TryClothType type = m_FittingClothes.TryOnCloth(item);
				switch (type)
				{
					case TryClothType.TryOn:
						// isCanShow decides whether this item may become the enter-animation item.
						isCanShow = Utility.CSingleton<ClientPlayer>.Singleton.isPlayEnterAinm(item, true);
						// Items with Type1 0 and Type2 from 30 to 32 play a motion preview instead
						// of dressing the model.
						if(item.ConfigData.f_Type1 == 0 && item.ConfigData.f_Type2 >= 30 && item.ConfigData.f_Type2 <= 32 )
                        {
							_selfCharacter.ShowMotionInMallPreview(item);
						}
						else
                        {
							// The wait window is placed over the character, using the control's x
							// plus its parent's x.
							Vector3 pos = new Vector3(m_CharacterCtrl.transform.localPosition.x + m_CharacterCtrl.transform.parent.localPosition.x, 0, 0);
							UIManager.SingleUIMgr.MsgWaitClothWnd.ShowUI(pos);
							// The handler is declared first so the lambda can unsubscribe itself;
							// the wait window is hidden on the first LoadPutOnFinish only.
							Action act = null;
							act = () =>
							{
								_selfCharacter.model.LoadPutOnFinish -= act;
								UIManager.SingleUIMgr.MsgWaitClothWnd.HideUI();
							};
							_selfCharacter.model.LoadPutOnFinish += act;
							_selfCharacter.PutOnOneCostumesWithDiscolor(item);
							// Putting on a coat, pants, whole-body item or hair drops the current
							// enter-animation item; a new item with a cloth scene config then
							// takes its place when isCanShow allows it.
							if (m_CurrentEnterAnimItem != null)
							{
								if (item.ConfigData.f_Type2 == (byte)ItemCloth_3rdType.Coat
								|| item.ConfigData.f_Type2 == (byte)ItemCloth_3rdType.Pants
								|| item.ConfigData.f_Type2 == (byte)ItemCloth_3rdType.AllBody
								|| item.ConfigData.f_Type2 == (byte)ItemCloth_3rdType.Hair)
									m_CurrentEnterAnimItem = null;
							}
							if (isCanShow && Config_t_cloth_scene.Singleton.GetConfig(item.ItemID) != null)
								m_CurrentEnterAnimItem = item;
						}
						

						break;
					// Taking off the current enter-animation item also clears it.
					case TryClothType.TryOff:
						_selfCharacter.StopMotionPreview();
						_selfCharacter.PutOffOneCostumes(item);
						if (m_CurrentEnterAnimItem != null && m_CurrentEnterAnimItem.ItemID == item.ItemID)
							m_CurrentEnterAnimItem = null;
						break;
				}

				RefreshPlayEnterAnimShow();
				RefreshMagnificent(true);
				// The rows' worn markers are refreshed unless TryOnCloth returned OnlyDebug.
				if (type != TryClothType.OnlyDebug)
				{
					RefreshClothCell();
				}
			}
			// Ride state is re-applied after every click that gets this far, including clicks on
			// non-equipable items: the ride is mounted, then put down again if it is set to
			// hidden.
			DideDown();
			SetSwitchRideShow();
			if (m_showRide)
				_selfCharacter.model.RideDownVehicle();
		}

		/// <summary>
		/// 分解 recv ResultMsgBoxClick
		/// </summary>
		private void OnClickItemBtnResolve(UI_Cell_BagItem item)
		{
			// Items stored in a cloth group need confirmation first, because resolving also
			// removes them from that group.
			if (Utility.CSingleton<ClientClothGroups>.Singleton.IsInClothGroups(item.ItemData.SingleID))
			{
				string des = Localization.Get("此道具保存在魔法变身中，分解后会从魔法变身中消失，要继续吗");
				UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OKAndCancel, "", des, () =>
				{
					ItemResolve(item);	
				});
				return;
			}

			ItemResolve(item);
		}

		private void ItemResolve(UI_Cell_BagItem item)
		{
			// Items flagged NoResolve are ignored without any message.
			if (item.ItemData.NoResolve)
				return;
			m_FittingClothes.IsTryOn(item.ItemData);
			UIManager.ShowUISync(UIFlag.ui_item_resolve, UIFlag.ui_bag, item.ItemData, UIFlag.none);
		}

		private void OnClickItemBtnPresent(UI_Cell_BagItem item)
		{
			// Looks up the present config by item id; Array.Find gives null when no entry matches.
			Item_t_present configData = Array.Find(Config_t_present.Singleton.Array, (Item_t_present p) => p.f_ItemID == item.ItemData.ItemID);
			UI_GiftConfirmWnd.Content data = new UI_GiftConfirmWnd.Content(
				item.Icon, configData,null,null, null);
			UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_confirm_present_gift, UIFlag.ui_bag, true, data, UIFlag.none);
		}

		private void ShowClothScene(ClientItemData itemData)
		{
			// Opens the cloth scene window with the live character, but only when the item has a
			// scene config.
			Item_t_cloth_scene scene = Config_t_cloth_scene.Singleton.GetConfig(itemData.ItemID);
			if (scene != null)
			{
				UI_ClothSceneWnd.Payload payload = new UI_ClothSceneWnd.Payload()
				{
					uiPlayer = _selfCharacter,
					clothSceneItem = scene,
					clientItemData = itemData,
				};
				UIManager.ShowUISync(UIFlag.ui_clothscene, UIFlag.ui_bag, payload, UIFlag.none);
			}
		}

		public void SetQuickResolve(bool isQuickResolve)
		{
			this.isQuickResolve = isQuickResolve;
		}

		/// <summary>
		/// Clears the selection and fully resets the grid, so the rows rebuild with the new star
		/// flag passed in OnInitializeItem.
		/// </summary>
		public void SetUpStarRate(bool value)
		{
			oldSingleId = 0;
			isStarRate = value;
			RefreshPanel(true);
		}
		#endregion

		/// <summary>
		/// 分解或送礼之后 刷新BagDetailUI
		/// </summary>
		public void RefreshBagDetailUI()
		{
			// Rebuilds the tab, then looks up the selected item again; if it is gone, e.g. after
			// being resolved or given away, the detail panel receives null.
			ShowCurrentTypeItem(false);
			ClientItemData itemData = _listCurItem.Find(s => s.SingleID == oldSingleId);
			bagItemDetail.RefreshUI(itemData);
		}

		private void OnResolveMsgReturn(bool result)
		{
			// A failed resolve leaves the quick-resolve list and the rows as they were.
			if (!result)
			{
				return;
			}
			quickResolve.OnResolveMsgReturn();
			RefreshBagDetailUI();
		}

		#region 可以播放进入动画
		/// <summary>
		/// Worn item whose cloth scene can be played; the play button is shown only while this
		/// field is set.
		/// </summary>
		private ClientItemData m_CurrentEnterAnimItem;
		/// <summary>
		/// 刷新可以播放动画
		/// </summary>
		private void InitRefreshEnterAnimShow()
		{
			// Takes the first equipped item that has a cloth scene config. OnShowWnd cleared the
			// field beforehand, so finding none means no play button.
			foreach (ClientItemData item in Utility.CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth())
			{
				if (Config_t_cloth_scene.Singleton.GetConfig(item.ItemID) != null)
				{
					m_CurrentEnterAnimItem = item;
					break;
				}
			}
			RefreshPlayEnterAnimShow();
		}

		private void RefreshPlayEnterAnimShow()
		{
			m_btnPlayEnterAnim.gameObject.SetActive(m_CurrentEnterAnimItem != null);
		}
		/// <summary>
		/// 点击播放服饰的进入动画
		/// </summary>
		/// <param name="go"></param>
		void OnClickBtnPlayEnterAnim(GameObject go)
		{
			if (m_CurrentEnterAnimItem != null)
			{
				ShowClothScene(m_CurrentEnterAnimItem);
			}
		}
		#endregion
		#region 切换坐骑开关
		private bool m_showRide = false;
		/// <summary>
		/// m_showRide true means the ride is hidden (sprite hide_ride). The choice is written to
		/// PlayerPrefs as 1 or 0, and the model and its camera FOV check are told whether the ride
		/// shows.
		/// </summary>
		private void OnClickBtnSwithRide(GameObject go)
		{
			if (m_showRide)
			{
				_selfCharacter.model.RideOnVehicle();
				m_showRide = false;
				m_btnSwithRide.spriteName = "single_ride";
			}
			else
			{
				_selfCharacter.model.RideDownVehicle();
				m_showRide = true;
				m_btnSwithRide.spriteName = "hide_ride";
			}
			PlayerPrefs.SetInt("PlayerRideShowStatue", m_showRide ? 1 : 0);
			if(_selfCharacter != null)
            {
				_selfCharacter.SetShowRide(!m_showRide);
				_selfCharacter.RefreshCheckCameraFOVValue(!m_showRide);
            }
		}
		/// <summary>
		/// 初始化坐骑开关显示状态
		/// </summary>
		private void InitBtnRideShow()
		{
			// Each opening stores 0 and shows the ride again, so a ride hidden during a previous
			// visit does not carry over.
			PlayerPrefs.SetInt("PlayerRideShowStatue", 0);
			m_showRide = false;
			if (m_showRide)
			{
				m_btnSwithRide.spriteName = "hide_ride";
			}
			else
			{
				m_btnSwithRide.spriteName = "single_ride";
			}
			if (_selfCharacter != null)
			{
				_selfCharacter.SetShowRide(!m_showRide);
			}
		}
		/// <summary>
		/// 是否显示坐骑切换摁钮
		/// </summary>
		private void SetSwitchRideShow()
		{
			// The switch button appears only while an item of the Vehicle third type is among the
			// tried-on items.
			if (m_FittingClothes != null && m_FittingClothes.CheckIsTryOnIItemCloth_3rdType(ItemCloth_3rdType.Vehicle))
			{
				m_btnSwithRide.gameObject.SetActive(true);
			}
			else
				m_btnSwithRide.gameObject.SetActive(false);
		}
		/// <summary>
		/// 初始化坐骑的显示状态
		/// </summary>
		private void InitSwtichRideShow()
		{
			// Called from the model callback so the freshly built model matches m_showRide.
			if (m_showRide)
			{
				_selfCharacter.model.RideDownVehicle();
			}else
				_selfCharacter.model.RideOnVehicle();
		}
		#endregion
		#region 逻辑管理

		/// <summary>
		/// 进入界面时设置淘装的数据
		/// </summary>
		private void FittingClothesInit()
		{
			// Called on show, after leaving the group editor, after a group switch, after each
			// save and on revert, so change detection starts from the latest state.
			m_FittingClothes.InitData();
		}

		/// <summary>
		/// Returns false when nothing has changed, so the caller leaves at once. Otherwise it asks
		/// whether to save and returns true to stop the caller. OK saves with m_IsCloseSaveImage
		/// set, so the save result leaves the window; Cancel leaves without saving.
		/// </summary>
		private bool FittingClothesBack()
		{
			if (CheckNoChange())
			{
				return false;
			}

			UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("ItemBag_AskSaveImage"), () =>
			{
				m_IsCloseSaveImage = true;
				ClickOnSaveImage(null);
			}, GoBack);
			return true;
		}

		private bool CheckNoChange()
		{
			return !m_FittingClothes.IsChangeByEquiped();
		}

		public bool IsTryOnByItem(ClientItemData item)
		{
			if (m_FittingClothes != null)
				return m_FittingClothes.IsTryOn(item);
			return false;
		}

		public bool ContainsQuickResolve(long singleId)
		{
			return quickResolve.ContainItem(singleId);
		}

		/// <summary>
		/// True when every permanent copy of this item except this one is already in quick resolve.
		/// Example: dicItems holds 3 permanent copies, and the resolve list holds 2 of them with
		/// ExpiredTime 0 but not this one; 3 - 1 == 2, so the result is true. An id missing from
		/// either dictionary, or a copy already selected, gives false.
		/// </summary>
		public bool IsLeftOne(ClientItemData itemData)
		{
			long singleId = itemData.SingleID;
			uint itemId = itemData.ItemID;
			Dictionary<uint, List<long>> resolveDic = quickResolve.GetItems();
			if (dicItems.ContainsKey(itemId))
			{
				if (!resolveDic.ContainsKey(itemId))
				{
					return false;
				}

				if (resolveDic[itemId].Contains(singleId))
				{
					return false;
				}

				List<long> tmpBag = dicItems[itemId];
				List<long> tmpList = resolveDic[itemId].FindAll(s => CSingleton<ClientItem>.Singleton.GetItemBySingleID(s).ExpiredTime == 0);
				return tmpBag.Count - 1 == tmpList.Count;
			}
			return false;
		}
		#endregion
		/// <summary>
		/// Wires every button once at awake. The handlers are assigned rather than added, so
		/// running this again would replace them instead of doubling them.
		/// </summary>
		private void SmallFunctionEvent()
		{
			btnPreview.SetActive(GameDefine.IsBagPreviewOpen);
			//按钮脚本挂载
			UIEventListener.Get(m_BtnGoBack).onClick = ClickGoBack;
			UIEventListener.Get(btnMusic).onClick = OnClickMusic;
			UIEventListener.Get(btnChangeBg).onClick = OnClickChangeBg;
			UIEventListener.Get(btnPreview).onClick = OnClickPreview;
			UIEventListener.Get(m_BtnSynthetise).onClick = ClickOpenSynthetiseWnd;
			UIEventListener.Get(m_BtnGoMall).onClick = OnClickOpenMallWnd;
			UIEventListener.Get(m_BtnQuickResolve).onClick = OnClickQuickResolve;
			UIEventListener.Get(m_BtnStarRate).onClick = OnClickStarRate;
			UIEventListener.Get(m_BtnClothGroups).onClick = OnClickOpenClothGroupsWnd;
			UIEventListener.Get(m_BtnClothInit).onClick = OnClickInitCloth;
			UIEventListener.Get(m_BtnRevertCloth).onClick = OnClickRevertCloth;
			UIEventListener.Get(m_BtnSaveImage).onClick = ClickOnSaveImage;
			UIEventListener.Get(m_BtnSearch).onClick = OnClickSearch;
			UIEventListener.Get(btnSearchClear).onClick = OnClickSearchClear;
			EventDelegate.Set(m_InputSearch.onSubmit, OnSearchSubmit);
			UIEventListener.Get(m_Magic).onClick = OnClickMagic;
			UIEventListener.Get(m_MagicPopupListClose).onClick = OnClickMagicClose;
			UIEventListener.Get(m_BtnFilter.gameObject).onClick = OnClickFilter;
			UIEventListener.Get(btnSort).onClick = OnClickSort;
			UIEventListener.Get(btnSortUp).onClick = OnClickSortUp;
			UIEventListener.Get(m_BtnJumpAnim).onClick = OnClickJumpAnim;
			UIEventListener.Get(m_btnPlayEnterAnim.gameObject).onClick = OnClickBtnPlayEnterAnim;
			UIEventListener.Get(m_btnSwithRide.gameObject).onClick = OnClickBtnSwithRide;
			//升星开启条件检测
			Item_t_levellock levelLockCfg = Config_t_levellock.Singleton.GetConfig((uint)LevelLockType.OpenLevel);
			// The star-up button is hidden and the left grid repositioned when the role level is
			// below the configured unlock level; without a config the button stays.
			if (levelLockCfg != null)
			{
				if (Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.Level < levelLockCfg.f_UnlockLevel)
				{
					m_BtnStarRate.SetActive(false);
					leftRootGrid.Reposition();
				}
			}
			//初始化搜索条件
			filterParam.rateType = eBagGoodsFilterRateType.Min;
			filterParam.starType = eBagGoodsFilterStarType.Min;
			filterParam.attrType = new List<uint>();
			filterParam.discolorType = false;
		}

		/// <summary>
		/// 刷新所有cell的穿戴状态
		/// </summary>
		private void RefreshClothCell()
		{
			for (int i = 0, length = _listBagRow.Count; i < length; ++i)
			{
				_listBagRow[i].RefreshClothEquipedType(this);
			}
		}
		#region 清空
		/// <summary>
		/// Strips the character, then runs TryOnCloth on each item that CurrentClothDatas still
		/// returns after ResetCurrentCloth and takes each one off the model. The enter-animation
		/// item is cleared and the rows, ride and button are refreshed.
		/// </summary>
		private void OnClickInitCloth(GameObject go)
		{
			m_FittingClothes.ResetCurrentCloth();
			_selfCharacter.PutOffAllCostumes();
			List<ClientItemData> tmpList = m_FittingClothes.CurrentClothDatas();
			foreach (var item in tmpList)
			{
				m_FittingClothes.TryOnCloth(item);
				_selfCharacter.PutOffOneCostumes(item);
			}
			m_CurrentEnterAnimItem = null;
			RefreshClothCell();
			DideDown();
			SetSwitchRideShow();
			RefreshPlayEnterAnimShow();
		}
		#endregion
		#region 撤销
		/// <summary>
		/// Restores the outfit from OriginClothDatas: each item is tried on and drawn with its
		/// colours. The enter-animation item is recomputed with the same slot rules as OnClickItem
		/// but without the isCanShow check, and the try-on data is re-baselined.
		/// </summary>
		private void OnClickRevertCloth(GameObject go)
		{
			m_FittingClothes.ResetCurrentCloth();
			_selfCharacter.PutOffAllCostumes();
			List<ClientItemData> tmpList = m_FittingClothes.OriginClothDatas();

            _selfCharacter.model.PlayIdleAnim();
			foreach (var item in tmpList)
			{
				m_FittingClothes.TryOnCloth(item);
				_selfCharacter.PutOnOneCostumesWithDiscolor(item);
				if (m_CurrentEnterAnimItem != null)
				{
					if (item.ConfigData.f_Type2 == (byte)ItemCloth_3rdType.Coat
					|| item.ConfigData.f_Type2 == (byte)ItemCloth_3rdType.Pants
					|| item.ConfigData.f_Type2 == (byte)ItemCloth_3rdType.AllBody
					|| item.ConfigData.f_Type2 == (byte)ItemCloth_3rdType.Hair)
						m_CurrentEnterAnimItem = null;
				}
				if (Config_t_cloth_scene.Singleton.GetConfig(item.ItemID) != null)
					m_CurrentEnterAnimItem = item;
			}

			m_FittingClothes.InitData();
			RefreshClothCell();
			DideDown();
			if (m_showRide)
				_selfCharacter.RideDownVehicle();
			SetSwitchRideShow();
			RefreshPlayEnterAnimShow();
		}
		#endregion

		#region 退出键
		/// <summary>
		/// Only this direct exit path unloads the bag asset package and unused resources; exits
		/// that go through the save prompt run GoBack alone.
		/// </summary>
		void ClickGoBack(GameObject go)
		{
			if (FittingClothesBack())
			{
				return;
			}
			GoBack();
			UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.EBag);
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// 返回排队界面或者在广场
		/// </summary>
		private void GoBack()
		{
			// Routes by the previous window: the marry lobby returns to room select, the wishing
			// well jumps through CommonFunJump, the pray activity is reopened, and anything else
			// simply closes the bag.
			m_IsCloseSaveImage = false;
			CSingleton<RoomTrackPool>.Singleton.ClearPoolByRoomCheck();
			switch (PreUIID)
			{
				case UIFlag.ui_marry_lobby:
					UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_marry_lobby, UIID, false, hideFlag: UIID);
					break;
				case UIFlag.ui_wishingwell:
					CommonFunJump.Singleton.FunWndSkip(12, UIFlag.ui_world, UIID);
					break;
				//许愿池
				case UIFlag.ui_activity_pray:
					UIManager.ShowUISync(UIFlag.ui_activity_pray);
					UIManager.HideUIWnd(UIID);
					break;
				default:
					Close();
					break;
			}
		}
		#endregion
		/// <summary>
		/// 是否播放摆渡动作
		/// </summary>
		private bool _isRideOn = true;
		/// <summary>
		/// Mounts the ride while _isRideOn is true; otherwise dismounts and lets the character
		/// check whether it can fly.
		/// </summary>
		private void DideDown()
		{

			if (_isRideOn)
			{
				_selfCharacter.RideOnVehicle();
			}
			else
			{
				_selfCharacter.RideDownVehicle();
				_selfCharacter.CheckCanFly();
			}
		}

		#region 搜索OnClick
		/// <summary>
		/// Trims the input to m_SearchMaxLength before searching, so the field then shows the
		/// trimmed text.
		/// </summary>
		private void OnSearchSubmit()
		{
			m_InputSearch.value = CommonFunc.GetStringByLength(m_InputSearch.value, m_SearchMaxLength);
			btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
			OnClickSearch(null);
		}

		void OnClickSearch(GameObject go)
		{
			ShowGoodsByName(m_InputSearch.value);
			btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
		}

		void OnClickSearchClear(GameObject go)
		{
			m_InputSearch.value = "";
			btnSearchClear.SetActive(false);
			ShowGoodsByName("");
		}

		/// <summary>
		/// Searches inside the current list, so a second search narrows the previous result; an
		/// empty query rebuilds the whole tab instead. The result is padded to a full page,
		/// replaces _listCurItem and resets the panel.
		/// </summary>
		public void ShowGoodsByName(string inputValue)
        {
			if (string.IsNullOrEmpty(inputValue))
			{
				ShowCurrentTypeItem(true);
				return;
			}

			List<ClientItemData> lsitGoods = CSingleton<ClientItem>.Singleton.GetItemByItemID(_listCurItem, inputValue);

			// When nothing matches, a message is shown, and the empty result is still padded and
			// shown as a page of blank cells.
			if(lsitGoods is null || lsitGoods.Count == 0)
            {
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("对不起，没有搜索到您想要的物品。"));
			}
			if (_listCurItem == null)
				_listCurItem = new List<ClientItemData>();
			if (lsitGoods.Count < maxCellCount)
			{
				for (int i = lsitGoods.Count; i < maxCellCount; i++)
				{
					lsitGoods.Add(new ClientItemData());
				}
			}
			_curOldItemCount = 0;
			_listCurItem = lsitGoods;
			RefreshDicItems();
			wrapContentHelp.SetItemRange(_listCurItem.Count);
			wrapContentHelp.ResetPanelAndClildPos();
		}

		#endregion


		#region 试穿界面

		/// <summary>
		/// Refuses the save when an expired item is tried on. A request for the current group is
		/// sent only when the try-on set differs from the equipped one, or when the hidden-vehicle
		/// condition holds; otherwise nothing is sent.
		/// </summary>
		void ClickOnSaveImage(GameObject go)
		{
			if (m_FittingClothes.IsHaveOverdue())
			{
				UIMessageMgr.ShowMessageTipsById(Localization.Get("您试穿了过期物品，保存失败！"));
				return;
			}
			if (m_FittingClothes.IsChangeByEquiped() || (!_isRideOn && dideVehicles.Count > 0))
			{
				CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(m_FittingClothes.GetConvertClothGroupInfo(), CSingleton<ClientClothGroups>.Singleton.CurGroupID);
			}
		}


		#endregion

		#region 背景切换

		void OnClickChangeBg(GameObject go)
		{
			SetJumpUIShow(false);
			dressedUpBg.InitData(this);
		}

		/// <summary>
		/// Shows or hides the top button root and the left button column together.
		/// </summary>
		public void BtnShow(bool show)
		{
			btnRoot1.SetActive(show);
			leftRootGrid.gameObject.SetActive(show);
		}
		#endregion

		#region 试穿预览
		/// <summary>
		/// Preview needs a saved outfit: unsaved changes prompt a save, and the preview then opens
		/// from the save result; otherwise it opens right away.
		/// </summary>
		void OnClickPreview(GameObject go)
		{
			if (m_FittingClothes.IsChangeByEquiped())
			{
				UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("[3C7ACF]进入预览界面需要先保存搭配哦！[-]"), () =>
				{
					isEnterPreview = true;
					ClickOnSaveImage(null);
				});
				return;
			}
			else
			{
				isEnterPreview = true;
				ShowBagPreiewUI();
			}
		}

		/// <summary>
		/// 显示试穿预览界面
		/// </summary>
		private void ShowBagPreiewUI()
        {
            // Consumes the flag, so a later save does not open the preview again.
            if (isEnterPreview)
            {
				UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag_preview, PreUIID, false, exData: true, hideFlag: UIID);
				
			}
			isEnterPreview = false;
		}
		#endregion


		#region 合成器

		void ClickOpenSynthetiseWnd(GameObject go)
		{
			OpenSynthetiseWnd();
		}
		#endregion
		#region 魔法变身部分
		static void OnClickOpenClothGroupsWnd(GameObject go)
		{
			UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_magic_translation_theatre, UIFlag.ui_bag);
		}
		#endregion

		void OnClickOpenMallWnd(GameObject go)
		{
			UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall, m_PreUIID, false, hideFlag: UIID);
		}

		/// <summary>
		/// 加入快速分解并打开
		/// </summary>
		/// <param name="itemData"></param>
		private void ActResolveShow(ClientItemData itemData)
        {
			// Raised by ClientItem to add one item and switch straight into quick-resolve mode.
			quickResolve.AddItem(itemData);
			OnClickQuickResolve(null);
		}

		/// <summary>
		/// 快速分解
		/// </summary>
		/// <param name="go"></param>
		void OnClickQuickResolve(GameObject go)
		{
			// Enters quick-resolve mode: the rows are redrawn and the resolve panel is shown, and
			// later item clicks add items instead of trying them on.
			SetQuickResolve(true);
			RefreshPanel(false);
			quickResolve.gameObject.SetActive(true);
		}

		/// <summary>
		/// 升星
		/// </summary>
		/// <param name="go"></param>
		void OnClickStarRate(GameObject go)
		{
			// Star-up mode lasts until the panel's close callback runs, which also releases the
			// click lock.
			SetUpStarRate(true);
			upStarWnd.ShowUI(() =>
			{
				isStarUping = false;
				SetUpStarRate(false);
			});
		}

		/// <summary>
		/// 跳过预览动画
		/// </summary>
		/// <param name="go"></param>
		void OnClickJumpAnim(GameObject go)
		{
			// Stops the motion preview that OnClickItem starts for Type2 30 to 32 items.
			_selfCharacter.StopMotionPreview();
			m_BtnJumpAnim.SetActive(false);
		}

		#region 打开合成器

		/// <summary>
		/// With an item, the synthesis window opens on the DIY tab, filtered to clothing for that
		/// item; without one, it opens with no entry data.
		/// </summary>
		public void OpenSynthetiseWnd(ClientItemData itemData = null)
		{
			SynthesisEnter data = null;
			if (itemData != null)
			{
				data = new SynthesisEnter();
				data.itemData = itemData;
				data.tagType = TagType.DIY;
				data.filterMain = ItemBagFilter_Main.Clothing;
			}
			UI_MagicShopWnd.CreateWnd(data, UIFlag.none, UIFlag.ui_bag);
		}
		#endregion
		#region 魔法变身部分
		/// <summary>
		/// 点击魔法按钮
		/// </summary>
		/// <param name="go"></param>
		void OnClickMagic(GameObject go)
		{
			RefreshMagicShow();
		}


		/// <summary>
		/// 点击关闭按钮
		/// </summary>
		/// <param name="go"></param>
		void OnClickMagicClose(GameObject go)
		{
			RefreshMagicShow();
		}

		/// <summary>
		/// The open and close buttons both toggle the popup, so its state stays in step with
		/// m_SelectMagic.
		/// </summary>
		private void RefreshMagicShow()
		{
			m_SelectMagic = !m_SelectMagic;
			m_MagicPopupList.SetActive(m_SelectMagic);
			m_MagicTween.Play(m_SelectMagic);
		}

		private void RefreshMagicCurName(byte index)
		{
			// groupId is used directly as an index into m_MagicCellList.
			m_LblMagicCurName.text = m_MagicCellList[index].CurName;
		}
		/// <summary>
		/// Reuses existing cells and instantiates more as the number of groups grows, reading group
		/// data by byte keys 0 to Count-1. Each cell's select action closes the popup, updates the
		/// name label and asks ClientClothGroups to switch to that group.
		/// </summary>
		private void RefreshMagicCell()
		{
			Dictionary<byte, ClientClothGroupData> clothGroup = CSingleton<ClientClothGroups>.Singleton.ClothGroups;
			for (byte i = 0; i < clothGroup.Count; ++i)
			{
				UI_MagicTransformationThemeCell cell;
				if (i < m_MagicCellList.Count)
				{
					cell = m_MagicCellList[i];
				}
				else
				{
					cell = m_MagicPopupListCell.Instantiate<UI_MagicTransformationThemeCell>(m_MagicGrid.transform);
					m_MagicCellList.Add(cell);
				}
				cell.Show = true;
				ClientClothGroupData info = clothGroup[i];
				cell.RefreshInfo(info);
				cell.SelectAction = (byte groupId) =>
				{
					RefreshMagicShow();
					RefreshMagicCurName(groupId);
					CSingleton<ClientClothGroups>.Singleton.SelectClothGroup(groupId);
				};
			}
			m_MagicGrid.Reposition();
			RefreshMagicCurName(CSingleton<ClientClothGroups>.Singleton.CurGroupID);
		}

		/// <summary>
		/// A name equal to any cell's current name, including the renamed group's own, is rejected
		/// with a tip; otherwise the rename request goes out and the reply arrives in
		/// OnUpdateClothGroupNameRes.
		/// </summary>
		private void ClothGroupChangeName(byte groupId, string newName)
		{
			bool bOk = false;
			for (int i = 0, length = m_MagicCellList.Count; i < length; ++i)
			{
				if (newName == m_MagicCellList[i].CurName)
				{
					UIMessageMgr.ShowMessageTips(Localization.Get("与其他变身格重名了"));
					bOk = true;
					break;
				}
			}

			if (!bOk)
			{
				// send
				CSingleton<ClientClothGroups>.Singleton.UpDateClothGroupName(newName, groupId);
			}
		}

		private void OnUpdateClothGroupNameRes(byte groupId, string newName)
		{
			m_MagicCellList[groupId].RefreshInfo(CSingleton<ClientClothGroups>.Singleton.ClothGroups[groupId]);
			RefreshMagicCurName(groupId);
		}

		/// <summary>
		/// On success it dresses the character in the new group, refreshes every cell and the name
		/// label, and rebuilds the tab with a panel reset.
		/// </summary>
		private void OnSelectClothGroup(bool res, List<uint> list)
		{
			if (res)
			{
				RefreshClothGroup();
				OnUnLockClothGroupResHandle(true);
				RefreshMagicCurName(CSingleton<ClientClothGroups>.Singleton.CurGroupID);
				ShowCurrentTypeItem(true);
			}
		}


		/// <summary>
		/// Refreshes only the cells already created, reading the group data by the same index.
		/// </summary>
		public void OnUnLockClothGroupResHandle(bool result)
		{
			if (result)
			{
				Dictionary<byte, ClientClothGroupData> clothGroup = CSingleton<ClientClothGroups>.Singleton.ClothGroups;
				for (byte i = 0, length = (byte)m_MagicCellList.Count; i < length; ++i)
				{
					ClientClothGroupData info = clothGroup[i];
					m_MagicCellList[i].RefreshInfo(info);
				}
			}
		}

		#endregion

		#region 筛选
		/// <summary>
		/// Shared with UI_BagFilterWnd; its callbacks write the chosen rarity, star, dye and
		/// attribute values back here before filtering again.
		/// </summary>
		private BagFilterParam filterParam = new BagFilterParam();
		void OnClickFilter(GameObject go)
		{
			filterParam.act = delegate (int rate, int star, bool discolor)
			{
				filterParam.rateType = (eBagGoodsFilterRateType)rate;
				filterParam.starType = (eBagGoodsFilterStarType)star;
				filterParam.discolorType = discolor;
				FilterResult(rate, star, discolor);
			};

			filterParam.actAttr = delegate (List<uint> attr)
			{
				filterParam.attrType = attr;
				FilterResult(attr);
			};

			UI_BagFilterWnd.CreateUI(filterParam);
		}

		/// <summary>
		/// Rebuilds the current tab through GetCurItem, which applies the full filter, then pads
		/// the list and resets the panel. The filter button shows btn_filter only when rate, star
		/// and dye are all cleared.
		/// </summary>
		void FilterResult(int rate, int star, bool discolor)
		{
			GetCurItem(0, 0, 0);
			AddEmptyItem();
			RefreshPanel(true);
			m_BtnFilter.spriteName = (rate == 0 && star == 0 && !discolor) ? "btn_filter" : "btn_filter_select";
		}

		void FilterResult(List<uint> attrList)
		{
			GetCurItem(0, 0, 0);
			AddEmptyItem();
			RefreshPanel(true);
		}

		#endregion

		/// <summary>
		/// Song label positions: the centred default, the scroll start and the scroll end; speed is
		/// the scroll tween's rate in local units per second.
		/// </summary>
		private Vector3 defaultLocalPos = new Vector3(18, 0, 0);
		private Vector3 startLocalPos = new Vector3(90, 0, 0);
		private Vector3 endLocalPos = new Vector3(-56, 0, 0);
		private float speed = 86.8f;

		/// <summary>
		/// Pauses the BGM if it is playing; otherwise resumes it unless the current song has
		/// finished, then redraws the button and the label.
		/// </summary>
		void OnClickMusic(GameObject go)
		{
			AudioSource bgm = AudioManager.GetAudioSource(eAudioChannel.BGM);
			if (bgm.isPlaying)
			{
				AudioManager.PauseBGM();
			}
			else
			{
				if (!CSingleton<ClientMusicPlayer>.Singleton.isOverCurrSong)
				{
					AudioManager.RePlayBGM();
				}
			}
			RefreshMusicState();
		}

		/// <summary>
		/// 刷新背景音乐开关如下：
		/// （1）label是音乐的名字，超过边界就线性运动，否则就固定；
		/// （2）斜杠表示静音开关，点击后切换状态，没有斜杠就是开启。
		/// </summary>
		private void RefreshMusicState()
		{
			AudioSource tmpAS = AudioManager.GetAudioSource(eAudioChannel.BGM);
			sprMusic.spriteName = tmpAS.isPlaying ? "btn_music_1" : "btn_music_2";
			Item_t_music tmpMusic = CSingleton<ClientMusicPlayer>.Singleton.currSongItemData.musicConfig;
			labelMusic.text = tmpMusic.f_Name_old;
			// Layout is recomputed only when the song changes: names wider than 140 scroll from
			// startLocalPos to an end placed width + 140 further left. Example: width 200 gives
			// end x 90 - 200 - 140 = -250 and a duration of 340 / 86.8 ≈ 3.9 s. Narrower names are
			// centred at defaultLocalPos with the tween off.
			if (oldMusicId != tmpMusic.f_MusicId)
			{
				float width = labelMusic.localSize.x;
				if (width > 140)
				{
					isShowTween = true;
					//起点
					labelMusic.pivot = UIWidget.Pivot.Left;
					labelMusic.transform.localPosition = startLocalPos;
					//重置终点
					endLocalPos = new Vector3(startLocalPos.x - width - 140, 0, 0);
					tweenBgm.from = startLocalPos;
					tweenBgm.to = endLocalPos;
					tweenBgm.duration = Mathf.Abs(startLocalPos.x - endLocalPos.x) / speed;

					tweenBgm.ResetToBeginning();
					tweenBgm.PlayForward();
				}
				else
				{
					isShowTween = false;
					tweenBgm.enabled = false;
					labelMusic.pivot = UIWidget.Pivot.Center;
					labelMusic.transform.localPosition = defaultLocalPos;
				}
			}
			else
			{
				// For the same song, a scrolling name pauses and resumes along with the music.
				if (isShowTween)
				{
					tweenBgm.enabled = tmpAS.isPlaying;
				}
			}
			oldMusicId = tmpMusic.f_MusicId;
		}

		#region 排序
		/// <summary>
		/// Sort direction; it is also passed to the Recent tab's own query.
		/// </summary>
		private bool sortDown = true;

		void OnClickSort(GameObject go)
		{
			UI_BagSortWnd.CreateUI(new BagSortParam()
			{
				ToggleIndex = (int)bagSort,
				Act = (int index) =>
				{
					bagSort = (eBagGoodsSortType)index;
					RefreshSort();
				}
			});
		}

		/// <summary>
		/// Flips the direction, rotates the arrow forward or back to match, and sorts again.
		/// </summary>
		void OnClickSortUp(GameObject go)
		{
			sortDown = !sortDown;
			if (sortDown)
			{
				sortTween.PlayReverse();
			}
			else
			{
				sortTween.PlayForward();
			}
			RefreshSort();
		}

		/// <summary>
		/// Sorts the list already shown, including any search result and padding, instead of
		/// rebuilding the tab. The label shows the name of the sort key, or the default name when
		/// the key is neither rarity nor star.
		/// </summary>
		void RefreshSort()
		{
			string str = Localization.Get("默认");
			switch (bagSort)
			{
				case eBagGoodsSortType.Rate:
					str = Localization.Get("稀有度");
					break;
				case eBagGoodsSortType.Star:
					str = Localization.Get("星级");
					break;
			}
			_listCurItem = CSingleton<ClientItem>.Singleton.SortItemByGrid(bagSort, _listCurItem, sortDown);
			AddEmptyItem();
			labelSort.text = str;
			RefreshPanel(true);
		}
		#endregion

		/// <summary>
		/// A non-zero code only resets the panel's rotation. Otherwise clicks are locked while the
		/// result animation plays, and on success the magnificence label and all rows are refreshed
		/// once it ends. ChangeClothResDCW is broadcast for every zero code, whether the star-up
		/// succeeded or not.
		/// </summary>
		private void ActUpStarRate(uint msgCode, long singleId, bool success)
		{
			if (msgCode != 0)
			{
				upStarWnd.ResetRot();
				return;
			}

			ClientItemData itemData = CSingleton<ClientItem>.Singleton.GetItemBySingleID(singleId);
			isStarUping = true;
			upStarWnd.PlayAnim(success, itemData, () =>
			{
				isStarUping = false;
				if (success)
				{
					RefreshMagnificent(false);
					wrapContentHelp.UpdateAllItem();
				}
			});
			Messenger.Broadcast("ChangeClothResDCW");
		}

		#region 换标签系统
		private void SetCurrentTagIndex()
		{
			bagTagPos.SetCurrentTagIndex();
		}

		private void AddTagEvent()
		{
			bagTagPos.AddTagEvent();
			bagTagPos.onChooseTag = OnChooseTag;
			bagTagPos.onChooseCloth = OnChooseCloth;
			bagTagPos.onChooseClothShoes = OnChooseClothShoes;
			bagTagPos.onChooseJewelryVehicle = OnChooseVehicle;
			bagTagPos.onChooseJewelry = OnChooseJewelry;
			bagTagPos.onChooseJewelryHead = OnChooseJewelryHead;
			bagTagPos.onChooseJewelryHand = OnChooseJewelryHand;
			bagTagPos.onChooseJewelryBody = OnChooseJewelryBody;
			bagTagPos.OnChooseJewelrySpecial = OnChooseJewelrySpecial;
			bagTagPos.onChooseProps = OnChooseProps;
		}

		private void RemoveTagEvent()
		{
			bagTagPos.RemoveTagEvent();
		}

		// 启动时已用
		private void TagAwake()
		{
			// Rows are filled by OnInitializeItem, and drag start and end switch the row effects.
			wrapContentHelp.onInitItem = OnInitializeItem;
			UIScrollView view = wrapContentHelp.GetComponentInParent<UIScrollView>();
			view.onDragStarted = ScrollViewDragStart;
			view.onDragFinished = ScrollViewDragEnd;
			bagTagPos.InitPosition();
			UIEventListener.Get(btnMaxCloth).onClick = OnClickMaxCloth;
		}

		/// <summary>
		/// Loads the row prefab only once; PrepareCell clones it into the wrap content, and every
		/// clone carrying UI_Cell_BagRow is kept. maxCellCount is computed right away from
		/// maxColumns × maxRows, e.g. 4 × 5 gives 20, without waiting for the load.
		/// </summary>
		private void LoadTagAsset()
		{
			if (wrapContentHelp.WasInitPrefab)
			{
				return;
			}

			NGUIAssetItem asset = new NGUIAssetItem(UIID, "UI_Cell_Bag_ItemRow");
			m_asset.Add(asset);
			asset.Load(() =>
			{
				GameObject cell = (GameObject)asset.Prefab;
				List<GameObject> list = wrapContentHelp.PrepareCell(cell);
				for (int i = 0, length = list.Count; i < length; ++i)
				{
					UI_Cell_BagRow hero = list[i].GetComponent<UI_Cell_BagRow>();
					if (hero)
					{
						_listBagRow.Add(hero);
					}
				}
			});
			maxCellCount = wrapContentHelp.maxColumns * wrapContentHelp.maxRows;
		}

		private void TagShowWnd()
		{
			CSingleton<ClientItem>.Singleton.InitStarCloth();
			bagTagPos.SetTxTagBg();
		}

		/// <summary>
		/// wrapIndex selects the row object, and minIndex to maxIndex give the slice of
		/// _listCurItem it shows; the current quick-resolve and star flags decide how its cells
		/// draw.
		/// </summary>
		private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
		{
			_listBagRow[wrapIndex].InitData(minIndex, maxIndex, _listCurItem, this, isQuickResolve, isStarRate);
		}

		/// <summary>
		/// Effects are hidden while a drag is in progress and shown again by ScrollViewDragEnd.
		/// </summary>
		private void ScrollViewDragStart()
		{
			isDragScroll = true;
			for (int i = 0, length = _listBagRow.Count; i < length; ++i)
			{
				_listBagRow[i].ShowEffect(!isDragScroll);
			}
		}

		private void ScrollViewDragEnd()
		{
			isDragScroll = false;
			for (int i = 0, length = _listBagRow.Count; i < length; ++i)
			{
				_listBagRow[i].ShowEffect(!isDragScroll);
			}
		}


		/// <summary>
		/// Choosing a main tag, or the cloth or jewelry sub-tag, first repositions the tag bar; the
		/// other choices only rebuild the list.
		/// </summary>
		private void OnChooseTag()
		{
			bagTagPos.TagMainPos();
			ShowCurrentTypeItem(true);
		}

		private void OnChooseCloth()
		{
			bagTagPos.TagShoesPos();
			ShowCurrentTypeItem(true);
		}

		private void OnChooseClothShoes()
		{
			ShowCurrentTypeItem(true);
		}

		private void OnChooseVehicle()
		{
			ShowCurrentTypeItem(true);
		}
		private void OnChooseJewelry()
		{
			bagTagPos.TagJewelryPos();
			ShowCurrentTypeItem(true);
		}

		private void OnChooseProps()
		{
			ShowCurrentTypeItem(true);
		}

		private void OnChooseJewelryHead()
		{
			ShowCurrentTypeItem(true);
		}

		private void OnChooseJewelryHand()
		{
			ShowCurrentTypeItem(true);
		}
		private void OnChooseJewelryBody()
		{
			ShowCurrentTypeItem(true);
		}

		private void OnChooseJewelrySpecial()
		{
			ShowCurrentTypeItem(true);
		}

		/// <summary>
		/// Rebuilds the list for the chosen tags. A requested reset is cancelled when the tag
		/// triple matches the last one and the new length before padding equals the previous length
		/// with padding, so an unchanged tab keeps its scroll position.
		/// </summary>
		public void ShowCurrentTypeItem(bool isResetPanel)
		{
			if (_listCurItem == null)
				_listCurItem = new List<ClientItemData>();
			_curOldItemCount = _listCurItem.Count;
			int firstTag = 0;
			int secondTag = 0;
			int thirdTag = 0;

			(firstTag, secondTag, thirdTag) = GetCurItem(firstTag, secondTag, thirdTag);

			if (_curFirstTag == firstTag && _curSecondTag == secondTag && _curThirdTag == thirdTag
				&& _curOldItemCount == _listCurItem.Count)
			{
				isResetPanel = false;
			}
			_curFirstTag = firstTag;
			_curSecondTag = secondTag;
			_curThirdTag = thirdTag;
			// Padding is added after the comparison, so the check sees the unpadded count.
			AddEmptyItem();
			RefreshPanel(isResetPanel);
			RefreshMagnificent(false);
		}

		/// <summary>
		/// true 重设，false刷新
		/// </summary>
		/// <param name="isResetPanel"></param>
		public void RefreshPanel(bool isResetPanel)
		{
			// A reset sets the wrap range to the list length and repositions the panel and rows;
			// otherwise the rows are just redrawn in place.
			if (isResetPanel)
			{
				wrapContentHelp.SetItemRange(_listCurItem.Count);
				wrapContentHelp.ResetPanelAndClildPos();
			}
			else
			{
				wrapContentHelp.UpdateAllItem();
			}
		}

		/// <summary>
		/// Pads the list with blank ClientItemData up to one full page, so a short list still fills
		/// the grid. Example: 7 items with a maxCellCount of 20 get 13 blanks appended; 25 items
		/// get none.
		/// </summary>
		private void AddEmptyItem()
		{
			if (_listCurItem.Count < maxCellCount)
			{
				for (int i = _listCurItem.Count; i < maxCellCount; i++)
				{
					_listCurItem.Add(new ClientItemData());
				}
			}
		}


		/// <summary>
		/// 显示面板下的数字
		/// </summary>
		/// <param name="autoRefresh"></param>
		private void RefreshMagnificent(bool autoRefresh)
		{
			// With autoRefresh, the current value is the sum of ClothStarMagnificence over the
			// permanent items in the try-on set; otherwise the saved value from RoleInfo is shown.
			// The maximum always comes from RoleInfo.
			if (autoRefresh)
			{
				Dictionary<byte, uint> curClothType = new Dictionary<byte, uint>();
				List<ClientItemData> curCloth = m_FittingClothes.CurrentClothDatas();
				uint curMagnificence = 0;
				foreach (ClientItemData item in curCloth)
				{
					if (item.IsForever)
					{
						curMagnificence += item.ClothStarMagnificence;
					}
					curClothType.Add((byte)item.ConfigData.f_Type2, item.ItemID);

				}

				labelCurCloth.text = curMagnificence.ToString();
			}
			else
			{
				labelCurCloth.text = Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.CurClothMagnificence.ToString();
			}

			labelMaxCloth.text = Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.MaxClothMagnificence.ToString();
		}

		/// <summary>
		/// Replaces _listCurItem with the list for the current tags, then filters and sorts it. It
		/// returns the tag triple: Cloth/Hair gives (Cloth, Hair, -1), Cloth/Shoes gives (Cloth,
		/// Shoes, the current shoe type), and SS and Recent keep the caller's second and third
		/// values.
		/// </summary>
		private (int, int, int) GetCurItem(int firstTag, int secondTag, int thirdTag)
		{
			firstTag = (int)bagTagPos.curMainType;
			switch (bagTagPos.curMainType)
			{
				case NewBagFilter_Main.SS:
					_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfSSCloth();
					break;
				#region 服饰
				case NewBagFilter_Main.Cloth:
					secondTag = (int)bagTagPos.curClothingType;
					thirdTag = -1;
					_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfCloth(bagTagPos.curClothingType);
					// Shoes narrows the cloth list again by shoe sub-type.
					if (bagTagPos.curClothingType == NewBagFilter_Cloth.Shoes)
					{
						thirdTag = (int)bagTagPos.curClothShoesType;
						_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfClothShoes(_listCurItem, bagTagPos.curClothShoesType);
					}
					break;
				case NewBagFilter_Main.Recent:
					_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfRecentGetItem(sortDown);
					break;
				#endregion
				#region 首饰
				case NewBagFilter_Main.Jewelry:
					secondTag = (int)bagTagPos.curJewelryType;
					thirdTag = -1;
					_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(bagTagPos.curJewelryType);
					// Vehicle, head, hand, body and special narrow the jewelry list again by their
					// sub-type; other jewelry types keep the first list.
					switch (bagTagPos.curJewelryType)
					{
						case NewBagFilter_Jewelry.Vehicle:
							thirdTag = (int)bagTagPos.curJewelryVehicleType;
							_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfVehicle(_listCurItem, bagTagPos.curJewelryVehicleType);
							break;
						case NewBagFilter_Jewelry.Head:
							thirdTag = (int)bagTagPos.curJewelryHeadType;
							_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(_listCurItem, bagTagPos.curJewelryHeadType);
							break;
						case NewBagFilter_Jewelry.Hand:
							thirdTag = (int)bagTagPos.curJewelryHandType;
							_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(_listCurItem, bagTagPos.curJewelryHandType);
							break;
						case NewBagFilter_Jewelry.Body:
							thirdTag = (int)bagTagPos.curJewelryBodyType;
							_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(_listCurItem, bagTagPos.curJewelryBodyType);
							break;
						case NewBagFilter_Jewelry.Special:
							thirdTag = (int)bagTagPos.curJewelrySpecialType;
							_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfJewelry(_listCurItem, bagTagPos.curJewelrySpecialType);
							break;
						default:
							break;
					}
					break;
				#endregion
				#region 道具
				// Props has no third level, so the caller's thirdTag is kept.
				case NewBagFilter_Main.Props:
					secondTag = (int)bagTagPos.curPropsType;
					_listCurItem = CSingleton<ClientItem>.Singleton.GetFilteredBagOfItem(bagTagPos.curPropsType);
					break;
				#endregion
			}
			FilterResult();
			return (firstTag, secondTag, thirdTag);
		}

		/// <summary>
		/// 总筛选
		/// </summary>
		private void FilterResult()
		{
			//稀有度
			List<int> listRate = new List<int>();
			// Bit i of rateType selects label type 6 - i, for i from 0 to 5; e.g. rateType 5 sets
			// bits 0 and 2 and keeps label types 6 and 4.
			for (int i = 0; i < 6; i++)
			{
				int tmpV = (int)Mathf.Pow(2, i);
				if (((int)filterParam.rateType & tmpV) == tmpV)
				{
					listRate.Add(6 - i);
				}
			}
			//星级  
			List<int> listStar = new List<int>();
			// Bit i of starType selects star level i, for i from 0 to 10; e.g. starType 6 keeps
			// stars 1 and 2.
			for (int i = 0; i < 11; i++)
			{
				int tmpV = (int)Mathf.Pow(2, i);
				if (((int)filterParam.starType & tmpV) == tmpV)
				{
					listStar.Add(i);
				}
			}
			//属性
			List<uint> listAttr = filterParam.attrType;

			// An item must match the rarity set alone, the star set alone, or both when both are
			// set; with no bits set the list is left unfiltered. Every active filter drops entries
			// whose SingleID is 0, and AddEmptyItem re-adds blanks later.
			if (listRate.Count > 0 && listStar.Count == 0)//稀有度
			{
				_listCurItem = _listCurItem.FindAll((ClientItemData s) =>
				{
					return s.SingleID != 0 && (listRate.Contains(s.ConfigData.f_LabelType));
				});
			}
			else if (listRate.Count == 0 && listStar.Count > 0)//星级
			{
				_listCurItem = _listCurItem.FindAll((ClientItemData s) =>
				{
					return s.SingleID != 0 && (listStar.Contains(s.m_nStarRate));
				});
			}
			else if (listRate.Count >= 0 && listStar.Count > 0)//稀有度+星级
			{
				_listCurItem = _listCurItem.FindAll((ClientItemData s) =>
				{
					return s.SingleID != 0 && (listRate.Contains(s.ConfigData.f_LabelType) && listStar.Contains(s.m_nStarRate));
				});
			}

			// The dye filter applies only when it is switched on, and then keeps only dyeable
			// items.
			if (filterParam.discolorType)
			{
				_listCurItem = _listCurItem.FindAll((ClientItemData s) =>
				{
					return s.SingleID != 0 && s.canDiscolor == filterParam.discolorType;
				});
			}


			//属性
			if (listAttr.Count > 0)
			{
				// Every chosen attribute must appear in the item's equip config, and items without
				// an equip config are dropped.
				_listCurItem = _listCurItem.FindAll((ClientItemData s) =>
				{
					if (s.SingleID != 0)
					{
						for (int i = 0; i < listAttr.Count; ++i)
						{
							if (Config_t_equip.Singleton.GetConfig(s.ItemID) == null)
								return false;

							if (!Config_t_equip.Singleton.GetConfig(s.ItemID).Attribute.Contains((int)listAttr[i]))
							{
								return false;
							}
						}
						return true;
					}
					return false;
				});
			}

			// The Recent tab keeps the order from its own query.
			if (bagTagPos.curMainType != NewBagFilter_Main.Recent)
			{
				_listCurItem = CSingleton<ClientItem>.Singleton.SortItemByGrid(bagSort, _listCurItem, sortDown);
			}

			RefreshDicItems();
		}

		/// <summary>
		/// Rebuilds the id-to-SingleID map from the current list, skipping non-permanent items and
		/// duplicate SingleIDs; IsLeftOne relies on this map.
		/// </summary>
		private void RefreshDicItems()
		{
			dicItems.Clear();
			foreach (ClientItemData itemData in _listCurItem)
			{
				if (!itemData.IsForever)
				{
					continue;
				}
				if (!dicItems.ContainsKey(itemData.ItemID))
				{
					dicItems.Add(itemData.ItemID, new List<long>());
				}
				if (!dicItems[itemData.ItemID].Contains(itemData.SingleID))
				{
					dicItems[itemData.ItemID].Add(itemData.SingleID);
				}
			}
		}
		#endregion
		#region 点击显示最多衣服
		/// <summary>
		/// Builds preview items from each value of the role's MapMaxClothType and opens the
		/// max-magnificence preview with the model id and the maximum value.
		/// </summary>
		private void OnClickMaxCloth(GameObject go)
		{
			RoleInfoData data = Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo;
			List<ClientItemData> clientItems = new List<ClientItemData>();
			foreach (var item in data.MapMaxClothType)
			{
				clientItems.Add(ClientItemData.CreateItem(item.Value));
			}


			UI_PreviewMaxClothWnd.CreateUI(new PreviewClothParam()
			{
				modelId = data.ModelID,
				maxValue = data.MaxClothMagnificence,
				clientItems = clientItems,
			});
		}
		#endregion
		#region 关闭

		#region UI_BagWnd.RedPointTagCells
		/// <summary>
		/// Inspector pair of a tag button and the type that CheckRedPoint maps to a bag list.
		/// </summary>
		[Serializable]
		public struct RedPointTagCells
		{
			public GameObject gameObject;
			public Type type;

			public enum Type
			{
				Cloth_All,

				Cloth_Hair,
				Cloth_Coat,
				Cloth_Pants,
				Cloth_AllBody,
				Cloth_Shoes,
				Cloth_Shoes_Shoes,
				Cloth_Shoes_Socks,
				Cloth_Gloves,
				Cloth_Star,

				Jewelry_Vehicle,
				Vehicle_Single,
				Vehicle_Double,
				Vecicle_Multiple,
				Jewelry_Face,
				Jewelry_Wing,
				Jewelry_head,
				Jewelry_head_head,
				Jewelry_head_Finish,
				Jewelry_Hand,
				Jewelry_Hand_Hand,
				Jewelry_Hand_Ring,
				Jewelry_Hand_Bangle,
				Jewelry_Body,
				Jewelry_Body_Skin,
				Jewelry_Body_Shoulder,
				Jewelry_Body_Necklace,
				Jewelry_Body_Tail,
				Jewelry_Body_Leglet,
				Jewelry_Special,
				Jewelry_Special_Badge,
				Jewelry_Special_Track,
				Jewelry_Special_Walk,
				Jewelry_Special_Run,
				Jewelry_Special_Fly,

				Props_Packet,
				Props_Material,
				Props_Spirit,
				Props_Social,
				Props_Other,

				SS,
				Recent,

				Cloth,
				Jewelry,
				Props,
			}
		}

		#endregion
		#endregion

		#region 打开背包传入参数
		/// <summary>
		/// Passed as ExData when the bag is opened; isRoomEnter turns on the immediate group save
		/// after dyeing.
		/// </summary>
		public class PayLoad
		{
			public bool isRoomEnter;
		}
		#endregion
	}
}
