/*
 * Gates UI buttons behind level-locked features. A feature's unlock level comes from the
 * level-lock config, and the feature is enabled once the player's role level reaches it.
 * UIRegisterBtn swaps a locked button's click handler for a tip popup, overlays a lock icon,
 * disables its UIButton and caches the original handler per key in BtnCacheInfo. When the
 * level-refresh message arrives, DealBtnCaches restores every cached button whose key is now
 * enabled and drops that key. AddEventListen must be called for that refresh to happen, and
 * InitLockPrefab must finish loading before any lock icon can appear.
 */
using System;
using System.Collections.Generic;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;
using static Modules.UI.WorldMapView;
using UnityEngine;

public class BtnCacheInfo
{
	public eFuncOpenKey key;

	public GameObject btn;

	public UIEventListener.VoidDelegate originCallbck;

	/// <summary>
	/// Shared by all cache entries; it stays null until the asynchronous load in InitLockPrefab
	/// completes.
	/// </summary>
	private static GameObject lockPrefab;

	/// <summary>
	/// Reuses an existing FuncIdCtrl, so re-tagging overwrites the key rather than adding a second
	/// component.
	/// </summary>
	public void AddFunId()
	{
		if (null != this.btn)
		{
			FuncIdCtrl funcIdCtrl = this.btn.GetComponent<FuncIdCtrl>();
			if (null == funcIdCtrl)
			{
				funcIdCtrl = this.btn.AddComponent<FuncIdCtrl>();
			}
			if (null != funcIdCtrl)
			{
				funcIdCtrl.FuncId = this.key;
			}
		}
	}

	public static void InitLockPrefab()
	{
		if (!lockPrefab)
		{
			Common.NGUIAssetItem nguiassetItem = new Common.NGUIAssetItem("common", "ui_fun_lock");
			nguiassetItem.Load(delegate
			{
				// The loaded instance is placed under the UI root and deactivated, so it serves as
				// a hidden template that DealBtnState clones.
				lockPrefab = nguiassetItem.AddToUIRoot();
				lockPrefab.SetActive(false);
			});
		}
	}

	public void DealBtnState(bool register, LockUIType uiType = LockUIType.None)
	{
		if (this.btn)
		{
			// Finds an existing lock child by its fixed name so it can be destroyed on unlock.
			Transform transform = this.btn.transform.Find(FuncOpenManager.lockName);
			if (register)
			{
				// If the lock prefab has not loaded yet, no icon is added, but the button is still
				// disabled below.
				if (lockPrefab)
				{
					GameObject gameObject = NGUITools.AddChild(this.btn, lockPrefab);
					gameObject.name = FuncOpenManager.lockName;
					Vector3 localPosition = FuncOpenManager.lockPos;
					// Only the Lobby layout uses a different offset; every other type uses
					// lockPos.
					switch (uiType)
					{
					case LockUIType.Lobby:
						localPosition = FuncOpenManager.lockPosRoomLobby;
						break;
					}
					gameObject.transform.localPosition = localPosition;
					gameObject.SetActive(true);
				}
			}
			else if (transform)
			{
				UnityEngine.Object.Destroy(transform.gameObject);
			}
			UIButton component = this.btn.GetComponent<UIButton>();
			if (component)
			{
				// The UIButton is disabled while locked and re-enabled on unlock. The click
				// listener is handled separately by the caller.
				component.enabled = !register;
			}
		}
	}

	public void RecoverClick()
	{
		// Does nothing when no original handler was cached. A button that had no onClick at
		// registration therefore keeps its lock icon and tip handler.
		if (null != this.btn && this.originCallbck != null)
		{
			this.DealBtnState(false, LockUIType.None);
			UIEventListener uieventListener = UIEventListener.Get(this.btn);
			uieventListener.onClick = this.originCallbck;
		}
	}
}

public class FuncOpenManager
{
	private Dictionary<eFuncOpenKey, List<BtnCacheInfo>> m_DicOriginCallbackList = new Dictionary<eFuncOpenKey, List<BtnCacheInfo>>();

	private static float val = 0.7058824f;

	public static Color lockColor = new Color(val, val, val);

	public static string lockName = "FunOpenlock";

	public static Vector3 lockPos = new Vector3(20f, 20f, 0f);

	public static Vector3 lockPosRoomLobby = new Vector3(-85f, 0f, 0f);

	private static string locker = "locker";

	private static FuncOpenManager singleton = null;

	private List<eFuncOpenKey> recordKeyList = new List<eFuncOpenKey>();

	public UIGrid upBtnRootGrid;

