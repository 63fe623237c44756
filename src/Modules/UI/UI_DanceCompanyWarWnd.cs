/*
 * Main dance company war window with main, reward, task and rank tabs. The opening tab comes from
 * a DCWTag in the window data, and defaults to main. TagChoose gates each tab on the current war
 * stage and on sign-up, hides the previous sub-window, then shows the main panel or opens a
 * sub-window recorded in curUIFlag. Refreshed war info redraws the main panel only while no
 * sub-window is recorded. Hiding unsubscribes, clears the client war data and closes the open
 * sub-window.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

using Common.Messenger;

namespace Modules.UI
{
	public class UI_DanceCompanyWarWnd : UIWndBase
	{
		[SerializeField] private GameObject btnBack;
		[SerializeField] private GameObject btnTip;
		[SerializeField] private UITextureEx texBg;
		[SerializeField] private UI_TagManager tagManager;
		[SerializeField] private UI_DanceCompanyWar_Main dc_main;
		private UIFlag curUIFlag = UIFlag.none;
		private TaskTag taskTag;
		private string mainBg = "bg_dance_company_main";
		private string otherBg = "bg_dance_company";

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_dance_company_war;
		}

		public static void CreateView(UIFlag preID, UIFlag hideID = UIFlag.none)
		{
			// In the End stage, only a tip is shown and the window does not open.
			if (CSingleton<ClientDanceCompany>.Singleton.GetCurDCWStageType() == DCWStageType.EDanceGroupFightState_End)
			{
				UIMessageMgr.ShowMessageTips("舞团战暂未开启");
			}
			else
			{
				UIManager.ShowUISync(UIFlag.ui_dance_company_war, UIFlag.ui_dance_company_war, preID, false, null, hideID);
			}
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();

			UIEventListener.Get(btnBack).onClick = delegate (GameObject obj) { Close(); };
			UIEventListener.Get(btnTip).onClick = OpenTip;
			tagManager.onChooseHandle += TagChoose;

			SafeArea.AddComponent(transform.Find("Panel/TopLeft"), ESafeArea.Left);
			SafeArea.AddComponent(transform.Find("Panel/Main"), ESafeArea.Right);
			SafeArea.AddComponent(transform.Find("Panel/Left"), ESafeArea.Left);
			SafeArea.AddComponent(transform.Find("Panel/UI_CommonCurrency/Anchor_TR"), ESafeArea.Right);

			// Requests war info; ShowInfo runs when the refresh message arrives.
			Messenger.AddListener(ClientDanceCompany.RefreshDCWInfo, ShowInfo);
			CSingleton<ClientDanceCompany>.Singleton.GetDCWInfo();
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			eDanceCompanyWarTag curTag = eDanceCompanyWarTag.main;
			if (wndData.ExData != null)
			{
				// Any non-null ExData must be a DCWTag.
				DCWTag data = wndData.ExData as DCWTag;
				curTag = data.Tag;
				taskTag = data.taskTag;
			}

			texBg.SetMainTexture("UI_BG/", curTag == eDanceCompanyWarTag.main ? mainBg : otherBg, true, false, false);
			tagManager.SetSelectedIndex((int)curTag);
			TagChoose((int)curTag);
		}

		public override void OnHideWnd()
		{
			tagManager.onChooseHandle -= TagChoose;
			CSingleton<ClientDanceCompany>.Singleton.ClearData();
			Messenger.RemoveListener(ClientDanceCompany.RefreshDCWInfo, ShowInfo);
			UIManager.HideUIWnd(curUIFlag);
			base.OnHideWnd();
		}

		private void ShowInfo()
		{
			if (curUIFlag == UIFlag.none)
			{
				dc_main.Init(this);
			}
		}

		int lastChangeIndex = -1;
		private void TagChoose(int index)
		{
			DCWStageType state= CSingleton<ClientDanceCompany>.Singleton.GetCurDCWStageType();
			switch (index)
			{
				case (int)eDanceCompanyWarTag.reward:
	                // Rewards are closed during the application stage.
	                if (state == DCWStageType.EDanceGroupFightState_Apply) 
	                {
	                    UIMessageMgr.ShowMessageTips(Localization.Get("未到开放时间"));
	                    return;
	                }
					break;
				case (int)eDanceCompanyWarTag.task:
					// Tasks need the company to be signed up and the stage to be past application
					// and the individual preliminaries; the stage is tested as bit flags.
					if (!CSingleton<ClientDanceCompany>.Singleton.IsSignUp)
					{
						UIMessageMgr.ShowMessageTips(Localization.Get("未报名"));
						return;	
					}
					if ((state & DCWStageType.EDanceGroupFightState_Apply) != 0 || (state & DCWStageType.EDanceGroupFightState_Preliminaries_byPerson) != 0)
					{
						UIMessageMgr.ShowMessageTips(Localization.Get("未到开放时间"));
						return;	
					}
					break;
				case (int)eDanceCompanyWarTag.rank:
					// Rank is blocked when the stage shares any bit with the mask value 3.
					if ((state & (DCWStageType)3) != 0)
					{
						UIMessageMgr.ShowMessageTips(Localization.Get("未到开放时间"));
						return;	
					}
					break;
			}
			
			bool change = false;
			// The previous sub-window is closed before the new tab opens, and curUIFlag is reset
			// so ShowInfo can redraw main.
			if (curUIFlag != UIFlag.ui_dance_company_war)
			{
				UIManager.HideUIWnd(curUIFlag);
				curUIFlag = UIFlag.none;
			}
			if (index == (int)eDanceCompanyWarTag.main)
			{
				// The background changes only when moving between main and another tab. Example:
				// reward to task keeps it, and task to main swaps it; -1 marks the first choice.
				if (lastChangeIndex == -1 || lastChangeIndex > 0) change = true;
				dc_main.Init(this);
				// Returning to main from another tab requests fresh war info.
				if (lastChangeIndex > 0)
				{
					CSingleton<ClientDanceCompany>.Singleton.GetDCWInfo();
				}
			}
			else
			{
				if (lastChangeIndex == 0) change = true;
				switch (index)
				{
					case (int)eDanceCompanyWarTag.reward:
						UIManager.ShowUISync(UIFlag.ui_dance_company_war, UIFlag.ui_dance_company_war_reward, UIFlag.none, false, null, curUIFlag);
						curUIFlag = UIFlag.ui_dance_company_war_reward;
						break;
					case (int)eDanceCompanyWarTag.task:
						UIManager.ShowUISync(UIFlag.ui_dance_company_war, UIFlag.ui_dance_company_war_task, UIFlag.none, false, taskTag, curUIFlag);
						curUIFlag = UIFlag.ui_dance_company_war_task;
						break;
					case (int)eDanceCompanyWarTag.rank:
						UIManager.ShowUISync(UIFlag.ui_dance_company_war, UIFlag.ui_dance_company_war_rank, UIFlag.none, false, null, curUIFlag);
						curUIFlag = UIFlag.ui_dance_company_war_rank;
						break;
				}
			}
			// Recorded only after a tab passes its gate, so a blocked choice leaves the previous
			// state in place.
			lastChangeIndex = index;
			if (change) texBg.SetMainTexture("UI_BG/", index == (int)eDanceCompanyWarTag.main ? mainBg : otherBg, true, false, false);
			if (index != (int)eDanceCompanyWarTag.main)
			{
				// The main panel is hidden for every sub-window tab.
				dc_main.gameObject.SetActive(false);
			}
		}

		private void OpenTip(GameObject go)
		{
			UIManager.ShowUISync(UIFlag.ui_function_help, (ushort)50);
		}

		public void GotoTask()
		{
			// Selects the task tab and runs it through the same stage and sign-up checks.
			tagManager.SetSelectedIndex((int)eDanceCompanyWarTag.task);
			TagChoose((int)eDanceCompanyWarTag.task);
		}
	}
}
