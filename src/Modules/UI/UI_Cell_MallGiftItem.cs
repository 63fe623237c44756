/*
 * Displays one prize icon for either the gift-mall window or its preview window, depending on
 * which Show overload is called. The preview overload also shows a guarantee counter when the item
 * is one of the preview data's lucky-draw rewards. Clicking the cell opens item info on whichever
 * owning window was stored. Icons load asynchronously and are released through ClearIcon on
 * re-show, Hide and destroy.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using ClientData;
using Common;

namespace Modules.UI
{
	/// 特定奖品单元格
	public class UI_Cell_MallGiftItem : MonoBehaviour
	{
		[SerializeField]
		private UITextureEx m_TxtBg;

		[SerializeField]
		private UILabel lblValidTime;

		[SerializeField]
		private UITexture txIcon;

		[SerializeField]
		private GameObject MinimumGuarantee;

		[SerializeField]
		private UILabel MinimumGuaranteeLabel;

		private GameObject obj;

		private MainImageAssetItem iconAsset;

		private uint itemID;

		/// <summary>
		/// Only one Show overload sets each owner field, and OnClickItem informs whichever of them
		/// is non-null.
		/// </summary>
		private UI_Mall_Gift mallGiftWnd;
		private UI_Mall_Gift_PreviewWnd previewWnd;
		public GameObject cachedGameObject
		{
			get
			{
				if (obj == null)
					obj = gameObject;
				return obj;
			}
		}

		void Start()
		{
			UIEventListener.Get(cachedGameObject).onClick = OnClickItem;
			if (m_TxtBg != null)
			{
				m_TxtBg.SetMainTexture("CommonTex/", "bg_icon_pink");
			}
		}

		public void Show(GameHelper.RewardItem itemElem ,UI_Mall_Gift mallGift)
		{

			this.mallGiftWnd = mallGift;
			this.itemID = itemElem.ItemID;
			var item = Config_t_item.Singleton.GetConfig(itemElem.ItemID);
			ClearIcon();
			iconAsset = new MainImageAssetItem("ItemIcon/", item.f_IconName);
			// The callback reads the iconAsset field when loading completes, not when Show was
			// called.
			iconAsset.Load(() => { this.txIcon.mainTexture = iconAsset.TexObject; });

			lblValidTime.cachedGameObject.SetActive(false);
			cachedGameObject.SetActive(true);
		}
		public void Show( GameHelper.RewardItem itemElem, UI_Mall_Gift_PreviewWnd mallGift,PreviewData previewData)
		{
			this.previewWnd = mallGift;
			this.itemID = itemElem.ItemID;
			var item = Config_t_item.Singleton.GetConfig(itemElem.ItemID);
			ClearIcon();
			iconAsset = new MainImageAssetItem("ItemIcon/", item.f_IconName);
			iconAsset.Load(() => { this.txIcon.mainTexture = iconAsset.TexObject; });

			lblValidTime.cachedGameObject.SetActive(false);
			cachedGameObject.SetActive(true);
			//显示保底
			if (previewData.f_LuckyDrawRewardId != null && previewData.f_LuckyDrawRewardId.Contains(itemElem.ItemID) )
			{
				MinimumGuarantee.SetActive(true);
				// f_LuckyDrawRewardId and m_LuckyDrawTimes are read as parallel lists: the item's
				// position in the first picks its required count in the second. For example, ID at
				// index 2 with m_LuckyDrawTimes[2] = 50 and m_OpenTime = 12 fills the label as
				// 12/50.
				int index = previewData.f_LuckyDrawRewardId.FindIndex(s => s == itemElem.ItemID);
				uint times = previewData.m_LuckyDrawTimes[index];
				uint openTime = previewData.m_OpenTime;
				MinimumGuaranteeLabel.text = string.Format(Localization.Get("[41487E]保底:[-][bb5511]{0}[-][41487E]/{1}次[-]"), openTime, times);
			}
			else
			{
				MinimumGuarantee.SetActive(false);
			}
		}
		public void Hide()
		{
			if (cachedGameObject.activeSelf)
				cachedGameObject.SetActive(false);
			ClearIcon();
		}

		private void OnDestroy()
		{
			ClearIcon();
		}

		private void ClearIcon()
		{
			if (iconAsset != null)
			{
				iconAsset.Destroy();
				iconAsset = null;
				txIcon.mainTexture = null;
			}
		}

		private void OnClickItem(GameObject go)
		{
			if (mallGiftWnd != null)
			{
				mallGiftWnd.ShowGiftInfo(ClientItemData.CreateItem(itemID) );
			}
			if (previewWnd != null)
			{
				previewWnd.ShowGiftInfo(ClientItemData.CreateItem(itemID));
			}
		}
	}
}