	/// <summary>
	/// Lazily creates the instance on first access, with a double-checked lock on a static string
	/// object.
	/// </summary>
	public static FuncOpenManager Singleton
	{
		get
		{
			if (FuncOpenManager.singleton == null)
			{
				lock (FuncOpenManager.locker)
				{
					if (FuncOpenManager.singleton == null)
					{
						FuncOpenManager.singleton = new FuncOpenManager();
					}
				}
			}
			return FuncOpenManager.singleton;
		}
	}

	public uint GetNeedRoleLevelByActivityID(eFuncOpenKey key) => GetOpenLevel(key);

	private uint GetOpenLevel(eFuncOpenKey key)
	{
		uint result = 0u;
		// The enum value is cast to the config id, and a key with no config entry gets level 0.
		Item_t_levellock config = Config_t_levellock.Singleton.GetConfig((uint)key);
		if (config != null)
		{
			result = config.f_UnlockLevel;
		}
		return result;
	}

	public bool IsEnabled(eFuncOpenKey key)
	{
		bool result = false;
		// With no RoleInfo loaded, every feature reports disabled.
		if (CSingleton<ClientPlayer>.Singleton.RoleInfo != null)
		{
			uint openLevel = this.GetOpenLevel(key);
			result = (CSingleton<ClientPlayer>.Singleton.RoleInfo.Level >= openLevel);
		}
		return result;
	}

