/*
 * Displays one VIP animation card with its icon, a name for the player's sex, and its lock state.
 * Unlock is decided by picking one of three VIP config strings according to the animation type (0
 * room action, 1 show action, 2 show effect) and looking for the animation index among the ids
 * parsed from that string. Locked cards name the first VIP row, in table order, that lists the
 * index. Clicks on the card and on its use and stop buttons are forwarded to the IHandler given in
 * Init, and OnDestroy releases the loaded icon asset.
 */
using UnityEngine;
using System;
using Common;
using Modules.UI;
using ClientData;
using JallaRa;

public class UI_VipCardWidget : UI_BaseWidget
{
	#region UI Reference
	[SerializeField] private UILabel m_labelName;
	[SerializeField] private UITexture m_textureIcon;
	[SerializeField] private GameObject m_objUnlocked;
	[SerializeField] private GameObject m_buttonUse;
	[SerializeField] private GameObject m_buttonStop;
	[SerializeField] private GameObject m_objSelected;
	[SerializeField] private GameObject m_objLocked;
	[SerializeField] private UILabel m_labelUnlockVIP;
	#endregion

	#region IHandler
	/// <summary>
	/// Receives the card's clicks; when no handler is set, the widget ignores them.
	/// </summary>
	public interface IHandler
	{
		void OnClick(UI_VipCardWidget w);
		void UseAnim(UI_VipCardWidget w);
		void StopAnim(UI_VipCardWidget w);
	}
	#endregion

	IHandler m_handler;
	Item_t_vip_animation m_config;
	public Item_t_vip_animation Config { get { return m_config; } }

	// 返回第一个能解锁该动画的VIP数据
	static Item_t_vip GetUnlockedVip(Item_t_vip_animation config)
	{
		// Scans the VIP rows in table order and returns the first row whose list contains the
		// index, not necessarily the lowest level.
		for (int i = 0; i < Config_t_vip.Singleton.Array.Length; ++i)
		{
			var vip = Config_t_vip.Singleton.Array[i];
			string strs = null;
			switch (config.f_Type)
			{
				case 0:
					strs = vip.f_RoomAction;
					break;
				case 1:
					strs = vip.f_ShowAction;
					break;
				case 2:
					strs = vip.f_ShowEffect;
					break;
				default:
					// An unknown type is logged, and the null string means the row is skipped.
					Debug.LogError("Unknown type: " + config.f_Type);
					break;
			}
			if (!string.IsNullOrEmpty(strs))		// 可能不存在对应的VIP配置
			{
				if (Array.FindIndex(GameHelper.ParseUIntArray(strs), a => a == config.f_Index) > -1)
				{
					return vip;
				}
			}
		}
		return null;
	}

	static bool Unlocked(Item_t_vip_animation config)
	{
		string str = null;
		// Only the player's current VIP row is checked. For example, type 1 with index 3 is
		// unlocked if that row's show-action list contains 3.
		Item_t_vip vip = CSingleton<ClientVIP>.Singleton.Config;
		switch (config.f_Type)
		{
			case 0:
				str = vip.f_RoomAction;
				break;
			case 1:
				str = vip.f_ShowAction;
				break;
			case 2:
				str = vip.f_ShowEffect;
				break;
			default:
				Debug.LogError("Unknown type: " + config.f_Type);
				// With an unknown type the string stays null, so the card is treated as locked.
				break;
		}
		return !string.IsNullOrEmpty(str) && Array.FindIndex(GameHelper.ParseUIntArray(str), a => a == config.f_Index) > -1;
	}

	public UI_VipCardWidget Instantiate(Transform parent)
	{
		return this.Instantiate<UI_VipCardWidget>(parent);
	}

	private void Awake()
	{
		UIEventListener.Get(this.gameObject).onClick = OnClickObj;
		UIEventListener.Get(m_buttonUse).onClick = OnClickButtonUse;
		UIEventListener.Get(m_buttonStop).onClick = OnClickButtonStop;
	}

	private void OnClickButtonStop(GameObject go)
	{
		if (m_handler != null)
		{
			m_handler.StopAnim(this);
		}
	}

	private void OnClickButtonUse(GameObject go)
	{
		if (m_handler != null)
		{
			m_handler.UseAnim(this);
		}
	}

	private void OnClickObj(GameObject obj)
	{
		if (m_handler != null)
		{
			m_handler.OnClick(this);
		}
	}

	public void Init(Item_t_vip_animation config, IHandler handler)
	{
		m_config = config;
		m_handler = handler;
		// Stored for the isUsed check below and readable by handlers through the public field.
		type = Config_t_vip_animation.Singleton.GetType(config);

		string fullDir = "";
		bool male = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy;
		switch (config.f_Type)
		{
			// Types 0 and 1 share the enter-room icon folder, chosen by sex. An unknown type
			// throws here, where the lookups above only log.
			case 0:
			case 1:
				fullDir = string.Format("VIPIcon/Cards/EnterRoom/{0}/", male ? "Male" : "Female");
				break;
			case 2:
				fullDir = "VIPIcon/Cards/SelectBeautyEffect/";
				break;
			default:
				throw new InvalidOperationException("Unknown type: " + config.f_Type);
		}
		m_asset = new MainImageAssetItem(fullDir, config.f_Icon, true);
		// The texture is assigned once loading completes; m_asset is kept so OnDestroy can release
		// it.
		m_asset.Load(() =>
		{
			m_textureIcon.mainTexture = m_asset.TexObject;
		});

		m_labelName.text = male ? config.f_MaleName : config.f_FemaleName;

		bool yet = Unlocked(config);

		m_objLocked.SetActive(!yet);
		m_objUnlocked.SetActive(yet);

		// Unlocked cards show the use or stop button depending on whether the animation is in use;
		// locked cards show the required VIP text instead.
		if (yet)
		{
			bool used = CSingleton<ClientPlayer>.Singleton.isUsed(type, config.f_Index);
			m_buttonUse.SetActive(!used);
			m_buttonStop.SetActive(used);
		}
		else
		{
			m_labelUnlockVIP.text = GetUnlockString();
		}
	}

	string GetUnlockString()
	{
		Item_t_vip unlockVip = GetUnlockedVip(m_config);
		if (unlockVip == null)
		{
			// Returned when no VIP row lists this animation.
			return Localization.Get("永不解锁");
		}
		return string.Format(Localization.Get("VIP{0}解锁"), unlockVip.f_VIP);
	}

	/// <summary>
	/// Lets the handler update selection and in-use state without running Init again.
	/// </summary>
	public void Reset(bool selected, bool isUsing)
	{
		m_objSelected.SetActive(selected);
		m_buttonUse.SetActive(!isUsing);
		m_buttonStop.SetActive(isUsing);
	}

	private void OnDestroy()
	{
		if (m_asset != null)
		{
			m_asset.Destroy();
			// Cleared after release, so the asset is not released twice.
			m_asset = null;
		}
	}

	MainImageAssetItem m_asset;
	public EBeautifySetting type;
}
