/*
 * Marriage-room variant of RoomBase that loads the stage and three scene effects, opens its UI
 * windows in order from a coroutine, and hands the room's players to the wedding site when the
 * server reports a wedding start. Start registers the wedding-start listener after base.Start, and
 * Dispose removes it, so the listener lasts for the room's lifetime. Entering players may play an
 * entrance costume animation, and ready-state changes show an effect on the matching player.
 */
using System.Collections;
using Common;
using Dance;
using ClientData;
using UnityEngine;
using NewPlayer;
using System.Collections.Generic;
using JallaRa;
using Modules.UI;
using Common.Messenger;

namespace Room
{
	using Network = JallaRa.Network;

	public sealed class MarryRoom : RoomBase
	{
		public MarryRoom()
			:base(eRoomModel.MarryRoom)
		{

		}

		public override void Start(RoomParam param)
		{
			base.Start(param);			
            // Added after base.Start, so it only listens once the room has begun; the matching
            // removal is in Dispose.
            Messenger.AddListener(ClientRoom.str_NotifyStartWeddingSuc, OnStartWeddingSuc);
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
			SetStageCell();
		}
		
		private int effectTotalCount;
		private int effectLoadCount;
		protected override void LoadOther()
		{
			effectLoadCount = 0;
			// This has to match the three Load calls below, because LoadOtherComplete waits for
			// this many callbacks before finishing.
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
			// E.g. callbacks one and two only count; the third runs base completion and builds the
			// hidden click indicator.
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
		
		protected override void LoadUIComplete()
		{
			
		}
		
		IEnumerator LoadUIAssets()
		{
			IEnumerator itor = UIManager.ShowUIAsync(UIFlag.ui_joy_stick);
			// Each window is drained frame by frame before the next is requested, so joystick,
			// common, waiting plus marriage, and world plus chat open in that order.
			while(itor.MoveNext()){yield return null;}

            itor = UIManager.ShowUIAsync(UIFlag.ui_room_common);
            while (itor.MoveNext()) { yield return null; }

			itor = UIManager.ShowUIAsync(UIFlag.ui_waite_room, UIFlag.ui_marry_room);
			while (itor.MoveNext()) { yield return null; }

			itor = UIManager.ShowUIAsync(UIFlag.ui_world, UIFlag.ui_chat_bubble);
			while (itor.MoveNext()) { yield return null; }

            Common.Messenger.Messenger<bool>.Broadcast("SetRecordShowingUIState", true);
			IsLoadUIComplete = true;
		}
		
		protected override void BeginEnterRoom()
		{
			base.BeginEnterRoom();
		}

		private void OnFinishLoading()
		{
		}		
		
		protected override bool PlayEnterRoomAction(RoomPlayer player)
		{
			// Returns true only when an entrance costume animation was actually started; a player
			// who is not Idle, uses an anim card, or has no enter costume animation gets false and
			// nothing plays.
			if(player.player.stateController.CurrState.State != Dance.Behavior.eCharState.Idle)
            {
				return false;
			}
            if (Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.IsUseAnimCard(player.roleId))
            {
                return false;
            }

			if(player.player.IsUsingCostumesAnim(NewPlayer.eCostumesAnimType.CostumeAnim_Enter))
			{
				player.player.PlayEnterCostumesAnim();
				return true;
			}
			return false;
		} 

		public override void SetPlayerReadyEffectState(RoleRoomState state, RoomPlayerData playerInfo)
		{
			RoomPlayer player = GetRoomPlayer(playerInfo.roleId);
			// A roleId with no RoomPlayer in this room is ignored.
			if(null != player)
			{
				player.SetRoomStateEffect(state);
			}
		}

		private void OnStartWeddingSuc()
		{
            // Leaves the room before starting the wedding site, which receives a new list of Clone
            // results made from each RoomPlayerData in the current room info rather than the
            // room's own list.
            AppInterface.RoomModule.QuitRoom();

            //开始结婚
            List<RoomPlayerData> clonePlayerData = new List<RoomPlayerData>();
            List<RoomPlayerData> allPlayer = Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer;
            for (int i = 0; i < allPlayer.Count; i++ )
            {
                clonePlayerData.Add((RoomPlayerData)allPlayer[i].Clone());
            }
            AppInterface.WeddingSiteModule.BeginWeddingSite(clonePlayerData);
		}

        public override void Dispose()
        {
            base.Dispose();
            Messenger.RemoveListener(ClientRoom.str_NotifyStartWeddingSuc, OnStartWeddingSuc);
            // Turns off the flag that LoadUIAssets set to true.
            Messenger<bool>.Broadcast("SetRecordShowingUIState", false); 
        }
	}
}
