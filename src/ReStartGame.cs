/*
 * Restores a session after a dropped connection, or tears the game down for a restart. ReLogicGame
 * saves the credentials and current scene, leaves any room or dance, and starts ReConnectAsync.
 * ReConnectAndLogin reconnects; on success OnConnectCallBack logs in again, and on failure it
 * counts the attempt. The coroutine waits for login, then opens the world map or refreshes the UI.
 * GoBackLogic releases modules, data, assets and the connection in sequence and broadcasts
 * "RestartGame".
 */
using Common;
using ClientData;
using Common.Messenger;
using System.Collections;
using UYooAsset;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using System;

public class ReStartGame : CSingleton<ReStartGame>
{
	private ReStartGame.CurrentSceneState _currentSceneState;

	private string _reLoginAccount;

	private string _reLoginPassword;

	private int _reConnectCount;

	private bool _isConnectFail;

	public bool IsConnecting;

	public bool RestartIng;

	public bool IsDisconnection;

	/// <summary>
	/// This is set after a failed connect so the next ReLogicGame reuses the saved credentials and
	/// scene rather than capturing them again after the room or dance has already been left.
	/// </summary>
	private bool isMultipleReConnect;

	private bool isListenerConnect;

	private bool isListenerLogin;

	public void ReLogicGame()
	{
		if (!isMultipleReConnect)
		{
			_reLoginAccount = ClientLogin.Singleton.StrAccount;
			_reLoginPassword = ClientLogin.Singleton.StrPassword;
			// The first match wins: room, then dance, then world map, and None otherwise.
			if (AppInterface.RoomModule.GetRoom() != null)
			{
				AppInterface.RoomModule.QuitRoom();
				_currentSceneState = ReStartGame.CurrentSceneState.Room;
			}
			else if (AppInterface.DanceModule.DanceLogic != null)
			{
				AppInterface.DanceModule.FinishDance();
				_currentSceneState = ReStartGame.CurrentSceneState.Dance;
			}
			else if (AppInterface.GUIModule.WorldMapCtrl != null)
			{
				_currentSceneState = ReStartGame.CurrentSceneState.World;
			}
			else
			{
				_currentSceneState = ReStartGame.CurrentSceneState.None;
			}
		}
		switch (_currentSceneState)
		{
		// With no scene to return to, the player is logged out instead of reconnected.
		case ReStartGame.CurrentSceneState.None:
			_currentSceneState = ReStartGame.CurrentSceneState.None;
			DraritoSDKManager.Singleton.Logout();
			break;
		case ReStartGame.CurrentSceneState.Room:
		// The room or dance was left above, so these recover on the world map; World only
		// refreshes its UI.
		case ReStartGame.CurrentSceneState.Dance:
			GameDefine.Mono.StartCoroutine(ReConnectAsync(true));
			break;
		case ReStartGame.CurrentSceneState.World:
			GameDefine.Mono.StartCoroutine(ReConnectAsync(false));
			break;
		}
	}

	private IEnumerator ReConnectAsync(bool isGoWorldMap = false)
	{
		// UsingHelper receives two delegates: one pauses the red-point manager and sets
		// IsConnecting, and the other restores both. The using block disposes the helper on every
		// exit, including yield break.
		using (new UsingHelper(delegate
		{
			LittleRedPointManager.Singleton.Running = false;
			IsConnecting = true;
		}, delegate
		{
			LittleRedPointManager.Singleton.Running = true;
			IsConnecting = false;
		}))
		{
			if (isGoWorldMap)
			{
				UIMessageMgr.ShowLoadingWnd(0f, true);
			}
			// Client data is cleared and initialized again before reconnecting, so the new login
			// fills a fresh store.
			ClientDataManager.Singleton.ClearAllData();
			ClientDataManager.Singleton.Init();
			ReConnectAndLogin();
			// The loop polls once per frame until login completes with role info; a connect
			// failure reported by OnConnectCallBack ends the coroutine instead.
			while (!GameDefineAot.IsLogined || ClientPlayer.Singleton.RoleInfo == null)
			{
				if (_isConnectFail)
				{
					UIMessageMgr.ShowMsgWait(false, string.Empty);
					yield break;
				}
				yield return null;
			}
			UIMessageMgr.ShowMsgWait(false, string.Empty);
			UIMessageMgr.ShowMessageTipsById(Localization.Get("刚刚网络发生了一点小意外，现在已经重新连接成功。"));
			if (isGoWorldMap)
			{
				LittleRedPointManager.Singleton.Clear();
				GameLogic.Singleton.LoadWorldUI(true);
			}
			else
			{
				Modules.UI.UIManager.ResetDataByShowUI();
			}
		}
	}

