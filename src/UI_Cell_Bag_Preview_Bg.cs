/*
 * Displays one dressup entry in the bag preview. Show stores the data and the window, sets the
 * mask, name and selection sprites, starts loading the icon and activates the object. Hide
 * destroys the loaded icon asset and deactivates the object. OnDestroy calls Hide, so the asset is
 * also released when the object is destroyed.
 */
using ClientData;
using Common;
using Modules.UI;
using UnityEngine;

public class UI_Cell_Bag_Preview_Bg : MonoBehaviour
{
	[SerializeField] private UITexture m_Icon;

	[SerializeField] private UILabel m_Label_Name;

	[SerializeField] private UISprite m_Select;

	[SerializeField] private UISprite m_UnSelect;

	[SerializeField] private GameObject m_Item;

	[SerializeField] private GameObject m_Mask;

	private MainImageAssetItem m_IconAsset;

	private string m_StrIconName;

	private UI_Bag_PreviewWnd m_Wnd;

	private ClientDressupData m_Data;


	public void Awake()
	{
		UIEventListener.Get(this.m_Item).onClick = OnClickItemBtn;
	}

	private void OnClickItemBtn(GameObject go)
	{
	}

	/// <summary>
	/// Exactly one of the two sprites ends up active, the selected one when the shown item's ID
	/// equals id. It reads m_Data, so it must run after Show has stored the data.
	/// </summary>
	private void RefreshSelect(uint id)
	{
		if (this.m_Data.ItemID == id)
		{
			this.m_Select.gameObject.SetActive(true);
			this.m_UnSelect.gameObject.SetActive(false);
		}
		else
		{
			this.m_Select.gameObject.SetActive(false);
			this.m_UnSelect.gameObject.SetActive(true);
		}
	}

	public void Show(ClientDressupData data, UI_Bag_PreviewWnd wnd, uint selectID)
	{
		this.m_Wnd = wnd;
		this.m_Data = data;
		// Default dressups never show the mask; any other entry is masked when the player does not
		// have it.
		if (this.m_Data.DressupConfig.f_Default == 1U)
		{
			this.m_Mask.SetActive(false);
		}
		else
		{
			this.m_Mask.SetActive(!this.m_Data.Have);
		}
		this.m_Label_Name.text = data.ItemConfig.f_Name;
		this.m_StrIconName = data.ItemConfig.f_IconName;
		this.m_IconAsset = new MainImageAssetItem("ItemIcon/", this.m_StrIconName, true, false);
		// The texture is assigned only when the load callback runs, so the icon stays as it was
		// until then.
		this.m_IconAsset.Load(delegate
		{
			this.m_Icon.mainTexture = this.m_IconAsset.TexObject;
		});
		this.RefreshSelect(selectID);
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		// The null check lets Hide run more than once, for example from OnDestroy after an
		// explicit Hide, without destroying the asset twice.
		if (this.m_IconAsset != null)
		{
			this.m_Icon.mainTexture = null;
			this.m_IconAsset.Destroy();
			this.m_IconAsset = null;
		}
		base.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		this.Hide();
	}
}