	public void PopLockTips(eFuncOpenKey key)
	{
		Item_t_levellock config = Config_t_levellock.Singleton.GetConfig((uint)key);
		if (config != null)
		{
			// The localized template receives the feature name as argument 0 and the unlock level
			// as argument 1.
			UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("Func_OpenTips"), config.f_FuncName, config.f_UnlockLevel.ToString()));
		}
	}

	/// <summary>
	/// HandleType values not listed here map to eFuncOpenKey.None.
	/// </summary>
	public eFuncOpenKey GetFunOpenKeyByHandleType(HandleType handleType)
	{
		eFuncOpenKey result = eFuncOpenKey.None;
		switch (handleType)
		{
		case HandleType.Friend:
			result = eFuncOpenKey.Society;
			break;
		case HandleType.Bag:
			result = eFuncOpenKey.Bag;
			break;
		case HandleType.Mission:
			result = eFuncOpenKey.Task;
			break;
		case HandleType.Honor:
			result = eFuncOpenKey.Honor;
			break;
		case HandleType.Sprite:
			result = eFuncOpenKey.Spirit;
			break;
		case HandleType.Marry:
			result = eFuncOpenKey.Marray;
			break;
		case HandleType.StarSign:
			result = eFuncOpenKey.Constellation;
			break;
		case HandleType.Group:
			result = eFuncOpenKey.DanceGroup;
			break;
		case HandleType.StarLight:
			result = eFuncOpenKey.StarlightThreatre;
			break;
		case HandleType.WishingWell:
			result = eFuncOpenKey.WishingWell;
			break;
		}
		return result;
	}

	public eFuncOpenKey GetFunOpenKeyByMapType(BuildingType buildType)
	{
		eFuncOpenKey result = eFuncOpenKey.None;
		// Unlisted building types map to None. Arena and Idol also return None when the Idol
		// system switch is off.
		switch (buildType)
		{
		case BuildingType.Church:
			result = eFuncOpenKey.Marray;
			break;
		case BuildingType.DanceRegiment:
			result = eFuncOpenKey.DanceGroup;
			break;
		case BuildingType.DanceHall:
			result = eFuncOpenKey.Idol;
			break;
		case BuildingType.Plane:
			result = eFuncOpenKey.WorldTravel;
			break;
		case BuildingType.Arena:
			if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Idol))
			{
				result = eFuncOpenKey.Arena;
			}
			break;
		case BuildingType.Mall:
			result = eFuncOpenKey.Mall;
			break;
		case BuildingType.Socity:
			result = eFuncOpenKey.Society;
			break;
		case BuildingType.HallofFame:
			result = eFuncOpenKey.Rank;
			break;
		case BuildingType.WishingWell:
			result = eFuncOpenKey.WishingWell;
			break;
		case BuildingType.Planetarium:
			result = eFuncOpenKey.Constellation;
			break;
		case BuildingType.ElvenTown:
			result = eFuncOpenKey.Spirit;
			break;
		case BuildingType.ImagingCenter:
			result = eFuncOpenKey.Honor;
			break;
		case BuildingType.Theatre:
			result = eFuncOpenKey.StarlightThreatre;
			break;
		case BuildingType.Idol:
			if (CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Idol))
			{
				result = eFuncOpenKey.IdolStudent;
			}
			break;
		case BuildingType.BabyHouse:
			result = eFuncOpenKey.Baby;
			break;
		case BuildingType.Courtyard:
			result = eFuncOpenKey.Courtyard;
			break;
		}
		return result;
	}

	public void UIRegisterBtn(eFuncOpenKey key, GameObject btn, LockUIType uiType = LockUIType.None)
	{
		if (null == btn)
		{
			return;
		}
		// Enabled features are left untouched, so their existing handler stays.
		if (!this.IsEnabled(key))
		{
			// Captures the current handler before it is replaced below. Registering the same
			// button again keeps the first captured handler, because the Exists check skips it.
			UIEventListener.VoidDelegate onClick = UIEventListener.Get(btn).onClick;
			if (!this.m_DicOriginCallbackList.ContainsKey(key))
			{
				BtnCacheInfo btnCacheInfo = new BtnCacheInfo();
				btnCacheInfo.key = key;
				btnCacheInfo.btn = btn;
				btnCacheInfo.originCallbck = onClick;
				btnCacheInfo.DealBtnState(true, uiType);
				btnCacheInfo.AddFunId();
				List<BtnCacheInfo> list = new List<BtnCacheInfo>();
				list.Clear();
				list.Add(btnCacheInfo);
				this.m_DicOriginCallbackList.Add(key, list);
			}
			else if (!this.m_DicOriginCallbackList[key].Exists((BtnCacheInfo info) => info.btn == btn))
			{
				BtnCacheInfo btnCacheInfo2 = new BtnCacheInfo();
				btnCacheInfo2.key = key;
				btnCacheInfo2.btn = btn;
				btnCacheInfo2.originCallbck = onClick;
				btnCacheInfo2.DealBtnState(true, uiType);
				btnCacheInfo2.AddFunId();
				this.m_DicOriginCallbackList[key].Add(btnCacheInfo2);
			}
			// The tip handler is set on every call for a locked key, even when the button was
			// already cached.
			UIEventListener uieventListener = UIEventListener.Get(btn);
			uieventListener.onClick = delegate(GameObject go)
			{
				this.PopLockTips(key);
			};
		}
	}

	public void UIUnRegisterBtn(eFuncOpenKey key, GameObject btn)
	{
		// Restores every button cached under the key, not only btn, then forgets the key; btn is
		// used only for the null check.
		if (null != btn && this.m_DicOriginCallbackList.ContainsKey(key))
		{
			List<BtnCacheInfo> list = this.m_DicOriginCallbackList[key];
			int i = 0;
			int count = list.Count;
			while (i < count)
			{
				list[i].RecoverClick();
				i++;
			}
			this.m_DicOriginCallbackList.Remove(key);
		}
	}

	public bool CheckBtn(eFuncOpenKey key)
	{
		// Repositions the grid on every check, whether or not the key is enabled.
		if (null != this.upBtnRootGrid)
		{
			this.upBtnRootGrid.Reposition();
		}
		// Restores the cached buttons but leaves the dictionary entry for the caller to remove.
		if (this.IsEnabled(key))
		{
			if (this.m_DicOriginCallbackList.ContainsKey(key))
			{
				List<BtnCacheInfo> list = this.m_DicOriginCallbackList[key];
				int i = 0;
				int count = list.Count;
				while (i < count)
				{
					list[i].RecoverClick();
					i++;
				}
			}
			return true;
		}
		return false;
	}

	private void DealBtnCaches(ushort originLevel, ushort newLevel)
	{
		// Keys are collected first and removed afterwards, because removing from a Dictionary
		// while enumerating it throws.
		this.recordKeyList.Clear();
		using (Dictionary<eFuncOpenKey, List<BtnCacheInfo>>.Enumerator enumerator = this.m_DicOriginCallbackList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (this.CheckBtn(enumerator.Current.Key))
				{
					this.recordKeyList.Add(enumerator.Current.Key);
				}
			}
		}
		int i = 0;
		int count = this.recordKeyList.Count;
		while (i < count)
		{
			this.m_DicOriginCallbackList.Remove(this.recordKeyList[i]);
			i++;
		}
	}

	public void AddEventListen()
	{
		// Listens for the level-refresh message so locked buttons unlock when the role levels up;
		// pair it with RemoveEventListen.
		Messenger<ushort, ushort>.AddListener("OnRefreshLevel", new Callback<ushort, ushort>(this.DealBtnCaches));
	}

	public void RemoveEventListen()
	{
		Messenger<ushort, ushort>.RemoveListener("OnRefreshLevel", new Callback<ushort, ushort>(this.DealBtnCaches));
	}
}