	private void ReConnectAndLogin()
	{
		_reConnectCount++;
		_isConnectFail = false;
		isMultipleReConnect = false;
		// The listener is registered before ReConnect so that a result raised during the call is
		// still received.
		ListenerConnectMessenger();
		CSingleton<CGameClient>.Singleton.net.ReConnect();
	}

	private void OnConnectCallBack(GameMsg_Connect msg)
	{
		CSingleton<ReStartGame>.Singleton.IsDisconnection = false;
		// The connect listener is one-shot: it is removed before the result is handled.
		RemoveConnectMessenger();
		if (msg.m_bSucceed)
		{
			_reConnectCount = 0;
			isMultipleReConnect = false;
			ListenerLoginMessenger();
			if (GameConfig.OpenDraritoSDK)
			{
				ClientLogin.Singleton.DraritoSDKLogin();
			}
			else
			{
				ClientLogin.Singleton.DraritoLogin(_reLoginAccount, _reLoginPassword);
			}
		}
		else
		{
			_isConnectFail = true;
			isMultipleReConnect = true;
			// _reConnectCount resets only on success, so failures add up. A failure with a count
			// below 3 sends the player back to login; at 3 or more, a message appears whose OK
			// button quits the application.
			if (_reConnectCount >= 3)
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("当前无法链接服务器，请稍后再试。"), new Callback(Application.Quit));
			}
			else
			{
				Modules.UI.GUIModule.BackToLogin("network bad");
			}
		}
	}

	private void OnLoginResult(uint result)
	{
		RemoveLoginMessenger();
		// Zero means success; any other code is used as a localization key for the message shown
		// on returning to login.
		if (result != 0)
		{
			Modules.UI.GUIModule.BackToLogin(Localization.Get(result.ToString()));
		}
	}

	private void ListenerConnectMessenger()
	{
		// Removing first keeps at most one registration even if this is called twice.
		RemoveConnectMessenger();
		isListenerConnect = true;
		Messenger<GameMsg_Connect>.AddListener("OnConnectRes", new Callback<GameMsg_Connect>(OnConnectCallBack));
	}

	private void RemoveConnectMessenger()
	{
		// The flag makes removal a no-op when nothing is registered.
		if (isListenerConnect)
		{
			isListenerConnect = false;
			Messenger<GameMsg_Connect>.RemoveListener("OnConnectRes", new Callback<GameMsg_Connect>(OnConnectCallBack));
		}
	}

	private void ListenerLoginMessenger()
	{
		RemoveLoginMessenger();
		isListenerLogin = true;
		Messenger<uint>.AddListener("OnLoginRes", OnLoginResult);
	}

	private void RemoveLoginMessenger()
	{
		if (isListenerLogin)
		{
			isListenerLogin = false;
			Messenger<uint>.RemoveListener("OnLoginRes", OnLoginResult);
		}
	}

	public void GoBackLogic()
	{
		// RestartIng stays true for the length of the teardown below.
		RestartIng = true;
		UIMessageMgr.ShowLoadingWnd(50f, true);
		AppInterface.GUIModule.DestroyWorldMap();
		ClientRoom.Singleton.SendMsgQuitHalfway();
		AppInterface.DanceModule.FinishDance();
		AppInterface.RoomModule.QuitRoom();
		AppInterface.WeddingSiteModule.EndWeddingSite();
		Modules.UI.UIManager.CleanAllWnd();
		Modules.UI.UI_WorldWnd.NEEDOPENUI = Modules.UI.UIFlag.none;
		UIMessageMgr.HideMessageBoxImmediate();
		LittleRedPointManager.Singleton.Clear();
		ClientDataManager.Singleton.ClearAllData();
		YooAssetLoadAot.Single.UnloadAllAssets(PackageType.All);
		Resources.UnloadUnusedAssets();
		AudioManager.Dispose();
		AppInterface.BGMModule.Dispose();
		UIMessageMgr.ShowLoadingWnd(100f, true);
		// The connection is dropped only after scenes, windows, data and assets have been
		// released.
		ClientConnent.Singleton.DisConnent();
		AppInterface.GUIModule.RemoveDisConnetListener();
		Messenger.Broadcast("RestartGame");
		ClientMusicPlayer.Singleton.isFirstEnterGame = true;
		NoviceGuide.TryEndGuide();
		RestartIng = false;
	}

	/// <summary>
	/// This is the scene the player was in when the reconnect began, and it decides where
	/// ReConnectAsync leads.
	/// </summary>
	private enum CurrentSceneState
	{
		None,
		Room,
		Dance,
		World
	}
}
