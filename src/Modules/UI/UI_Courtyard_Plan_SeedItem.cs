/*
 * Shows one seed or other home item in the courtyard planting list, with its name, icon, owned
 * count, a buy button and a selection frame. Init loads the item's config and lock state, then
 * calls OnItemUpdate, which refreshes the count, the buy button and the frame. Every cell listens
 * to the shared "OnItemUpdate" broadcast, so a click that writes the static
 * UI_Plant_ShowSeed.ChooseingID repaints all cells at once. OnDestroy releases the icon asset and
 * removes the listener that Awake added.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI{
    public class UI_Courtyard_Plan_SeedItem : MonoBehaviour
	{
		[SerializeField]UISprite m_Obj_BG;                  //按钮背景
		[SerializeField]UITexture m_TexIcon;                //图标显示
		[SerializeField]UILabel m_LabelName;                   //种子名称
		[SerializeField]UILabel m_LabelCount;                  //种子数量
		[SerializeField]GameObject m_BtnBuy;                //购买按钮
		[SerializeField]GameObject m_Btn_Tip;				//buff Tip按钮
		[SerializeField]GameObject m_Obj_ChooseCell;        //选择框

		/// <summary>
		/// When true, lock checks and purchases use EHomeItemType_Seed; when false, they use
		/// EHomeItemType_Feri.
		/// </summary>
		private bool m_IsSeed = true;   //种子， 非种子即为道具
		/// <summary>
		/// Starts true and is then set by Init; a locked entry is tinted black and never shows the
		/// buy button.
		/// </summary>
		private bool isLock = true;
		private MainImageAssetItem IconAsset;

		private uint m_CurID;

		void Awake()
		{
			UIEventListener.Get(m_Obj_BG.gameObject).onClick = OnClickChoose;
			UIEventListener.Get(m_BtnBuy).onClick = OnClickBuy;
			UIEventListener.Get(m_Btn_Tip).onClick = OnClickTip;

			// The listener stays for the cell's whole life and is removed in OnDestroy.
			Messenger.AddListener("OnItemUpdate", OnItemUpdate);
		}

		public void Init(uint curID, bool isSeed)
		{
			// An ID of zero returns at once, so the cell keeps whatever it showed before.
			if (curID == 0) {
				return;
			}

			m_CurID = curID;
			m_IsSeed = isSeed;
			Item_t_item tabel = Config_t_item.Singleton.GetConfig(m_CurID);
			uint count = CSingleton<ClientItem>.Singleton.GetItemAllCount(m_CurID);
			isLock = CSingleton<ClientCourtyard>.Singleton.CheckItemIsLock(isSeed == true ? EHomeItemType.EHomeItemType_Seed : EHomeItemType.EHomeItemType_Feri, m_CurID);

			m_LabelName.text = tabel.f_Name;
			// A reused cell may still hold the previous icon asset, so that asset is destroyed
			// before a new one is loaded.
			if (IconAsset != null)
			{
				IconAsset.Destroy();
				IconAsset = null;
			}
			IconAsset = new MainImageAssetItem("ItemIcon/", tabel.f_IconName, true, false);
			// The texture is set only when loading finishes, so the old texture stays visible
			// until then.
			IconAsset.Load(() =>
			{
				m_TexIcon.mainTexture = IconAsset.TexObject;
			});
			// Both the icon and the background of a locked entry are drawn black.
			m_TexIcon.color = isLock == true ? Color.black : Color.white;
			m_Obj_BG.color = isLock == true ? Color.black : Color.white;
			OnItemUpdate();
		}

		//选择
		void OnClickChoose(GameObject go)
		{
			// Clicking the chosen cell again clears the choice, and any other cell takes it: with
			// ChooseingID 5, clicking ID 5 gives 0 and clicking ID 7 gives 7.
			UI_Plant_ShowSeed.ChooseingID = UI_Plant_ShowSeed.ChooseingID == m_CurID ? 0 : m_CurID;
			Messenger.Broadcast("OnItemUpdate");
		}

		//购买
		void OnClickBuy(GameObject go)
		{
			// The two branches differ only in item type; the one-click flag is read from the open
			// planting main window.
			if (m_IsSeed)
			{
				CourtyBuyHelp buyInfo = new CourtyBuyHelp() 
				{
					itemID = m_CurID,
					itemType = EHomeItemType.EHomeItemType_Seed,
				};
				var ui = UIManager.GetUIWnd(UIFlag.ui_courtyard_plant_main) as UI_Courtyard_Plant_main;
				buyInfo.isOneClickBuy = ui.IsOnClickState;
				UI_Courtyard_BuyItemWnd.Create(buyInfo);
			}
			else
			{
				CourtyBuyHelp buyInfo = new CourtyBuyHelp()
				{
					itemID = m_CurID,
					itemType = EHomeItemType.EHomeItemType_Feri
				};
				var ui = UIManager.GetUIWnd(UIFlag.ui_courtyard_plant_main) as UI_Courtyard_Plant_main;
				buyInfo.isOneClickBuy = ui.IsOnClickState;
				UI_Courtyard_BuyItemWnd.Create(buyInfo);
			}
		}

		//Tip
		void OnClickTip(GameObject go)
        {
			// No tip window opens when no item data can be made for the ID.
			ClientItemData item = ClientItemData.CreateItem(m_CurID);
			if (item == null) 
			{
				return;
			}
			UI_ItemInfoWnd.Create(item);
        }

		//ItemCountChange
		void OnItemUpdate()
		{
			// Unity's overloaded null test is true once the component is destroyed, so a broadcast
			// that reaches a dead cell does nothing.
			if (this == null) 
			{
				return;
			}
			uint curCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(m_CurID);
			// A count of zero hides the label, and the buy button shows only when none are owned
			// and the entry is unlocked.
			m_LabelCount.gameObject.SetActive(curCount!= 0);
			m_LabelCount.text = string.Format("X{0}", curCount);
			m_BtnBuy.SetActive (curCount <= 0 && isLock == false);
			m_Obj_ChooseCell.SetActive(UI_Plant_ShowSeed.ChooseingID == m_CurID);
		}

        private void OnDestroy()
        {
			if (IconAsset != null)
			{
				IconAsset.Destroy();
				IconAsset = null;
			}
			Messenger.RemoveListener("OnItemUpdate", OnItemUpdate);
		}
    }

}
