/*
 * Idol-room variant of RoomBase that first makes sure the client is in a server room, then loads
 * the stage, effects and UI. If the client is not yet in a room, it asks the server for quick
 * entry and holds off base.Start until the create-room-success message arrives. Stage and effect
 * loads finish through callbacks, and the three effect callbacks are counted so the shared setup
 * runs once all have arrived. UI windows open one after another in a coroutine, and a
 * finish-loading message lets a non-host with auto-prepare mark itself ready.
 */
using System.Collections;
using Common;
using Dance;
using ClientData;
using UnityEngine;
using NewPlayer;
using System.Collections.Generic;
using JallaRa;
using System;
using Modules.UI;
using Common.Messenger;

namespace Room
{
	using Network = JallaRa.Network;

	public class IdolRoom : RoomBase
	{
		public IdolRoom(eRoomModel model)
			:base(model)
		{

		}
		
		public override void Start(RoomParam param)
		{
			RoomParam = param;
			if(!Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
			{
				// The listener is added before the request is sent so that a quick reply is not
				// missed; OnCreateRoomSuc removes it and then runs base.Start with the saved
				// RoomParam.
				Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
				Network.Utility.CSingleton<ClientRoom>.Singleton.SendMsgQuickEnterRoom();
				UIMessageMgr.ShowLoadingWnd(0f, true);
			}
			else
			{
				base.Start(RoomParam);
			}	
		}

		protected override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger.AddListener("FinishLoading", OnFinishLoading);
		}

		protected override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger.RemoveListener("FinishLoading", OnFinishLoading);
		}

		protected override void LoadStage()
		{
			StageAsset = new StageAssetItem(ModelAssetHelp.SubFolder_Stage, RoomParam.m_StageName);
			StageAsset.Load(LoadStageComplete);
		}

		protected override void LoadStageComplete()
		{
			base.LoadStageComplete();
			LightObject = AppInterface.RoomModule.GetRoomLight(RoomRoot, 0.8f);
			StageObject = GameObject.Instantiate(StageAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
            StageObject.transform.parent = RoomRoot;
            StageObject.name = RoomParam.m_StageName;
            StageObject.transform.localScale = Vector3.one;
            StageObject.transform.localPosition = Vector3.zero;
			StageObject.SetActive(true);

			// The stage prefab may carry this camera child; when it is present it is turned off,
			// and when it is absent nothing happens.
			Transform idolRoomCamera = StageObject.transform.Find("Camera_ouxiang_tonggao");
            if (null != idolRoomCamera)
            {
                idolRoomCamera.gameObject.SetActive(false);
            }
		}

		private int effectTotalCount;
		private int effectLoadCount;
		protected override void LoadOther()
		{
			effectLoadCount = 0;
			// This must equal the number of Load calls below, since each call's callback bumps
			// effectLoadCount; a mismatch would run the completion step early or never.
			effectTotalCount = 3;
			ClickEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Click_indicator");
			ClickEffectAsset.Load(LoadOtherComplete);
			SmallMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
			SmallMaskAsset.Load(LoadOtherComplete);
			BigMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
			BigMaskAsset.Load(LoadOtherComplete);
		}

		protected override void LoadOtherComplete()
		{
			effectLoadCount++;
			// Only the last of the three callbacks passes this check, e.g. counts 1 and 2 just
			// return, while 3 runs base completion and builds the hidden click indicator from
			// ClickEffectAsset.
			if(effectTotalCount == effectLoadCount)
			{
				base.LoadOtherComplete();
				IndicatorObject = GameObject.Instantiate(ClickEffectAsset.Prefab) as GameObject;
				IndicatorObject.transform.parent = RoomRoot;
                IndicatorObject.transform.localScale = Vector3.one;
				IndicatorObject.SetActive(false);
			}		
		}

		protected override void LoadUI()
		{
			GameDefine.Mono.StartCoroutine(LoadUIAssets());
		}

		IEnumerator LoadUIAssets()
		{
			IEnumerator itor = UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
			// The inner enumerator is stepped once per frame until it is fully drained before the
			// next window is requested, so the windows open in this fixed order.
			while(itor.MoveNext()){yield return null;}

			itor = UIManager.ShowUIAsync(UIFlag.ui_room_common);
			while (itor.MoveNext()) { yield return null; }

			itor = UIManager.ShowUIAsync(UIFlag.ui_waite_room, RoomParam.extend);
			while (itor.MoveNext()) { yield return null; }

			itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_chat_bubble);
			while (itor.MoveNext()) { yield return null; }

			Common.Messenger.Messenger<bool>.Broadcast("SetRecordShowingUIState", true);
			Common.Messenger.Messenger<UInt16, UInt16>.Broadcast("OnRefreshLevel", Network.Utility.CSingleton<ClientPlayer>.Singleton.OriginLevel, Network.Utility.CSingleton<ClientPlayer>.Singleton.NowLevel);
			// Set last, after the state broadcasts, to signal that the whole UI sequence is done.
			IsLoadUIComplete = true;
		}

		private void OnCreateRoomSuc(GameMsg_S2C_CreateRoomSuc suc)
		{
			Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
			base.Start(RoomParam);
		}

		private void OnFinishLoading()
		{
			// Hosts never auto-ready; a guest is marked Ready only when its auto-prepare setting
			// is on.
			if(!Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.isHost && Network.Utility.CSingleton<ClientData.ClientSetting>.Singleton.GetAutoPrepare())
			{
				Network.Utility.CSingleton<ClientRoom>.Singleton.SendMsgChangeRoleState(ClientData.RoleRoomState.Ready);
			}
		}

        public override void Dispose()
        {
            base.Dispose();
            // Pairs with the true broadcast at the end of LoadUIAssets.
            Messenger<bool>.Broadcast("SetRecordShowingUIState", false); 
        }
	}
}
