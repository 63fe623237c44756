/*
 * Button for one cloth group. OnShow caches the group ID and fills the name label, building a
 * localized default from groupID + 1 when the name is empty. A click on a locked group or on the
 * current group only shows a message. For any other unlocked group, the group is selected at once
 * when the room has no local player. If the local player can use the magic wand, the click
 * requests an animation card, shows an empty mask and starts a coroutine that selects the group
 * after a delay and removes the mask. A local player without the wand gets no action.
 */
using System.Collections;
using ClientData;
using Common;
using Modules.UI;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_ChangeClothThemeWight : UI_BaseWidget
{
	[SerializeField]
	private GameObject m_button;

	[SerializeField]
	private UISprite m_spriteIcon;

	[SerializeField]
	private UILabel m_labelName;

	[SerializeField]
	private GameObject m_bgLimit;

	public NewPlayer.Player player;

	private byte groupID;

	public Item_t_Transformation Config
	{
		get
		{
			// Indexes the config array directly, so groupID must be a valid index into it.
			return Config_t_Transformation.Singleton.Array[groupID];
		}
	}

	private void Awake()
	{
		UIEventListener.Get(m_button).onClick = OnClickButton;
	}

	public void OnShow(ClientClothGroupData info)
	{
		groupID = info.groupID;
		bool flag = Config.f_toopenup != 0;
		m_bgLimit.SetActive(flag);
		m_labelName.text = (string.IsNullOrEmpty(info.groupName)
			? string.Format(Localization.Get("ClothGroup_DefaultName"), (info.groupID + 1).ToString())
			: info.groupName);
		// The limit background is first set from f_toopenup and then forced on for any group at or
		// below the current maximum unlocked ID.
		if (groupID <= CSingleton<ClientClothGroups>.Singleton.CurMaxUnLockGroupID)
		{
			m_bgLimit.SetActive(true);
		}
	}

	private void OnClickButton(GameObject go)
	{
		if (groupID <= CSingleton<ClientClothGroups>.Singleton.CurMaxUnLockGroupID)
		{
			if (CSingleton<ClientClothGroups>.Singleton.CurGroupID != groupID)
			{
				Room.RoomBase room = AppInterface.RoomModule.GetRoom();
				if (room.LocalPlayer == null)
				{
					CSingleton<ClientClothGroups>.Singleton.SelectClothGroup(groupID);
				}
				else if (room.LocalPlayer.player.CanMagicWand)
				{
					// The card ID depends on the player's sex: 4507 for Girl, 4506 otherwise.
					uint aniCardId = 4506u;
					if (room.LocalPlayer.player.PlayerSex == Sex_Type.Girl)
					{
						aniCardId = 4507u;
					}
					CSingleton<ClientData.ClientRoom>.Singleton.ReqPlayerUseAniCard(aniCardId, 0u);
					// The coroutine runs on the shared UI coroutine host. The mask shown next
					// stays up until RefreshCloth finishes its 4.667 second wait.
					UICoroutine.uiCoroutine.StartCoroutine(RefreshCloth());
					UIMessageMgr.ShowMsgEmptyMask(true, null);
				}
			}
			else
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("这个搭配和您当前搭配相同哦"));
			}
		}
		else
		{
			UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("此变身格还未解锁，无法使用"), null, null);
		}
	}

	private IEnumerator RefreshCloth()
	{
		yield return new WaitForSeconds(4.667f);
		CSingleton<ClientClothGroups>.Singleton.SelectClothGroup(groupID);
		UIMessageMgr.ShowMsgEmptyMask(false, null);
	}
}
