/*
 * Shows one reward item as an icon with a count label, opens the item info panel when clicked, and
 * shows a grey overlay while ReceiveReward is given true.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using ClientData;

public class UI_VipCardRewardItem : UI_BaseWidget
{
	[SerializeField] GameObject m_ObjItem;
	[SerializeField] UITextureEx m_ItemBg;
	[SerializeField] UILabel m_ItemCount;
	[SerializeField] GameObject m_ObjItemGrey;

	ClientItemData itemInfo;
	private void Awake()
	{
		UIEventListener.Get(m_ObjItem).onClick = OnClickItem;
	}

	void OnClickItem(GameObject go)
	{
		// Clicks made before InitData do nothing, because no item has been built yet.
		if (itemInfo != null)
		{
			Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_item_info, Modules.UI.UIFlag.none, itemInfo, Modules.UI.UIFlag.none);
		}
	}

	public void InitData(GameHelper.RewardItem item)
	{
		itemInfo = ClientItemData.CreateItem(item.ItemID, (uint)item.ItemCount);
		m_ItemBg.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(item.ItemID).f_IconName);		
		// A count of 5 is shown as "x5".
		m_ItemCount.text = string.Format("x{0}", item.ItemCount);
		Show = true;
	}

	public void ReceiveReward(bool show)
	{
		m_ObjItemGrey.SetActive(show);
	}

	public UI_VipCardRewardItem Instantiate(Transform parent)
	{
		return this.Instantiate<UI_VipCardRewardItem>(parent);
	}
}
