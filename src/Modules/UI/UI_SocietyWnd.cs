/*
 * Runs a tabbed society window that shows one of four sub-panels (friend, making friend, verify,
 * setting) chosen by a static current tag. The tag comes from SetShowTag, from a SocietyParam
 * passed as window data, or from a tab checkbox turning on. ShowCurrentPanel turns the tag into
 * the checked tab, the help button visibility, a statistic event and a coroutine that hides the
 * other panels before showing the chosen one. Hiding resets the tag to Friend and releases the
 * background textures, and a red point on the third tab is reported through ILittleRedPointable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIFlag = Modules.UI.UIFlag;

namespace Modules.UI
{
/// <summary>
/// Window data read in OnShowWnd; only societyTagType is used in this window.
/// </summary>
public class SocietyParam
{
	public ClientData.SocietyTagType societyTagType;
	public long mailID;
}
public class UI_SocietyWnd : UI_AutoSortDepthWnd, ILittleRedPointable
{
	[SerializeField]
	private GameObject m_BtnClose;
	[SerializeField]
	private UICheckBox[] m_Tags;
	[SerializeField]
	private UI_Society_Friend m_SocietyFriend;
	[SerializeField]
	private UI_Society_MakingFriend m_SocietyMakingFriend;
	[SerializeField]
	private UI_Society_Verify m_SocietyVerify;
	[SerializeField]
	private UI_Society_Setting m_SocietySetting;
	[SerializeField]
	private GameObject m_BtnOpenMap;
	[SerializeField]
	private UITexture m_TxModelBG;
	[SerializeField] private GameObject BtnHelp;
	[SerializeField] private UITextureEx m_Bg;
	
	protected override UIFlag UIFlag => UIFlag.ui_society;
	/// <summary>
	/// Static, so a tag set through SetShowTag before the window opens survives until OnShowWnd
	/// reads it.
	/// </summary>
	private static ClientData.SocietyTagType m_CurrentTag;
	private Common.MainImageAssetItem modelBGAsset;

	public static ClientData.SocietyTagType SetShowTag
	{
		set{
			m_CurrentTag = value;
		}
	}

	public override void InitWndOnAwake()
	{
		// Each checkbox's mIndex is cast to a tag in OnTagChange, and the tag indexes m_Tags in
		// ShowCurrentPanel, so m_Tags must be ordered by SocietyTagType value.
		for(int i=0,count=m_Tags.Length;i< count; i++)
		{
			m_Tags[i].onChange = OnTagChange;
		}
		UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
		UIEventListener.Get(m_BtnOpenMap).onClick = OnClickOpenMap;
		UIEventListener.Get(BtnHelp).onClick = OnHelpClick;

		base.InitWndOnAwake();

	}

	public override void RegisterMessage()
	{
		base.RegisterMessage();
		// Both the other-player and own player-info events hide this window's root, and both exit
		// events restore it.
		Common.Messenger.Messenger.AddListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
		Common.Messenger.Messenger.AddListener("EnterPlayerInfo", OnEnterPlayerInfoHandle);
		Common.Messenger.Messenger.AddListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
		Common.Messenger.Messenger.AddListener("ExitPlayerInfo", OnExitPlayerInfoHandle);
	}

	public override void RemoveMessage()
	{
		base.RemoveMessage();
		Common.Messenger.Messenger.RemoveListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
		Common.Messenger.Messenger.RemoveListener("EnterPlayerInfo", OnEnterPlayerInfoHandle);
		Common.Messenger.Messenger.RemoveListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
		Common.Messenger.Messenger.RemoveListener("ExitPlayerInfo", OnExitPlayerInfoHandle);
	}

	private void OnExitPlayerInfoHandle()
	{
		SetActiveByRoot(true);
	}
	
	private void OnEnterPlayerInfoHandle()
	{
		SetActiveByRoot (false);
	}

	public override void OnShowWnd(UIWndData wndData)
	{
		base.OnShowWnd(wndData);
		SetActiveByRoot(true);
		// A new background asset is created for each showing and loaded asynchronously, with the
		// texture assigned in the callback; OnHideWnd destroys it.
		modelBGAsset = new Common.MainImageAssetItem("UI_BG/", "BG_CommonSmall");

		modelBGAsset.Load(() => {
			m_TxModelBG.mainTexture = modelBGAsset.TexObject;
		} );

		// With window data, the tag comes from the SocietyParam, the panels are hidden, and the
		// start-checked state moves from tab 0 to tab 2 before ShowCurrentPanel marks the
		// requested tab.
		if (wndData.ExData != null)
		{
			m_CurrentTag =((wndData.ExData) as   SocietyParam ).societyTagType;
			m_SocietyFriend.Hide();
			m_SocietyMakingFriend.Hide();
			m_SocietyVerify.Hide();
			m_Tags[0].startsActive = false;
			m_Tags[2].startsActive = true;
		}
		ShowCurrentPanel();
		m_Bg.SetMainTexture("CommonTex/", "panel_bg_new_big");
	}

	public override void OnHideWnd()
	{
		base.OnHideWnd();
		m_Bg.UnloadAsset();
		// Reset so the next opening starts on the friend tab unless SetShowTag or window data
		// choose another.
		m_CurrentTag = ClientData.SocietyTagType.Friend;
		m_SocietyFriend.Hide();
		m_SocietyMakingFriend.Hide();
		m_SocietyVerify.Hide();
		modelBGAsset.Destroy();
		modelBGAsset = null;
		m_TxModelBG.mainTexture =null;
	}

	private void OnClickBtnClose(GameObject go)
	{
		// When the window was opened from the task window, closing returns there with the tag
		// reset to Friend; otherwise the window just hides. The Society asset package and unused
		// resources are unloaded in both cases.
		if (PreUIID == Modules.UI.UIFlag.ui_task)
		{
			UI_SocietyWnd.SetShowTag = ClientData.SocietyTagType.Friend;
			UIManager.ShowUISync(Modules.UI.UIFlag.ui_task, Modules.UI.UIFlag.none, null, UIID);
		}
		else
		{
			UIManager.HideUIWnd(UIID);
		}
		
		UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.Society);
		Resources.UnloadUnusedAssets();
	}

	private void OnClickOpenMap(GameObject go)
	{
		// OpenMap is passed to the location permission check as its callback rather than called
		// directly.
		DraritoSDKManager.Singleton.CheckPermissionToAndroid(GameConfig.Permissions.Location,OpenMap);
	}

	private void OnHelpClick(GameObject go)
	{
		UIManager.ShowUISync(Modules.UI.UIFlag.ui_help,UIFlag.ui_help,UIFlag.none,false,HelpType.Social,UIFlag.none);
	}

	private void OpenMap()
	{
		UIManager.ShowUISync(Modules.UI.UIFlag.ui_society, Modules.UI.UIFlag.ui_lbsmap, Modules.UI.UIFlag.ui_society, false, null, Modules.UI.UIFlag.ui_society);
	}
	private void OnTagChange(UICheckBox checkBox)
	{
		// Only a checkbox turning on changes the tag; a checkbox turning off is ignored.
		if(checkBox.value)
		{
			m_CurrentTag = (ClientData.SocietyTagType)(byte)checkBox.mIndex;
			ShowCurrentPanel();
		}
	}
	
    
	private void ShowCurrentPanel()
	{
		BtnHelp.gameObject.SetActive(m_CurrentTag==ClientData.SocietyTagType.Friend);
		// Because the tag indexes m_Tags directly, a tag chosen by SetShowTag or window data also
		// gets its checkbox marked.
		if(!m_Tags[(byte)m_CurrentTag].startsActive)
		{
			m_Tags[(byte)m_CurrentTag].startsActive = true;
		}

		// Every tab except Setting queues its own statistic code before its panel coroutine
		// starts.
		if (m_CurrentTag == ClientData.SocietyTagType.Friend)
		{
			WebQueue.Singleton.Add("13001",WebQueue.SendType.Statistic);
			StartCoroutine(ChangeByFriendPanel());
		}
		else if (m_CurrentTag == ClientData.SocietyTagType.MakingFriend)
		{
			WebQueue.Singleton.Add("13002",WebQueue.SendType.Statistic);
			StartCoroutine(ChangeByMakingFriendPanel());
		}
		else if (m_CurrentTag == ClientData.SocietyTagType.Verift)
		{
			WebQueue.Singleton.Add("13004",WebQueue.SendType.Statistic);
			StartCoroutine(ChangeByVeriftPanel());
		}
		else if(m_CurrentTag == ClientData.SocietyTagType.Setting)
		{
			StartCoroutine(SettingPanel());
		}
	}

	/// <summary>
	/// Each panel coroutine hides the other three panels first, then waits on the chosen panel's
	/// Show coroutine.
	/// </summary>
	private IEnumerator ChangeByFriendPanel()
	{
		m_SocietyMakingFriend.Hide();
		m_SocietyVerify.Hide();
		m_SocietySetting.Hide();

		yield return StartCoroutine(m_SocietyFriend.Show());
	}

	private IEnumerator ChangeByMakingFriendPanel()
	{
		m_SocietyFriend.Hide();
		m_SocietyVerify.Hide();
		m_SocietySetting.Hide();
		yield return StartCoroutine(m_SocietyMakingFriend.Show());
	}

	private IEnumerator ChangeByVeriftPanel()
	{
		m_SocietyFriend.Hide();
		m_SocietyMakingFriend.Hide();
		m_SocietySetting.Hide();
		yield return StartCoroutine(m_SocietyVerify.Show());
	}

	private IEnumerator SettingPanel()
	{
		m_SocietyFriend.Hide();
		m_SocietyMakingFriend.Hide();
		m_SocietyVerify.Hide();
		yield return StartCoroutine(m_SocietySetting.Show());
	}

	IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
	{
		// Reports one red point anchored to m_Tags[2] at offset (63,-3), whose condition is
		// ClientFriend.HasNotApplyFriends.
		yield return new LittleRedPoint(eFuncOpenKey.Society, m_Tags[2].transform, 100, new Vector3(63,-3), JallaRa.Network.Utility.CSingleton<ClientData.ClientFriend>.Singleton.HasNotApplyFriends);
	}
}
}
