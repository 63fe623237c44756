/*
 * Row widget for one transformation group with an editable name. OnShow reads the group's config
 * and unlock cost, sets up the name input, label, limit background and click box, then plays the
 * slide-in tween. The button either selects the group or, for the group right after the highest
 * unlocked one, offers a currency unlock. Clicks on the box and finished edits go to the IHandler,
 * which receives rename requests only after the text passes the sensitive-word filter.
 * UpdateSelectState tracks whether this row is the selected group, and UpdateGroupName checks that
 * before changing the input's default text.
 */
using System; using GameHelper = JallaRa.GameHelper;
using ClientData;
using Common;
using Modules.UI;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_MagicTransformationThemeWight : UI_BaseWidget
{
	/// <summary>
	/// Callbacks implemented by the owner and supplied through OnShow; every call to them is
	/// skipped while no handler is set.
	/// </summary>
	public interface IHandler
	{
		void OnClickInput(UI_MagicTransformationThemeWight w, byte groupID);

		void OnSelect(UI_MagicTransformationThemeWight w, bool status, UIInput uiInput);

		void ChangeGroupName(byte id, string newName);
	}

	[SerializeField]
	private GameObject m_button;

	[SerializeField]
	private UISprite m_spriteIcon;

	[SerializeField]
	private UILabel m_labelName;

	[SerializeField]
	private GameObject m_bgLimit;

	[SerializeField]
	private UIInput input_Name;

	[SerializeField]
	private GameObject clickBox;

	[SerializeField]
	private TweenPosition m_TweenPosAnim;

	private string curGroupName = "";

	private Item_t_Transformation item_Transformation;

	public int m_index;

	private byte groupID;

	private bool isSelected;

	private uint openPrices;

	private byte currencyType;

	private uint ownCount;

	private ClientData.MallCurrencyType openUnLockType;

	private IHandler m_IHandler;

	/// <summary>
	/// Length limit passed to CommonFunc.GetStringByLength. It stays 0 until GetCharLenght is
	/// called, and OnInputChange then falls back to 16.
	/// </summary>
	private int m_MaxCharLength;

	public byte GroupID
	{
		get
		{
			return groupID;
		}
	}

	public string CurGroupName
	{
		get
		{
			return curGroupName;
		}
	}

	public Item_t_Transformation Config
	{
		get
		{
			return Config_t_Transformation.Singleton.Array[groupID];
		}
	}

	private void Awake()
	{
		UIEventListener.Get(clickBox).onClick = OnClickSelect;
		UIEventListener.Get(m_button).onClick = OnClickButton;
		EventDelegate.Set(input_Name.onChange, OnInputChange);
		UIEventListener.Get(input_Name.gameObject).onSelect = OnInputSelect;
	}

	public static void Create(byte groupID)
	{
		UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_cloth_groups_change_name, UIFlag.ui_magic_translation_theatre, false, groupID, UIFlag.none);
	}

	public void OnShow(ClientClothGroupData info, int index, IHandler handler)
	{
		m_IHandler = handler;
		isSelected = false;
		groupID = info.groupID;
		item_Transformation = Config_t_Transformation.Singleton.GetConfig(groupID);
		if (item_Transformation != null)
		{
			// f_consume is read as a comma-separated pair, currency type first and unlock price
			// second. For example, "2,100" gives currencyType 2 and openPrices 100. If no config
			// is found, the previous values stay.
			string[] array = item_Transformation.f_consume.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			currencyType = byte.Parse(array[0]);
			openPrices = uint.Parse(array[1]);
		}
		bool flag = Config.f_toopenup != 0;
		openUnLockType = (ClientData.MallCurrencyType)currencyType;
		// The balance is read once here, and the unlock dialog's callback compares against this
		// value.
		ownCount = CSingleton<ClientPlayer>.Singleton.GetCurrencyCount(openUnLockType);
		m_bgLimit.SetActive(flag);
		// For a named group, the input and the label take the name. Otherwise the click box is
		// hidden and the label keeps its previous text.
		if (!string.IsNullOrEmpty(info.groupName))
		{
			clickBox.SetActive(true);
			string text = (string.IsNullOrEmpty(info.groupName) ? string.Format(Localization.Get("ClothGroup_DefaultName"), (info.groupID + 1).ToString()) : info.groupName);
			input_Name.value = text;
			m_labelName.text = text;
		}
		else
		{
			clickBox.SetActive(false);
		}
		// curGroupName is the value restored when an edit is left empty, unchanged or rejected. It
		// is taken before the default-name assignment below.
		curGroupName = input_Name.value;
		if (flag)
		{
			input_Name.GetComponent<Collider>().enabled = true;
		}
		else
		{
			input_Name.GetComponent<Collider>().enabled = false;
		}
		// Any group at or below m_MaxGroupID gets an enabled input collider and the limit
		// background, overriding the f_toopenup setting above. The click box is then shown for
		// exactly these groups.
		if (groupID <= CSingleton<ClientClothGroups>.Singleton.m_MaxGroupID)
		{
			input_Name.GetComponent<Collider>().enabled = true;
			m_bgLimit.SetActive(true);
		}
		clickBox.SetActive(groupID <= CSingleton<ClientClothGroups>.Singleton.m_MaxGroupID);
		// Unnamed groups show the localized default formatted with groupID + 1, so group 0 is
		// shown as 1.
		input_Name.value = string.IsNullOrEmpty(info.groupName) ? string.Format(Localization.Get("ClothGroup_DefaultName"), info.groupID + 1) : info.groupName;
		m_TweenPosAnim.PlayForward();
	}

	private void OnClickButton(GameObject go)
	{
		// f_toopenup takes precedence. Otherwise a group more than one past m_MaxGroupID is
		// refused and unlocked groups are selected. Only the next group, such as 4 when the
		// maximum is 3, reaches the unlock dialog.
		if (Config.f_toopenup != 0)
		{
			CSingleton<ClientClothGroups>.Singleton.SelectClothGroup(groupID);
		}
		else if (groupID - CSingleton<ClientClothGroups>.Singleton.m_MaxGroupID > 1)
		{
			UIMessageMgr.ShowMessageTips(Localization.Get("前一个变身格还未解锁"));
		}
		else if (groupID <= CSingleton<ClientClothGroups>.Singleton.m_MaxGroupID)
		{
			CSingleton<ClientClothGroups>.Singleton.SelectClothGroup(groupID);
		}
		else
		{
			GameHelper.ShowMsgBoxNewWithCurrency(string.Format(Localization.Get("是否花费{0}####解锁此变身格？"), openPrices), (byte)openUnLockType, delegate
			{
				if (ownCount < openPrices)
				{
					string content = Localization.Get("货币不足");
					UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OK, "", content, null, null, null);
				}
				else
				{
					CSingleton<ClientClothGroups>.Singleton.UnlockClothGroup(groupID);
				}
			}, null);
		}
	}

	private void OnClickSelect(GameObject go)
	{
		if (m_IHandler != null)
		{
			m_IHandler.OnClickInput(this, groupID);
		}
	}

	/// <summary>
	/// Doubles the given length, so 8 gives 16, the same as the fallback when no length is set.
	/// </summary>
	public void GetCharLenght(int len)
	{
		m_MaxCharLength = len * 2;
	}

	private void OnInputChange()
	{
		if (m_MaxCharLength == 0)
		{
			m_MaxCharLength = 16;
		}
		input_Name.value = CommonFunc.GetStringByLength(input_Name.value, m_MaxCharLength);
	}

	private void OnInputSelect(GameObject obj, bool status)
	{
		if (m_IHandler == null)
		{
			return;
		}
		m_IHandler.OnSelect(this, status, input_Name);
		if (!status)
		{
			// Leaving the field with an empty or unchanged value restores curGroupName and sends
			// no rename.
			if (string.IsNullOrEmpty(input_Name.value) || input_Name.value.Equals(curGroupName))
			{
				input_Name.value = curGroupName;
				return;
			}
			string str = string.Empty;
			string text = input_Name.value;
			// When a sensitive word is found, the tip shows the word returned in str and the name
			// reverts. Otherwise the handler receives the new name and the input is deselected.
			if (FilterSensitiveWords.IsContainSensitiveWords(ref text, out str))
			{
				UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), str));
				input_Name.value = curGroupName;
			}
			else
			{
				m_IHandler.ChangeGroupName(groupID, input_Name.value);
				input_Name.isSelected = false;
			}
		}
	}

	public void UpdateSelectState(byte selectID)
	{
		// isSelected flips only when it disagrees with whether selectID matches this group.
		if (selectID == groupID && !isSelected)
		{
			isSelected = true;
		}
		else if (selectID != groupID && isSelected)
		{
			isSelected = false;
		}
	}

	public void UpdateGroupName(byte groupID, string groupName)
	{
		// The default text changes only while this row is not the selected group.
		if (groupID == this.groupID && !isSelected)
		{
			input_Name.defaultText = groupName;
		}
	}
}
